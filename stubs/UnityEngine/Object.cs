// Stand-in for the Unity 3 engine (not the real engine): the object model - Object, GameObject,
// Component, Behaviour, MonoBehaviour and Transform - with only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, Time.time + t); }
        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.Live())
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            System.Array typed = System.Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
            // Only components are searched, so asking for GameObject gives an empty array here,
            // while Unity returns the loaded game objects.
            return (Object[])typed;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelf = true;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] internal bool registered;
        [NonSerialized] string tagName = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Register(this);
        }

        internal GameObject(string name, bool prefab) { this.name = name; isPrefab = prefab; }

        public Transform transform { get { return (Transform)components[0]; } }

        public string tag
        {
            get { return tagName; }
            // Any string is accepted as a tag here, while Unity throws for a tag that is not
            // defined in the project.
            set { Engine.Untag(this); tagName = value; Engine.Tag(this); }
        }

        /// <summary>Unity 3: the object's own flag; children keep theirs.</summary>
        public bool active
        {
            get { return activeSelf; }
            set
            {
                if (activeSelf == value) return;
                // Turning the object off sends no OnDisable here, while Unity sends OnDisable to
                // its enabled scripts.
                activeSelf = value;
                if (value) Engine.Wake(this);
            }
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type) { return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

        public Component GetComponentInChildren(Type type)
        {
            Component[] all = GetComponentsInChildren(type);
            return all.Length > 0 ? all[0] : null;
        }

        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

        /// <summary>Depth first, the object itself first, active objects only.</summary>
        public Component[] GetComponentsInChildren(Type type)
        {
            var found = new List<Component>();
            Collect(this, type, found);
            return found.ToArray();
        }

        static void Collect(GameObject go, Type type, List<Component> found)
        {
            if (go.activeSelf)
                foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, type, found);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ConstantForce constantForce { get { return GetComponent<ConstantForce>(); } }

        /// <summary>
        /// A tag that was never defined gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.WithTag(tag).ToArray(); }

        public static GameObject FindWithTag(string tag)
        {
            List<GameObject> found = Engine.WithTag(tag);
            // A tag that was never defined gives null here, the same as a tag no object carries,
            // where Unity throws.
            return found.Count > 0 ? found[0] : null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool active { get { return owner.active; } set { owner.active = value; } }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }

        public Renderer renderer { get { return owner.renderer; } }
        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public Camera camera { get { return owner.camera; } }
        public ConstantForce constantForce { get { return owner.constantForce; } }
        public Animation animation { get { return owner.GetComponent<Animation>(); } }
        public GUIText guiText { get { return owner.GetComponent<GUIText>(); } }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                // Disabling a script sends no OnDisable here, unlike Unity, which calls it.
                if (isEnabled == value) return;
                isEnabled = value;
                if (value && this is MonoBehaviour script && script.awoken && Engine.IsLive(owner)) script.Call("OnEnable");
            }
        }
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] Dictionary<string, Action> callbacks;

        /// <summary>Runs the named Unity message if this script defines it; errors are reported, not thrown.</summary>
        internal void Call(string message)
        {
            if (callbacks == null) callbacks = new Dictionary<string, Action>();
            if (!callbacks.TryGetValue(message, out Action callback))
            {
                MethodInfo method = null;
                for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                // A message method that returns a value, such as an IEnumerator Start, is skipped
                // here, while Unity runs such a Start as a coroutine.
                callback = method == null || method.ReturnType != typeof(void) ? null : (Action)Delegate.CreateDelegate(typeof(Action), this, method);
                callbacks[message] = callback;
            }
            if (callback == null) return;
            try { callback(); }
            catch (Exception ex) { Engine.ReportError(GetType().Name + "." + message, ex); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
            return new Coroutine();
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = p;
                // World position and rotation are kept, but localScale is not adjusted, so the
                // world scale changes under a scaled parent, while Unity keeps the world scale as
                // well.
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.Self ? rotation * translation : translation);
        }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 point) { rotation = Quaternion.LookRotation(point - position, Vector3.up); }

        public Transform Find(string childName)
        {
            // Only a direct child's exact name matches, so a path name with a slash gives null,
            // while Unity follows such paths down the hierarchy.
            foreach (Transform child in children) if (child.name == childName && !child.destroyed) return child;
            return null;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
