// Stand-in for Unity's engine part Object (Unity itself can't be had here): names, "== null" once
// destroyed, Instantiate (clones a hierarchy with its components' serialized fields) and Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string mName = string.Empty;
        internal bool dead;

        public virtual string name { get => mName; set => mName = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.dead;
            bool bn = b is null || b.dead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.dead;
        public override bool Equals(object other) => other is null ? dead : other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Cloner.Clone(original);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => EngineLoop.QueueDestroy(obj);

        // Components of type T on active scene objects.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject root in EngineLoop.Roots)
            {
                foreach (T c in root.GetComponentsInChildren<T>())
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }
    }

    internal static class Cloner
    {
        // The clone is a new root object of the scene.
        public static Object Clone(Object original)
        {
            // Only a GameObject can be cloned here, and anything else throws, whereas Unity also
            // accepts a component, clones its whole object and returns the copy of that component.
            GameObject src = original as GameObject;
            if (src is null)
            {
                throw new ArgumentException("The Object you want to instantiate is null or not a GameObject.");
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(GameObject, GameObject)>();
            GameObject root = CloneTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            var comps = new List<(Component, Component)>();
            foreach (var (s, d) in pairs)
            {
                foreach (Component c in s.components)
                {
                    if (c is Transform)
                    {
                        comps.Add((c, d.transform));
                        continue;
                    }
                    var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    nc.gameObject = d;
                    d.components.Add(nc);
                    map[c] = nc;
                    comps.Add((c, nc));
                }
            }
            foreach (var (c, nc) in comps)
            {
                Serial.Copy(c, nc, map, 0);
            }
            EngineLoop.roots.Add(root);
            foreach (var (s, d) in pairs)
            {
                foreach (Component c in d.components)
                {
                    EngineLoop.Register(c);
                }
            }
            Life.Refresh(root);
            return root;
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<(GameObject, GameObject)> pairs)
        {
            var d = new GameObject(s.name, false);
            d.tag = s.tag;
            d.layer = s.layer;
            d.activeSelfF = s.activeSelfF;
            map[s] = d;
            map[s.transform] = d.transform;
            pairs.Add((s, d));
            if (!(parent is null))
            {
                d.transform.parentT = parent;
                parent.children.Add(d.transform);
            }
            foreach (Transform child in s.transform.children)
            {
                CloneTree(child.gameObject, d.transform, map, pairs);
            }
            return d;
        }
    }
}
