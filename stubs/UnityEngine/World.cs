// Stand-in for Unity's player loop, message delivery and serializer: runs the scripts' lifecycle calls,
// coroutines, invokes, delayed destruction, SendMessage and Instantiate's hierarchy clone, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<float, Object>> pendingDestroy = new List<KeyValuePair<float, Object>>();
        internal static int frame;
        internal static float fixedTime;
        // While a scene is being built, Awake waits until every object of the scene is there.
        internal static bool loading;

        internal static GameObject[] Live() { return objects.Where(g => !g.destroyed && g.activeInHierarchy && !g.IsAsset).ToArray(); }

        static MonoBehaviour[] Behaviours()
        {
            return Live().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => !b.destroyed).ToArray();
        }
        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static object Call(MonoBehaviour b, string method)
        {
            MethodInfo m = Messages.Find(b.GetType(), method, 0);
            if (m == null) return null;
            object result = null;
            try { result = m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            if (result is IEnumerator routine) b.StartCoroutine(routine);
            return result;
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour b) || b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Transform t in go.transform.Descendants().ToArray())
            {
                if (t != go.transform && !t.gameObject.activeSelf) continue;
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (nowActive) { if (!b.awoken) Awaken(b); else if (b.enabled) Call(b, "OnEnable"); }
                    else if (b.awoken)
                    {
                        if (b.enabled) Call(b, "OnDisable");
                        foreach (Coroutine c in b.coroutines) c.done = true;
                    }
                }
            }
        }

        internal static void Frame(float dt)
        {
            frame++;
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.awoken && Runs(b)) { b.started = true; Call(b, "Start"); }
            // Unity limits how much frame time becomes fixed steps (Time.maximumDeltaTime). This
            // loop has no such cap, so a frame with dt 1 and a fixedDeltaTime of 0.02 runs about
            // 50 FixedUpdate calls and physics steps.
            for (fixedTime += dt; fixedTime >= Time.fixedDeltaTime - 1e-6f; fixedTime -= Time.fixedDeltaTime)
            {
                // Only deltaTime is switched for the fixed steps. Time.time keeps the frame's
                // value inside FixedUpdate, whereas Unity returns Time.fixedTime there.
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Call(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Call(b, "Update");
            foreach (MonoBehaviour b in Behaviours()) { RunCoroutines(b, false); RunInvokes(b); }
            foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Call(b, "LateUpdate");
            // Unity may call OnGUI several times a frame, once per GUI event such as layout,
            // repaint and input. Here each running behaviour gets one call per frame, after
            // LateUpdate.
            foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Call(b, "OnGUI");
            foreach (MonoBehaviour b in Behaviours()) RunCoroutines(b, true);
            foreach (KeyValuePair<float, Object> p in pendingDestroy.ToArray())
                if (p.Key <= Time.time + 1e-5f) { pendingDestroy.Remove(p); DestroyNow(p.Value); }
            Input.EndFrame();
        }

        static void RunCoroutines(MonoBehaviour b, bool endOfFrame)
        {
            foreach (Coroutine c in b.coroutines.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy && (c.lastFrame < frame || endOfFrame) && c.Ready(endOfFrame)) c.Step();
            b.coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes(MonoBehaviour b)
        {
            foreach (Invocation i in b.invokes.ToArray())
            {
                if (i.at > Time.time + 1e-5f || !b.invokes.Contains(i) || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                if (i.repeat > 0f) i.at += i.repeat; else b.invokes.Remove(i);
                Call(b, i.method);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.Descendants().Reverse().ToArray())
                {
                    foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component comp) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b && b.awoken && !b.gameObject.IsAsset)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            if (c is MonoBehaviour mb) foreach (Coroutine co in mb.coroutines) co.done = true;
            c.destroyed = true;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serializer.CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source.transform, map).gameObject;
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map.ToArray())
                if (p.Key is Component c && !(c is Transform)) Serializer.CopyFields(c, p.Value, map);
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (root.activeInHierarchy && !root.IsAsset && !loading)
                foreach (Transform t in root.transform.Descendants().ToArray())
                    if (t.gameObject.activeInHierarchy)
                        foreach (Component c in t.gameObject.components.ToArray()) Awaken(c);
            return map[original];
        }

        static Transform CloneTree(Transform src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.gameObject.name) { tag = src.gameObject.tag, layer = src.gameObject.layer };
            go.selfActive = src.gameObject.activeSelf;
            map[src.gameObject] = go;
            map[src] = go.transform;
            go.transform.localPosition = src.localPosition;
            go.transform.localRotation = src.localRotation;
            go.transform.localScale = src.localScale;
            foreach (Component c in src.gameObject.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.Attach(go);
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.children.ToArray())
            {
                Transform nc = CloneTree(child, map);
                nc.parentTransform = go.transform;
                go.transform.children.Add(nc);
            }
            return go.transform;
        }

        internal static void BuildScene(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy && !g.IsAsset)
                    foreach (Component c in g.components.ToArray()) Awaken(c);
        }

        internal static void Clear(bool all)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null && (all || !g.asset)) DestroyNow(g);
            pendingDestroy.Clear();
        }
    }

    internal static class Messages
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        // The method of that name with the given parameter count (-1: 1 if there is one, else 0).
        internal static MethodInfo Find(Type type, string name, int parameters = -1, Type argument = null)
        {
            string key = type.FullName + ":" + name + ":" + parameters + ":" + argument;
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                found = parameters >= 0 ? ms.Where(m => m.GetParameters().Length == parameters)
                    .OrderBy(m => argument == null || m.GetParameters()[0].ParameterType.IsAssignableFrom(argument) ? 0 : 1).FirstOrDefault()
                    : ms.OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            return cache[key] = found;
        }

        internal static void Send(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    MethodInfo m = Find(b.GetType(), name, value == null ? -1 : 1, value?.GetType()) ?? Find(b.GetType(), name, 0);
                    if (m == null || b.destroyed) continue;
                    received = true;
                    object[] args = null;
                    if (m.GetParameters().Length == 1)
                    {
                        Type pt = m.GetParameters()[0].ParameterType;
                        object arg = value;
                        if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                        else if (!pt.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, pt);
                        args = new[] { arg };
                    }
                    object result = null;
                    try { result = m.Invoke(b, args); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                    if (result is IEnumerator routine) b.StartCoroutine(routine);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }

    internal static class Serializer
    {
        static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) continue;
                    if (IsEngineType(t) ? f.IsPublic : (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)) yield return f;
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // Nesting passes this check, so List<List<int>> and int[][] count as serializable.
            // Unity does not serialize nested containers or jagged arrays and skips such fields.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && IsEngineType(t)
                || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType;
        }

        static bool PlainClass(Type t)
        {
            return t.IsClass && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !IsEngineType(t) && !t.IsGenericType;
        }

        internal static void FillDefaults(object obj, int depth = 0)
        {
            if (depth > 7 || IsEngineType(obj.GetType())) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (f.GetValue(obj) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType) f.SetValue(obj, Activator.CreateInstance(t));
                else if (PlainClass(t))
                {
                    object inner = Activator.CreateInstance(t, true);
                    FillDefaults(inner, depth + 1);
                    f.SetValue(obj, inner);
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
            if (from is Behaviour fb && to is Behaviour tb) tb.enabled = fb.enabled;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                // Listeners added with AddListener are carried into the clone here. Unity's
                // Instantiate goes through serialization, which keeps only persistent listeners,
                // so a Unity clone starts without the runtime ones.
                case Events.UnityEventBase e: return e.Copy();
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList list when value.GetType().IsGenericType:
                    IList nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) nl.Add(CopyValue(item, map));
                    return nl;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || IsEngineType(t) || (!t.IsValueType && !PlainClass(t))) return value;
            object copy = Activator.CreateInstance(t, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
