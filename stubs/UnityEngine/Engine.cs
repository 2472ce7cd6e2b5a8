// Stand-in for the Unity engine: the engine's loop and its host side. The host (the example,
// the tests) builds a scene of GameObjects, then runs frames of 1/60 s, moving and pressing the mouse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame here advances the clock by exactly 1/60 s; in Unity the length of a frame
        /// follows the real frame rate.
        /// </summary>
        internal const float FrameTime = 1f / 60;

        internal static int lastId;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly HashSet<(int, int)> contacts = new HashSet<(int, int)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static bool playing;
        internal static int frame;
        internal static float time;
        internal static Vector3 mouseScreen;
        internal static bool held, down, up;
        static bool pressed, released;
        static GameObject mouseDownTarget;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        // ---- host side ----

        public static void Reset()
        {
            foreach (var go in objects) MarkDestroyed(go);
            objects.Clear();
            components.Clear();
            destroyQueue.Clear();
            routines.Clear();
            invocations.Clear();
            contacts.Clear();
            playing = false;
            frame = 0;
            time = 0;
            mouseScreen = Vector3.zero;
            held = down = up = pressed = released = false;
            mouseDownTarget = null;
            Physics2D.gravity = new Vector2(0, -9.81f);
            Application.Reset();
        }

        /// <summary>
        /// Unlike Unity, a frame here sends no FixedUpdate, LateUpdate, OnEnable or OnDisable, and
        /// physics is stepped once per frame with the frame's time instead of at a fixed step of
        /// its own.
        /// </summary>
        public static void Frame()
        {
            if (!playing)
            {
                playing = true;
                foreach (var go in objects.ToArray())
                    if (go.activeInHierarchy) Awaken(go, false);
            }
            frame++;
            time += FrameTime;
            down = pressed;
            up = released;
            pressed = released = false;
            if (down) held = true;
            if (up) held = false;

            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                if (b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            StepPhysics();
            SendMouseEvents();
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            RunInvocations();
            RunRoutines(false);
            RunRoutines(true);
            foreach (var obj in destroyQueue.ToArray()) DestroyNow(obj);
            destroyQueue.Clear();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            for (float waited = 0; waited <= maxSeconds; waited += FrameTime)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        public static void MouseTo(Vector3 worldPoint)
        {
            Camera cam = Camera.main;
            mouseScreen = cam == null ? new Vector3(worldPoint.x, worldPoint.y, 0) : cam.WorldToScreenPoint(worldPoint);
        }

        public static void Press() { pressed = true; }

        public static void Release() { released = true; }

        public static void Click(GameObject target)
        {
            MouseTo(target.transform.position);
            Press();
            Frame();
            Release();
            Frame();
        }

        public static void Prefab(GameObject original)
        {
            foreach (var go in Tree(original))
            {
                go.asset = true;
                Unregister(go);
            }
        }

        // ---- objects ----

        internal static void Register(Component c) { components.Add(c); }

        // Takes an object and its components out of the scene's lists.
        static void Unregister(GameObject go)
        {
            objects.RemoveAll(o => ReferenceEquals(o, go));
            components.RemoveAll(c => ReferenceEquals(c.go, go));
        }

        internal static void Awaken(GameObject go, bool withChildren)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (!c.awoken && !c.destroyed) c.Awaken();
            if (withChildren)
                foreach (Transform child in go.transform) Awaken(child.gameObject, true);
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform)
                foreach (var go in Tree(child.gameObject)) yield return go;
        }

        internal static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in objects)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                found.AddRange(go.components.OfType<T>());
            }
            return found.ToArray();
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null && !destroyQueue.Any(o => ReferenceEquals(o, obj))) destroyQueue.Add(obj);
        }

        /// <summary>
        /// No OnDisable or OnDestroy is sent to the destroyed behaviours here, where Unity would
        /// send them.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c)
            {
                c.destroyed = true;
                c.go.components.RemoveAll(x => ReferenceEquals(x, c));
                components.RemoveAll(x => ReferenceEquals(x, c));
                return;
            }
            var root = (GameObject)obj;
            foreach (var go in Tree(root).ToArray())
            {
                MarkDestroyed(go);
                Unregister(go);
            }
            root.transform.SetParent(null);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
        }

        // ---- Instantiate: a copy of the whole hierarchy, references into it pointing to the copy ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(root, map);
            copy.name = root.name + "(Clone)";
            copy.transform.localPosition = position ?? root.transform.position;
            copy.transform.rotation = rotation ?? root.transform.rotation;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            if (playing) Awaken(copy, true);
            return (Object)map[original];
        }

        static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.active = original.active;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            foreach (var c in original.components)
            {
                if (c is Transform) continue;
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                Register(made);
                map[c] = made;
            }
            foreach (Transform child in original.transform)
                Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object obj) return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                CopyFields(value, copy, map);
                return copy;
            }
            // A field of any other class type, one without [Serializable], keeps the same instance
            // in the copy, while Unity's Instantiate does not carry such a field over.
            return value;
        }

        // ---- messages, coroutines, Invoke ----

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methods[(type, name)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour target, string message, object argument = null)
        {
            MethodInfo method = FindMethod(target.GetType(), message);
            if (method == null) return;
            object result;
            try
            {
                result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // An exception from a message here stops the whole frame, while Unity logs it and
                // goes on with the other scripts and the rest of the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine) StartCoroutine(target, routine);
        }

        static void SendToObject(GameObject go, string message, object argument = null)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                if (!b.destroyed) Send(b, message, argument);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in routines)
                if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        static void Step(Coroutine co)
        {
            co.atEndOfFrame = false;
            co.resumeTime = 0;
            co.resumeFrame = frame;
            if (!co.routine.MoveNext())
            {
                co.done = true;
                return;
            }
            object current = co.routine.Current;
            // Only WaitForSeconds and WaitForEndOfFrame are waited on here; any other yielded
            // value, a nested coroutine or IEnumerator included, resumes next frame, where Unity
            // would wait for the nested one to finish.
            if (current is WaitForSeconds wait) co.resumeTime = time + wait.seconds;
            else if (current is WaitForEndOfFrame) co.atEndOfFrame = true;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var co in routines.ToArray())
            {
                // Coroutines of an inactive object keep running here and only destruction ends
                // them, while Unity stops them when the object is deactivated.
                if (co.done || co.owner.destroyed || co.atEndOfFrame != endOfFrame) continue;
                bool ready = endOfFrame ? co.resumeFrame <= frame : co.resumeFrame < frame && time >= co.resumeTime;
                if (ready) Step(co);
            }
            routines.RemoveAll(co => co.done || co.owner.destroyed);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = time + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => ReferenceEquals(i.owner, owner) && i.method == method);
        }

        static void RunInvocations()
        {
            foreach (var call in invocations.ToArray())
            {
                if (call.owner.destroyed || time < call.due || !invocations.Contains(call)) continue;
                if (call.rate > 0) call.due += call.rate;
                else invocations.Remove(call);
                Send(call.owner, call.method);
            }
            invocations.RemoveAll(i => i.owner.destroyed);
        }

        // ---- mouse ----

        internal static Collider2D ColliderAt(Vector2 point)
        {
            Collider2D best = null;
            foreach (var go in objects)
            {
                if (go.layer == 2 || !go.activeInHierarchy) continue;
                foreach (var col in go.components.OfType<Collider2D>())
                    if (col.enabled && col.Contains(point) && (best == null || Nearer(col, best))) best = col;
            }
            return best;
        }

        static bool Nearer(Collider2D a, Collider2D b)
        {
            float za = a.transform.position.z, zb = b.transform.position.z;
            return za < zb || (za == zb && a.id > b.id);
        }

        static GameObject ObjectUnderMouse()
        {
            Camera cam = Camera.main;
            Vector3 world = cam == null ? mouseScreen : cam.ScreenToWorldPoint(mouseScreen);
            Collider2D hit = ColliderAt(world);
            return hit == null ? null : hit.gameObject;
        }

        /// <summary>
        /// Only down, up and up-as-button are sent here; Unity also sends OnMouseEnter,
        /// OnMouseOver, OnMouseExit and OnMouseDrag.
        /// </summary>
        static void SendMouseEvents()
        {
            if (down)
            {
                mouseDownTarget = ObjectUnderMouse();
                if (mouseDownTarget != null) SendToObject(mouseDownTarget, "OnMouseDown");
            }
            if (up && mouseDownTarget != null)
            {
                GameObject target = mouseDownTarget;
                mouseDownTarget = null;
                SendToObject(target, "OnMouseUp");
                if (target != null && ReferenceEquals(ObjectUnderMouse(), target)) SendToObject(target, "OnMouseUpAsButton");
            }
        }

        // ---- physics ----

        static void StepPhysics()
        {
            // Bodies here only fall and drift by their velocity: overlapping colliders are not
            // pushed apart, and only the first frame of a contact sends a message, with no Stay or
            // Exit messages as Unity sends.
            var colliders = new List<Collider2D>();
            foreach (var go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var body in go.components.OfType<Rigidbody2D>())
                    if (body.simulated && !body.isKinematic)
                    {
                        body.velocity += Physics2D.gravity * (body.gravityScale * FrameTime);
                        go.transform.position += (Vector3)(body.velocity * FrameTime);
                    }
                colliders.AddRange(go.components.OfType<Collider2D>().Where(c => c.enabled));
            }
            var touching = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool simulated = (ra != null && ra.simulated) || (rb != null && rb.simulated);
                    if (!simulated || ReferenceEquals(a.go, b.go) || !a.Overlaps(b)) continue;
                    touching.Add((a.id, b.id));
                    if (contacts.Contains((a.id, b.id)) || a.destroyed || b.destroyed) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendToObject(a.go, "OnTriggerEnter2D", b);
                        SendToObject(b.go, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        SendToObject(a.go, "OnCollisionEnter2D", new Collision2D(b));
                        SendToObject(b.go, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            contacts.Clear();
            contacts.UnionWith(touching);
        }
    }
}
