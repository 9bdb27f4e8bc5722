// Stand-in for Unity's prefabs: builds an object tree from a layout in plain text, one line each
// ('#' starts a comment; a name with spaces is written in double quotes):
//   PATH Component ...        the object at PATH ('.' is the root; a leading '!' starts it
//                             inactive), made with its parents where missing, gets those components
//                             (a leading '-' adds one disabled)
//   Script.field VALUE ...    sets a field of that script (or component) on the root: a path (the object, or its
//                             component of the field's type), a number or a word; one value per
//                             element of an array; a Sprite field gets the placeholder of that name
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Prefab
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Type TypeOf(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                foreach (string ns in new[] { "", "UnityEngine.", "UnityEngine.UI." })
                    if ((t = asm.GetType(ns + name)) != null && typeof(Component).IsAssignableFrom(t)) return types[name] = t;
            throw new ArgumentException("unknown component " + name);
        }

        static List<string> Tokens(string line)
        {
            var list = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i])) { i++; continue; }
                if (line[i] == '#') break;
                int start = i;
                if (line[i] == '"' || line.Substring(i).StartsWith("!\""))
                {
                    int q = line.IndexOf('"', i);
                    int end = line.IndexOf('"', q + 1);
                    list.Add(line.Substring(start, q - start) + line.Substring(q + 1, end - q - 1));
                    i = end + 1;
                    continue;
                }
                while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
                list.Add(line.Substring(start, i - start));
            }
            return list;
        }

        static bool IsField(string token, out Type script, out string field)
        {
            script = null; field = null;
            int dot = token.IndexOf('.');
            if (dot <= 0 || token.IndexOf('/') >= 0) return false;
            try { script = TypeOf(token.Substring(0, dot)); } catch (ArgumentException) { return false; }
            field = token.Substring(dot + 1);
            return true;
        }

        static GameObject Path(GameObject root, string path, bool ui)
        {
            if (path == ".") return root;
            Transform t = root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.Find(part);
                if (next == null)
                {
                    var go = new GameObject(part, true, ui);
                    go.transform.SetParent(t, false);
                    go.isAsset = false;
                    next = go.transform;
                }
                t = next;
            }
            return t.gameObject;
        }

        /// <summary>Builds the tree, outside the scene and with no script awake.</summary>
        public static GameObject Build(string layout, string name)
        {
            var lines = layout.Split('\n').Select(Tokens).Where(l => l.Count > 0).ToList();
            bool ui = lines.Any(l => !IsField(l[0], out _, out _) && l.Skip(1).Any(c => TypeOf(c.TrimStart('-')).Namespace == "UnityEngine.UI"));
            var root = new GameObject(name, true, ui) { layout = layout };
            foreach (var l in lines)
            {
                if (IsField(l[0], out Type script, out string fieldName))
                {
                    Component owner = root.GetComponent(script) ?? throw new ArgumentException(name + ": no " + script.Name + " on the root");
                    FieldInfo f = script.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new ArgumentException(name + ": no field " + l[0]);
                    if (f.FieldType.IsArray)
                    {
                        Type e = f.FieldType.GetElementType();
                        Array a = Array.CreateInstance(e, l.Count - 1);
                        for (int i = 1; i < l.Count; i++) a.SetValue(Value(root, e, l[i], ui), i - 1);
                        f.SetValue(owner, a);
                    }
                    else f.SetValue(owner, Value(root, f.FieldType, l[1], ui));
                    continue;
                }
                bool inactive = l[0].StartsWith("!");
                GameObject go = Path(root, inactive ? l[0].Substring(1) : l[0], ui);
                foreach (string c in l.Skip(1))
                {
                    Component added = go.AddComponent(TypeOf(c.TrimStart('-')));
                    if (c.StartsWith("-")) ((Behaviour)added).enabled = false;
                }
                if (inactive) go.SetActive(false);
            }
            return root;
        }

        static object Value(GameObject root, Type type, string v, bool ui)
        {
            if (type == typeof(Sprite)) return new Sprite { name = v };
            if (type == typeof(bool)) return bool.Parse(v);
            if (type.IsPrimitive) return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
            GameObject go = Path(root, v, ui);
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform)) return go.transform;
            return go.GetComponent(type) ?? go.AddComponent(type);
        }

        /// <summary>Puts a built tree into the scene and runs the Awake of its active scripts.</summary>
        public static GameObject Awaken(GameObject root)
        {
            root.isAsset = false;
            if (!Scene.roots.Contains(root) && root.transform.parent == null) Scene.roots.Add(root);
            if (root.activeInHierarchy) Lifecycle.ActivationChanged(root, true);
            return root;
        }
    }
}
