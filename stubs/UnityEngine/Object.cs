// Stand-in for the Unity engine (not Unity itself): objects, components, the transform hierarchy
// and messages, with only the members that the game's scripts use and what a host needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // Unity's null rules: a destroyed object is false and equal to null.
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return !a ? !b : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// The rotation argument is ignored here, while Unity applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.Clone(null, map);
            copy.name = source.name + "(Clone)";
            foreach (Component component in map.Values.OfType<Component>())
                for (Type t = component.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(component) is Object value && map.TryGetValue(value, out Object mapped))
                            f.SetValue(component, mapped);
            copy.transform.position = position;
            Player.Register(copy);
            return (T)map[original];
        }

        /// <summary>
        /// With t at zero the object goes at once, while Unity destroys at the end of the frame; a
        /// component destroyed alone gets no OnDestroy here, and destroying a Transform is silently
        /// skipped, where Unity logs an error.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!obj) return;
            if (t > 0f) { Player.StartRoutine(null, DestroyLater(obj, t)); return; }
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !(c is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }

        private static IEnumerator DestroyLater(Object obj, float t)
        {
            yield return new WaitForSeconds(t);
            Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            go.transform.root.gameObject.kept = true;
        }

        public override string ToString() { return name; }

        internal Object Copy() { return (Object)MemberwiseClone(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it sends no OnEnable or OnDisable as Unity's property does.
        /// </summary>
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartRoutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public static void print(object message) { Player.Log("log " + message); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        internal List<Component> components = new List<Component>();
        internal bool kept, prefab;

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            transform = (Transform)AddComponent(componentTypes.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Player.objects.Add(this);
            foreach (Type t in componentTypes.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(t);
        }

        internal bool activeInHierarchy { get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is sent; the change is only printed.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Player.Log((value ? "show " : "hide ") + name);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Player.Awake(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            // This matches the exact name only; Unity's Find also takes a path with slashes.
            return Player.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object, with value converted to its parameter.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                received |= Player.Call(b, methodName, value);
            if (!received) Player.Log("SendMessage " + methodName + " has no receiver on " + name);
        }

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)Copy();
            copy.components = new List<Component>();
            copy.kept = copy.prefab = false;
            map[this] = copy;
            foreach (Component c in components)
            {
                var cc = (Component)c.Copy();
                cc.gameObject = copy;
                if (cc is Behaviour b) b.started = false;
                copy.components.Add(cc);
                map[c] = cc;
            }
            copy.transform = (Transform)map[transform];
            copy.transform.children = new List<Transform>();
            copy.transform.parent = parent;
            if (parent) parent.children.Add(copy.transform);
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform, map);
            return copy;
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyTree();
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => b.started).ToArray()) Player.Call(b, "OnDestroy");
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            if (transform.parent) transform.parent.children.Remove(transform);
            Player.objects.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Vector3 local;

        public Transform parent { get; internal set; }
        public Vector3 localPosition { get { return local; } set { local = value; } }
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// The world position is the sum of the parents' offsets; the parents' rotation and scale
        /// are ignored, unlike Unity.
        /// </summary>
        public Vector3 position
        {
            get { return parent ? parent.position + local : local; }
            set { local = parent ? value - parent.position : value; }
        }
        public Transform root { get { return parent ? parent.root : this; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent) parent.children.Remove(this);
            parent = newParent;
            if (newParent) newParent.children.Add(this);
            position = world;
        }

        public void SetSiblingIndex(int index)
        {
            // For a root object this does nothing, where Unity reorders the scene's root objects.
            if (!parent) return;
            parent.children.Remove(this);
            parent.children.Insert(index, this);
        }
    }

    public class RectTransform : Transform
    {
    }
}
