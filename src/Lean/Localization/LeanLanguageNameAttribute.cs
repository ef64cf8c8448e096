/*
 * An empty subclass of Unity's PropertyAttribute, usable only as a field marker.
 */
using UnityEngine;

namespace Lean.Localization
{
	public class LeanLanguageNameAttribute : PropertyAttribute
	{
	}
}
