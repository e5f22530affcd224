// Stand-in for Unity's engine part Resources (Unity itself can't be had here): loads assets from
// files under Root: <path>.prefab (a view, parsed into an inactive template hierarchy, see the README
// and ParseView), <path>.txt (TextAsset) and <path>.wav (AudioClip placeholder). Same object each load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static int indexedAssemblies;
        private static bool triedGame;

        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            // A component type passes none of these checks, so no prefab is found and null comes
            // back, whereas Unity returns that component from the root of the loaded prefab.
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
            {
                return Cached(file + ".prefab", f => ParseView(f));
            }
            if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
            {
                return Cached(file + ".txt", f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) });
            }
            if (type.IsAssignableFrom(typeof(AudioClip)) && File.Exists(file + ".wav"))
            {
                return Cached(file + ".wav", f => new AudioClip { name = Path.GetFileName(path) });
            }
            return null;
        }

        private static Object Cached(string file, Func<string, Object> load)
        {
            string key = Path.GetFullPath(file);
            if (!cache.TryGetValue(key, out Object o))
            {
                o = load(key);
                cache[key] = o;
            }
            return o;
        }

        // One object a line: "[-]<path> | <Component> [json] | ..."; the first line is the root.
        private static GameObject ParseView(string file)
        {
            GameObject root = null;
            var byPath = new Dictionary<string, GameObject>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                List<string> parts = SplitTop(line);
                string head = parts[0].Trim();
                bool inactive = head.StartsWith("-");
                head = inactive ? head.Substring(1).Trim() : head;
                GameObject go;
                if (root == null)
                {
                    go = root = new GameObject(head, true);
                    byPath[""] = root;
                }
                else
                {
                    go = Child(byPath, head);
                }
                if (inactive)
                {
                    go.activeSelfF = false;
                }
                for (int i = 1; i < parts.Count; i++)
                {
                    AddViewComponent(go, parts[i].Trim(), file);
                }
            }
            return root;
        }

        private static GameObject Child(Dictionary<string, GameObject> byPath, string path)
        {
            if (byPath.TryGetValue(path, out GameObject go))
            {
                return go;
            }
            int slash = path.LastIndexOf('/');
            GameObject parent = Child(byPath, slash < 0 ? "" : path.Substring(0, slash));
            go = new GameObject(path.Substring(slash + 1), true);
            go.transform.parentT = parent.transform;
            parent.transform.children.Add(go.transform);
            byPath[path] = go;
            return go;
        }

        // Splits at '|' outside JSON strings and braces.
        private static List<string> SplitTop(string line)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            bool inString = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (inString)
                {
                    if (c == '\\')
                    {
                        i++;
                    }
                    else if (c == '"')
                    {
                        inString = false;
                    }
                }
                else if (c == '"')
                {
                    inString = true;
                }
                else if (c == '{' || c == '[')
                {
                    depth++;
                }
                else if (c == '}' || c == ']')
                {
                    depth--;
                }
                else if (c == '|' && depth == 0)
                {
                    parts.Add(line.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(line.Substring(start));
            return parts;
        }

        // "Type" or "Type {json}": the component, with the JSON's fields applied.
        private static void AddViewComponent(GameObject go, string spec, string file)
        {
            int cut = spec.IndexOfAny(new[] { ' ', '{' });
            string typeName = cut < 0 ? spec : spec.Substring(0, cut);
            string json = cut < 0 ? "" : spec.Substring(cut).Trim();
            Type type = FindType(typeName);
            if (type == null)
            {
                Debug.LogError(file + ": the component " + typeName + " of " + go.name + " is not a known type");
                return;
            }
            Component component = go.AddComponent(type);
            if (json.Length > 0)
            {
                JsonUtility.FromJsonOverwrite(json, component);
            }
        }

        // Component types by full or simple name, over all loaded assemblies (and "Game").
        private static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t))
            {
                return t;
            }
            if (!triedGame)
            {
                triedGame = true;
                try
                {
                    Assembly.Load("Game");
                }
                catch (Exception)
                {
                }
            }
            Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
            if (all.Length != indexedAssemblies)
            {
                indexedAssemblies = all.Length;
                foreach (Assembly a in all)
                {
                    Type[] ts;
                    try
                    {
                        ts = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        ts = e.Types;
                    }
                    foreach (Type x in ts)
                    {
                        if (x != null && (typeof(Component).IsAssignableFrom(x) || x == typeof(GameObject)))
                        {
                            types.TryAdd(x.FullName, x);
                            types.TryAdd(x.Name, x);
                        }
                    }
                }
                types.TryGetValue(name, out t);
            }
            return t;
        }
    }
}
