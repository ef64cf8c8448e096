/*
 * Unity can serialize this plain pair of strings inside other objects and assets.
 */
using System;
using UnityEngine;

namespace Lean.Localization
{
	// This class stores the name of a language and its alias
	[Serializable]
	public class LeanCulture
	{
		public string         Language;
		public string         Alias;
	}
}
