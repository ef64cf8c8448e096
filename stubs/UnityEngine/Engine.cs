/*
 * Stand-in for Unity's player loop, for a host that runs the game: RunFrame runs one frame of a
 * given length (Start for new components, the trigger step, Update, then due Invoke calls), and
 * ClearScene empties the scene so that each run starts fresh. It has no fixed time step, no late
 * or fixed updates, no rendering and no rigidbodies: the only physics is BoxCollider triggers.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly HashSet<(GameObject, BoxCollider)> inside = new HashSet<(GameObject, BoxCollider)>();

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (!behaviour.started && behaviour.live)
                {
                    behaviour.started = true;
                    behaviour.Call("Start", null);
                }
            }
            StepTriggers();
            foreach (MonoBehaviour behaviour in LiveBehaviours().Where(b => b.started))
            {
                if (behaviour.live)
                {
                    behaviour.Call("Update", null);
                }
            }
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (!invoke.target.gameObject.destroyed)
                {
                    invoke.target.Call(invoke.method, null);
                }
            }
            Input.keysDown.Clear();
        }

        // Destroys every object in the scene, with OnDisable and OnDestroy, as a scene load does,
        // and resets the clock and input. Objects that scripts keep in static lists stay destroyed.
        public static void ClearScene()
        {
            foreach (GameObject root in roots.ToList())
            {
                Object.Destroy(root);
            }
            invokes.Clear();
            inside.Clear();
            Time.time = 0f;
            Input.SetMouse(false, default(Vector3));
            Input.keysDown.Clear();
        }

        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> active = new List<GameObject>();
            foreach (GameObject root in roots.ToList())
            {
                root.Collect(active);
            }
            return active;
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            return ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.live).ToList();
        }

        // An object with a collider and an OnTriggerEnter receiver gets OnTriggerEnter once each
        // time its position enters another active box.
        private static void StepTriggers()
        {
            List<GameObject> active = ActiveObjects();
            inside.RemoveWhere(pair => !pair.Item1.activeInHierarchy);
            List<BoxCollider> boxes = active.SelectMany(g => g.components.OfType<BoxCollider>()).ToList();
            foreach (GameObject receiver in active.Where(g => g.GetComponent<Collider>() != null))
            {
                List<MonoBehaviour> behaviours = receiver.components.OfType<MonoBehaviour>().Where(b => MonoBehaviour.Find(b.GetType(), "OnTriggerEnter") != null).ToList();
                if (behaviours.Count == 0)
                {
                    continue;
                }
                foreach (BoxCollider box in boxes.Where(b => b.gameObject != receiver))
                {
                    bool isInside = receiver.activeInHierarchy && box.gameObject.activeInHierarchy && box.Contains(receiver.transform.position);
                    if (!isInside)
                    {
                        inside.Remove((receiver, box));
                    }
                    else if (inside.Add((receiver, box)))
                    {
                        behaviours.Where(b => b.live).ToList().ForEach(b => b.Call("OnTriggerEnter", box));
                    }
                }
            }
        }
    }
}
