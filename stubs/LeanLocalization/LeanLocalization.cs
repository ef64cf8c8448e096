/*
 * Stand-in for Lean Localization's LeanLocalization component, a small working replacement. It
 * holds the phrases of one language, set in code by the start, and GetTranslationText answers
 * from the live instance. There is no language switching, no culture detection and no loading of
 * translation files.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    public class LeanLocalization : MonoBehaviour
    {
        private static LeanLocalization current;

        public Dictionary<string, string> phrases = new Dictionary<string, string>();

        // The live instance's text for that phrase, or null if there is none.
        public static string GetTranslationText(string name)
        {
            return current != null && current.phrases.TryGetValue(name, out string text) ? text : null;
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
