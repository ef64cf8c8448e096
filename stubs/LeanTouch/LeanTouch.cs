/*
 * Stand-in for Lean Touch (Lean.Touch), a small working replacement. A LeanTouch component in the
 * scene turns Input's left mouse button into one finger: OnFingerDown on a press, OnFingerSet in
 * every frame while it is held, with ScreenDelta the move since the last frame, and OnFingerTap on
 * a release within 0.25 s that moved less than 10 pixels. There is no UI raycaster, so
 * StartedOverGui and IsOverGui are false. There is no multi-touch, no swipe and no gesture.
 */
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public bool StartedOverGui;
        public bool IsOverGui;
        public Vector2 ScreenDelta;
        internal Vector2 startPosition;
        internal Vector2 lastPosition;
        internal float startTime;
    }

    public class LeanTouch : MonoBehaviour
    {
        public static event Action<LeanFinger> OnFingerDown;
        public static event Action<LeanFinger> OnFingerSet;
        public static event Action<LeanFinger> OnFingerTap;

        private const float tapThreshold = 0.25f;
        private const float swipeThreshold = 10f;
        private LeanFinger finger;

        private void Update()
        {
            bool held = Input.GetMouseButton(0);
            Vector2 position = Input.mousePosition;
            if (held && finger == null)
            {
                finger = new LeanFinger { startPosition = position, lastPosition = position, startTime = Time.time };
                OnFingerDown?.Invoke(finger);
            }
            if (finger == null)
            {
                return;
            }
            if (held)
            {
                finger.ScreenDelta = position - finger.lastPosition;
                finger.lastPosition = position;
                OnFingerSet?.Invoke(finger);
            }
            else
            {
                if (Time.time - finger.startTime <= tapThreshold && (finger.lastPosition - finger.startPosition).magnitude < swipeThreshold)
                {
                    OnFingerTap?.Invoke(finger);
                }
                finger = null;
            }
        }
    }
}
