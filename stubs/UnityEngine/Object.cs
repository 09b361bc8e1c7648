// Stand-in for the Unity engine (UnityEngine): Object, with Unity's null for destroyed objects, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return Same(this, (Object)other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool Same(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return (object)a == (object)b;
        }

        public static bool operator ==(Object a, Object b)
        {
            return Same(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !Same(a, b);
        }

        public static implicit operator bool(Object o)
        {
            return !Same(o, null);
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (obj != null && !Engine.toDestroy.Contains(obj))
            {
                Engine.toDestroy.Add(obj);
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Component component = target as Component;
            GameObject go = component != null ? component.gameObject : target as GameObject;
            if (go != null)
            {
                // For a child object this keeps the whole tree from its root, whereas Unity only
                // warns that DontDestroyOnLoad works on root objects.
                Transform root = go.transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                root.gameObject.keep = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] result = new T[all.Length];
            Array.Copy(all, result, all.Length);
            return result;
        }

        // Active objects of the loaded scene and the kept ones, in creation order; never assets.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        // Deep copy of the object tree; fields pointing inside the original tree point at the copies.
        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            // Unity can also instantiate other objects, such as ScriptableObjects, but in this
            // stub anything that is not a GameObject or a component throws.
            if (source == null)
            {
                throw new ArgumentException("Only GameObjects and components can be instantiated here.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> copies = new List<Component>();
            GameObject copy = CopyTree(source, null, map, copies);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = place ? position : source.transform.position;
            copy.transform.localRotation = place ? rotation : source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Behaviour)
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            foreach (Component c in copies)
            {
                MonoBehaviour script = c as MonoBehaviour;
                if (script != null)
                {
                    Engine.Wake(script);
                }
            }
            return component != null ? map[component] : copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
        {
            GameObject go = new GameObject(source.name);
            go.activeSelf_ = source.activeSelf_;
            RectTransform from = (RectTransform)source.transform;
            RectTransform to = (RectTransform)go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            if (parent != null)
            {
                to.m_parent = parent;
                parent.children.Add(to);
            }
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component added = go.Attach(c.GetType());
                    map[c] = added;
                    copies.Add(added);
                }
            }
            foreach (Transform child in from.children)
            {
                CopyTree(child.gameObject, to, map, copies);
            }
            return go;
        }

        // Copies what Unity serializes: public and [SerializeField] fields, not delegates.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            ((Behaviour)to).enabled_ = ((Behaviour)from).enabled_;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if ((object)o != null)
            {
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // Any other reference, such as an instance of a [Serializable] class or a Dictionary,
            // is shared with the original. Unity gives the clone its own nested instances and does
            // not copy dictionaries at all.
            return value;
        }
    }
}
