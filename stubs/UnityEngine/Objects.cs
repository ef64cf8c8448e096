/*
 * Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
 * MonoBehaviour, Transform and RectTransform, with one scene, messages sent by name, Instantiate
 * and Destroy. It keeps the hierarchy and the world and local poses, and it wakes and sleeps
 * components as Unity does. A destroyed object equals null, and SetActive on one throws. It loads
 * no scene or prefab files, and it has no layers, coroutines, script execution order, static
 * batching or scene loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps root GameObjects in Engine.roots and the rest as Transform children, and moves each
    /// MonoBehaviour through its awoken, live and started flags: Wake and Enable run Awake and
    /// OnEnable, Sleep runs OnDisable, and Release adds OnDestroy before MarkDestroyed flags the
    /// subtree so that == reads it as null. Instantiate builds the whole copy tree first, then
    /// fills fields through a map from originals to copies, then places the copy and wakes it.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Copy(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, null, (position, rotation));
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Copy(original, parent, null);
        }

        // Takes the object and its children out of the scene at once.
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be passed here: a component gives an InvalidCastException,
            // where Unity removes just that component. Unity also defers destruction to the end of
            // the frame, while this runs OnDisable and OnDestroy and detaches the object now.
            GameObject gameObject = (GameObject)obj;
            if (gameObject.destroyed)
            {
                return;
            }
            gameObject.Release();
            gameObject.transform.Detach();
            gameObject.MarkDestroyed();
        }

        // There is only one scene, so nothing needs to survive a load.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.ActiveObjects().SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        // Copies the object, its children and their components. References that point into the
        // original's hierarchy, listeners included, are pointed at the copy's counterparts; assets
        // and outside objects stay shared. The copy is awake at once if it is active.
        private static T Copy<T>(T original, Transform parent, (Vector3, Quaternion)? pose) where T : Object
        {
            // Unity also accepts a component and returns the matching component of the cloned
            // object; here anything but a GameObject gives an InvalidCastException.
            GameObject source = (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = source.CopyTree(map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.Attach(parent);
            if (pose.HasValue)
            {
                copy.transform.position = pose.Value.Item1;
                copy.transform.rotation = pose.Value.Item2;
            }
            if (copy.activeInHierarchy)
            {
                copy.Wake();
            }
            return (T)(Object)copy;
        }

        // User scripts copy what Unity serializes, their public fields; engine components copy
        // all of their state.
        private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engineType || (field.IsPublic && !field.IsInitOnly))
                    {
                        field.SetValue(copy, Remap(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (value is Events.UnityEventBase unityEvent)
            {
                return unityEvent.CopyFor(map);
            }
            if (value is Object[] array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array[i], map), i);
                }
                return copy;
            }
            return value;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform)))
        {
            transform.Attach(null);
            foreach (Type type in types.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        private GameObject(string name, bool rectTransform)
        {
            this.name = name;
            transform = rectTransform ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
        }

        public static GameObject Find(string name)
        {
            // Compares plain names only, so a hierarchy path such as "Parent/Child", which Unity's
            // Find accepts, matches nothing.
            return Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that no object carries gives null here, as it does in Unity, but a tag that is
            // not defined also gives null in this stub, where Unity throws.
            return Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Enable();
            }
            return component;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (destroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
            if (activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                Wake();
            }
            else if (wasActive && !activeInHierarchy)
            {
                Sleep();
            }
        }

        // Calls the method of that name on every MonoBehaviour here, with the value if it takes
        // one, and logs an error when nothing receives it.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                received |= behaviour.Call(methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal void Wake()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (activeInHierarchy)
                {
                    behaviour.Enable();
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    child.gameObject.Wake();
                }
            }
        }

        internal void Sleep()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.live).ToList())
            {
                behaviour.live = false;
                behaviour.Call("OnDisable", null);
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Sleep();
            }
        }

        // Runs OnDisable and then OnDestroy through the subtree as the object leaves the scene.
        internal void Release()
        {
            Sleep();
            CallOnDestroy();
        }

        private void CallOnDestroy()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
            {
                behaviour.awoken = false;
                behaviour.Call("OnDestroy", null);
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.CallOnDestroy();
            }
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            foreach (Transform child in transform.children)
            {
                child.gameObject.MarkDestroyed();
            }
        }

        internal void Collect(List<GameObject> active)
        {
            if (!activeSelf)
            {
                return;
            }
            active.Add(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(active);
            }
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name, transform is RectTransform);
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copy.transform.CopyPose(transform);
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component component in components.Skip(1))
            {
                Component counterpart = (Component)Activator.CreateInstance(component.GetType(), true);
                counterpart.gameObject = copy;
                copy.components.Add(counterpart);
                map[component] = counterpart;
            }
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.CopyTree(map);
                childCopy.transform.parent_ = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub: setting it runs no OnEnable or OnDisable, unlike Unity's
        /// enabled property, and it is only read when the object wakes.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool live;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        internal void Enable()
        {
            // A disabled behaviour on an active object gets no Awake here, while Unity runs Awake
            // for it anyway and only holds back OnEnable.
            if (live || !enabled)
            {
                return;
            }
            if (!awoken)
            {
                awoken = true;
                Call("Awake", null);
            }
            live = true;
            Call("OnEnable", null);
        }

        // Finds a public or private method of that name with at most one parameter, as Unity's
        // messages do, and reports whether there was one.
        internal bool Call(string methodName, object value)
        {
            MethodInfo method = Find(GetType(), methodName);
            if (method == null)
            {
                return false;
            }
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            return true;
        }

        internal static MethodInfo Find(Type type, string methodName)
        {
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                }
                methods[(type, methodName)] = method;
            }
            return method;
        }
    }

    public class Transform : Component
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return parent_; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        // Scale does not move children, so a child's pose depends on its parent's position and
        // rotation only.
        public Vector3 position
        {
            get { return parent_ == null ? localPosition : parent_.position + parent_.rotation * localPosition; }
            set { localPosition = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * (value - parent_.position); }
        }

        public Quaternion rotation
        {
            get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
            set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Keeps the world pose; null moves the object to the scene's root. The same parent again
        // changes nothing.
        public void SetParent(Transform parent)
        {
            if (parent != null && parent == parent_)
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Detach();
            Attach(parent);
            position = worldPosition;
            rotation = worldRotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Translate(float x, float y, float z)
        {
            position = position + rotation * new Vector3(x, y, z);
        }

        internal void Detach()
        {
            if (parent_ != null)
            {
                parent_.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parent_ = null;
        }

        internal void Attach(Transform parent)
        {
            parent_ = parent;
            if (parent == null)
            {
                Engine.roots.Add(gameObject);
            }
            else
            {
                parent.children.Add(this);
            }
        }

        internal virtual void CopyPose(Transform source)
        {
            localPosition = source.localPosition;
            localRotation = source.localRotation;
            localScale = source.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// Stands for the local position, as if the anchors met at the parent's center; Unity
        /// measures anchoredPosition from the anchors' reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// Assumes a centered pivot and sizeDelta as the full size, which in Unity holds only when
        /// the anchors meet at one point.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }

        internal override void CopyPose(Transform source)
        {
            base.CopyPose(source);
            sizeDelta = ((RectTransform)source).sizeDelta;
        }
    }
}
