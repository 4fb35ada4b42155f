// Stand-in for Unity's serialized prefabs and scenes: builds a GameObject tree from prefab text.
// One line per object, two spaces of indent per level: `name Component Component.field=value ...`;
// a leading `-` makes the object inactive. An object field given as `Component.field=name[,name...]` refers to the
// objects of those names in the whole prefab; unset object references are then bound by name (see Bind).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public static class Prefab
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>Builds the trees of a prefab text; asset trees stay out of the scene until instantiated.</summary>
        public static List<GameObject> Build(string text, bool asset)
        {
            List<GameObject> built = new List<GameObject>();
            List<GameObject> stack = new List<GameObject>();
            List<KeyValuePair<Component, string>> references = new List<KeyValuePair<Component, string>>();
            foreach (string raw in text.Replace("\r", "").Split('\n'))
            {
                if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
                string[] parts = raw.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string objName = parts[0];
                bool inactive = objName.StartsWith("-");
                if (inactive) objName = objName.Substring(1);
                GameObject go = new GameObject(objName, true);
                go.activeFlag = !inactive;
                while (stack.Count > depth) stack.RemoveAt(stack.Count - 1);
                if (stack.Count > 0) go.transform.parent = stack[stack.Count - 1].transform;
                else built.Add(go);
                stack.Add(go);
                for (int i = 1; i < parts.Length; i++)
                {
                    int eq = parts[i].IndexOf('=');
                    if (eq < 0) { AddComponent(go, parts[i]); continue; }
                    string[] member = parts[i].Substring(0, eq).Split('.');
                    Component target = go.GetComponent(TypeOf(member[0])) ?? AddComponent(go, member[0]);
                    FieldInfo field = target.GetType().GetField(member[1]);
                    if (field != null && (IsReference(field.FieldType) || ElementOf(field.FieldType) != null))
                        references.Add(new KeyValuePair<Component, string>(target, member[1] + "=" + parts[i].Substring(eq + 1)));
                    else SetMember(target, member[1], parts[i].Substring(eq + 1));
                }
            }
            foreach (KeyValuePair<Component, string> r in references) SetReference(r.Key, r.Value, built);
            foreach (GameObject root in built) Bind(root);
            foreach (GameObject root in built)
            {
                if (asset) continue;
                List<GameObject> all = new List<GameObject>();
                Walk(root, all);
                foreach (GameObject g in all) g.isAsset = false;
                Engine.roots.Add(root);
            }
            return built;
        }

        static Component AddComponent(GameObject go, string typeName)
        {
            Component c = (Component)Activator.CreateInstance(TypeOf(typeName), true);
            c.owner = go;
            go.components.Add(c);
            return c;
        }

        static Type TypeOf(string name)
        {
            Type t;
            if (types.TryGetValue(name, out t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type candidate in SafeTypes(a))
                    if (candidate.Name == name && typeof(Component).IsAssignableFrom(candidate)) t = candidate;
            if (t == null) throw new ArgumentException("No component type " + name);
            types[name] = t;
            return t;
        }

        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; }
        }

        static void SetMember(Component c, string member, string text)
        {
            text = text.Replace("\\s", " ");
            // Private fields are set here as well, whereas Unity's serialization fills a
            // non-public field only when it is marked SerializeField.
            FieldInfo f = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) { f.SetValue(c, Convert(text, f.FieldType)); return; }
            PropertyInfo p = c.GetType().GetProperty(member);
            if (p == null) throw new ArgumentException(c.GetType().Name + " has no member " + member);
            p.SetValue(c, Convert(text, p.PropertyType));
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(List<string>)) return new List<string>(text.Split(','));
            if (type == typeof(Vector3))
            {
                string[] v = text.Split(',');
                return new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture));
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        static void Walk(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform t in go.transform.children) Walk(t.gameObject, into);
        }

        /// <summary>
        /// Stands in for the serialized references: every null public object field of a component is bound to the
        /// first object (breadth first) of the component's own subtree with the field's name; a list or array field
        /// to the objects named field0, field1, ... in order.
        /// </summary>
        static void Bind(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Walk(root, all);
            foreach (GameObject go in all)
                foreach (Component c in go.components)
                {
                    if (c is Transform) continue;
                    for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                            BindField(c, f);
                }
        }

        static void BindField(Component c, FieldInfo f)
        {
            Type ft = f.FieldType;
            if (IsReference(ft))
            {
                if ((object)f.GetValue(c) == null) f.SetValue(c, Lookup(c.gameObject, f.Name, ft, false));
                return;
            }
            Type element = ElementOf(ft);
            if (element == null) return;
            IList current = (IList)f.GetValue(c);
            if (current != null && current.Count > 0) return;
            List<object> found = new List<object>();
            for (int i = 0; ; i++)
            {
                object o = Lookup(c.gameObject, f.Name + i, element, false);
                if (o == null) break;
                found.Add(o);
            }
            if (ft.IsArray)
            {
                Array a = Array.CreateInstance(element, found.Count);
                for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
                f.SetValue(c, a);
            }
            else
            {
                IList list = current ?? (IList)Activator.CreateInstance(ft);
                foreach (object o in found) list.Add(o);
                f.SetValue(c, list);
            }
        }

        /// <summary>`field=a,b`: the objects of those names in the whole prefab, in order.</summary>
        static void SetReference(Component c, string assignment, List<GameObject> built)
        {
            int eq = assignment.IndexOf('=');
            FieldInfo f = c.GetType().GetField(assignment.Substring(0, eq));
            Type element = ElementOf(f.FieldType);
            List<object> found = new List<object>();
            foreach (string objName in assignment.Substring(eq + 1).Split(','))
            {
                GameObject root = c.gameObject;
                while (root.transform.parent != null) root = root.transform.parent.gameObject;
                object o = Lookup(root, objName, element ?? f.FieldType, true);
                if (o == null) throw new ArgumentException("No object " + objName + " for " + c.GetType().Name + "." + f.Name);
                found.Add(o);
            }
            if (element == null) { f.SetValue(c, found[0]); return; }
            if (f.FieldType.IsArray)
            {
                Array a = Array.CreateInstance(element, found.Count);
                for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
                f.SetValue(c, a);
                return;
            }
            IList list = (IList)f.GetValue(c) ?? (IList)Activator.CreateInstance(f.FieldType);
            foreach (object o in found) list.Add(o);
            f.SetValue(c, list);
        }

        static Type ElementOf(Type ft)
        {
            Type element = ft.IsArray ? ft.GetElementType()
                : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
            return element != null && IsReference(element) ? element : null;
        }

        static bool IsReference(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        static object Lookup(GameObject root, string objName, Type type, bool withRoot)
        {
            Queue<GameObject> queue = new Queue<GameObject>();
            if (withRoot) queue.Enqueue(root);
            else foreach (Transform child in root.transform.children) queue.Enqueue(child.gameObject);
            while (queue.Count > 0)
            {
                GameObject go = queue.Dequeue();
                if (go.name == objName)
                {
                    if (type == typeof(GameObject)) return go;
                    Component found = go.GetComponent(type);
                    if (found != null) return found;
                }
                foreach (Transform child in go.transform.children) queue.Enqueue(child.gameObject);
            }
            return null;
        }
    }
}
