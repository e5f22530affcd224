// Stand-in for Unity's engine part GameObject (Unity itself can't be had here): name, tag, layer,
// active state, components (lookups find subclasses), SendMessage and Find over the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfF = true;
        internal bool activeH;
        internal bool isAsset;
        private readonly Transform mTransform;

        public GameObject() : this("New Game Object")
        {
        }

        // A new object is an active root of the scene.
        public GameObject(string name) : this(name, false)
        {
            EngineLoop.roots.Add(this);
            activeH = true;
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            mTransform = new Transform();
            mTransform.gameObject = this;
            components.Add(mTransform);
        }

        public Transform transform => mTransform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfF;
        public bool activeInHierarchy => activeH;

        public void SetActive(bool value)
        {
            if (activeSelfF != value)
            {
                activeSelfF = value;
                Life.Refresh(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!isAsset)
            {
                EngineLoop.Register(c);
            }
            if (activeH && c is MonoBehaviour mb)
            {
                Life.Activate(mb);
            }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.dead)
                {
                    return c;
                }
            }
            return null;
        }

        // Self first, then children depth first; only active objects unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || ActiveChain())
            {
                Collect(this, list, includeInactive);
            }
            return list.ToArray();
        }

        private bool ActiveChain() => activeSelfF && (transform.parentT is null || transform.parentT.gameObject.ActiveChain());

        private static void Collect<T>(GameObject g, List<T> list, bool inactive)
        {
            foreach (Component c in g.components)
            {
                if (c is T t && !c.dead)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in g.transform.children)
            {
                if (inactive || child.gameObject.activeSelfF)
                {
                    Collect(child.gameObject, list, inactive);
                }
            }
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        /// <summary>
        /// The options argument is ignored, and a name that no script answers is skipped silently.
        /// In Unity, RequireReceiver, which is also what the overloads without options use, logs an
        /// error when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options) => SendMessage(methodName, value);

        // Calls the method of that name (one argument or none, private too) on every script of the object.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !c.dead)
                {
                    Life.Send(mb, methodName, value);
                }
            }
        }

        // The first active scene object of that name.
        public static GameObject Find(string name)
        {
            foreach (GameObject root in EngineLoop.roots.ToArray())
            {
                GameObject g = FindActive(root, name);
                if (g != null)
                {
                    return g;
                }
            }
            return null;
        }

        private static GameObject FindActive(GameObject g, string name)
        {
            if (!g.activeH)
            {
                return null;
            }
            if (g.name == name)
            {
                return g;
            }
            foreach (Transform child in g.transform.children)
            {
                GameObject found = FindActive(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
