// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool keep;
        Transform m_transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, unlike Unity, where a new GameObject gets a
            // plain Transform.
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            components.Add(m_transform);
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public bool activeSelf
        {
            get { return activeSelf_; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.gameObject.activeSelf_)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf_ = value;
            if (was != activeInHierarchy)
            {
                Engine.ActiveChanged(this);
            }
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            components.Add(c);
            MonoBehaviour script = c as MonoBehaviour;
            if (script != null)
            {
                Engine.scripts.Add(script);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Attach(typeof(T));
            MonoBehaviour script = c as MonoBehaviour;
            if (script != null)
            {
                Engine.Wake(script);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeSelf)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            foreach (Transform child in go.m_transform.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        // Calls the method on every script of this object, private ones too.
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour script = c as MonoBehaviour;
                if (script != null && Engine.FindMethod(script.GetType(), methodName, 0) != null)
                {
                    received = true;
                    Engine.Send(script, methodName);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
            {
                // Names are matched whole, so a path with slashes finds nothing, unlike Unity's
                // Find, which accepts hierarchy paths.
                if (!go.destroyed && go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
