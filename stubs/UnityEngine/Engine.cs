// Stand-in for the Unity player loop: life cycle (Awake/OnEnable/Start/OnDisable), Instantiate,
// coroutines, Invoke, triggers, visibility and the frame order. Host drives it (StandIn.Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> AllObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> Colliders = new List<Collider>();
        internal static readonly List<Renderer> Renderers = new List<Renderer>();
        internal static readonly List<Camera> Cameras = new List<Camera>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static HashSet<long> overlapping = new HashSet<long>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int frame;

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) Behaviours.Add(mb);
            if (c is Collider col) Colliders.Add(col);
            if (c is Renderer r) Renderers.Add(r);
            if (c is Camera cam) Cameras.Add(cam);
        }

        internal static void Clear()
        {
            AllObjects.Clear(); Behaviours.Clear(); Colliders.Clear(); Renderers.Clear(); Cameras.Clear();
            coroutines.Clear(); invokes.Clear(); overlapping = new HashSet<long>();
            frame = 0;
        }

        // ------------------------------------------------------------------ messages

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out var found)) return found;
            MethodInfo m = null;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            methods[key] = m;
            return m;
        }

        internal static object Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(mb, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
        }

        /// <summary>Sends a message to every MonoBehaviour on the object, disabled ones too.</summary>
        internal static void SendToAll(GameObject go, string name, params object[] args)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) Send(mb, name, args);
        }

        // ------------------------------------------------------------------ life cycle

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.enableSent && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb, bool objectGoesInactive)
        {
            if (objectGoesInactive)
                foreach (var c in coroutines) if (c.owner == mb) c.done = true;
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Awaken(mb);
            else Disable(mb, false);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go.transform);
            else if (wasActive && !now) Deactivate(go.transform);
        }

        /// <summary>Awake and OnEnable in hierarchy order, skipping what an Awake deactivated.</summary>
        static void Activate(Transform t)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (var col in t.gameObject.components.OfType<Collider>()) col.syncedFrame = -1;
            foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!t.gameObject.activeInHierarchy) return;
                Awaken(mb);
            }
            foreach (var child in t.children.ToArray()) Activate(child);
        }

        static void Deactivate(Transform t)
        {
            foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray()) Disable(mb, true);
            foreach (var child in t.children.ToArray()) if (child.gameObject.m_ActiveSelf) Deactivate(child);
        }

        // ------------------------------------------------------------------ instantiate

        internal static Object Instantiate(Object original)
        {
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source.transform, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            if (copy.activeSelf) Activate(copy.transform);
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.tag = source.gameObject.tag;
            go.layer = source.gameObject.layer;
            go.m_ActiveSelf = source.gameObject.m_ActiveSelf;
            map[source.gameObject] = go;
            if (source is RectTransform)
            {
                var rt = new RectTransform();
                rt.m_GameObject = go;
                rt.CopyFrom(go.transform);
                go.components[0] = rt;
            }
            map[source] = go.transform;
            if (parent != null) { go.transform.m_Parent = parent; parent.children.Add(go.transform); }
            foreach (var c in source.gameObject.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(n);
                map[c] = n;
            }
            foreach (var child in source.children) CloneTree(child, go.transform, map);
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                        yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                if (TryCopyValue(f.GetValue(from), f.FieldType, map, out object value)) f.SetValue(to, value);
            }
        }

        /// <summary>Copies what Unity would serialize; other types keep the copy's own initialiser.</summary>
        static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                result = value != null && map.TryGetValue((Object)value, out var mapped) ? mapped : value;
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) { result = value; return true; }
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(type)) { result = Activator.CreateInstance(type, true); return true; }
            if (value == null) return true;
            if (type.IsArray)
            {
                var src = (Array)value;
                Type et = type.GetElementType();
                var arr = Array.CreateInstance(et, src.Length);
                for (int i = 0; i < src.Length; i++) if (TryCopyValue(src.GetValue(i), et, map, out object v)) arr.SetValue(v, i);
                result = arr; return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(TryCopyValue(item, et, map, out object v) ? v : null);
                result = list; return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType)
            {
                var obj = Activator.CreateInstance(type, true);
                CopyFields(value, obj, map);
                result = obj; return true;
            }
            return false;
        }

        // ------------------------------------------------------------------ coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = frame;
            if (c.done || !c.routine.MoveNext()) { c.done = true; return; }
            c.waiting = c.routine.Current;
            if (c.waiting is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (var c in coroutines)
                if (c.owner == owner && (methodName == null || c.methodName == methodName)) c.done = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool isEnd = c.waiting is WaitForEndOfFrame;
                if (endOfFrame != isEnd) continue;
                if (!endOfFrame)
                {
                    if (c.lastFrame >= frame) continue;
                    if (c.waiting is WaitForSeconds && Time.time < c.resumeAt) continue;
                    if (c.waiting is Coroutine inner && !inner.done) continue;
                }
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.time + delay));
        }

        internal static void CancelInvoke(MonoBehaviour owner) { invokes.RemoveAll(i => i.owner == owner); }

        static void RunInvokes()
        {
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                if (!invokes.Remove(due)) continue;
                Send(due.owner, due.method);
            }
        }

        // ------------------------------------------------------------------ physics and rendering

        static void Triggers()
        {
            var active = Colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
            var bounds = active.Select(c => c.bounds).ToArray();
            for (int i = 0; i < active.Length; i++) { active[i].synced = bounds[i]; active[i].syncedFrame = frame; }
            var pending = new List<(Collider, Collider, long)>();
            var now = new HashSet<long>();
            for (int i = 0; i < active.Length; i++)
            {
                if (active[i].GetComponent<Rigidbody>() == null) continue;
                for (int j = 0; j < active.Length; j++)
                {
                    if (i == j || active[j].gameObject == active[i].gameObject) continue;
                    // Overlap is tested on axis-aligned bounds boxes, where Unity's physics tests
                    // the colliders' actual shapes. Two colliders whose boxes touch therefore
                    // count as touching here even when their shapes do not.
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    int a = Math.Min(active[i].instanceId, active[j].instanceId), b = Math.Max(active[i].instanceId, active[j].instanceId);
                    long key = ((long)a << 32) | (uint)b;
                    if (!now.Add(key)) continue;
                    if (!overlapping.Contains(key)) pending.Add((active[i], active[j], key));
                }
            }
            foreach (var (a, b, key) in pending)
            {
                bool live = a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy;
                if (!live) { now.Remove(key); continue; }
                SendToAll(a.gameObject, "OnTriggerEnter", b);
                SendToAll(b.gameObject, "OnTriggerEnter", a);
            }
            // A pair that stops overlapping simply drops out of the set. This stub only ever sends
            // OnTriggerEnter, unlike Unity, which also sends OnTriggerStay while a pair overlaps
            // and OnTriggerExit when it separates.
            overlapping = now;
        }

        static void Visibility()
        {
            var cams = Cameras.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
            foreach (var r in Renderers.ToArray())
            {
                // A renderer counts as visible when any enabled camera sees its bounds centre.
                // Unity tests the whole bounds, so a renderer that is only partly in view is
                // visible in Unity but may not be here.
                bool visible = r.enabled && r.gameObject.activeInHierarchy && cams.Any(c => c.Sees(r.bounds.center));
                if (visible == r.isVisible) continue;
                r.isVisible = visible;
                SendToAll(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }

        // ------------------------------------------------------------------ the frame

        internal static void Frame(float dt)
        {
            frame++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();

            foreach (var mb in Behaviours.ToArray())
            {
                if (mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, "Start");
            }
            Triggers();
            // No FixedUpdate message is ever sent in this stub, unlike Unity, which calls
            // FixedUpdate on its fixed timestep ahead of Update.
            Each("Update");
            RunCoroutines(false);
            RunInvokes();
            DG.Tweening.Core.TweenRunner.Update(Time.deltaTime);
            Each("LateUpdate");
            Visibility();
            RunCoroutines(true);
        }

        static void Each(string message)
        {
            foreach (var mb in Behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled) Send(mb, message);
        }
    }
}
