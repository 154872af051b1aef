// Stand-in for the Unity engine, written for this project (not Unity's code): the host's part. It wakes
// objects, sends messages, runs frames (Start, fixed steps with 2D physics, Update, coroutines,
// LateUpdate, then destroys and scene loads), clones objects and resets everything between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static int frame;
        static double time, fixedTime;
        internal static bool inFixedStep;
        internal static string sceneName = "", pendingScene;

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step()
        {
            frame++;
            time += Time.deltaTime;
            Input.NewFrame();
            foreach (MonoBehaviour b in Live()) EnsureStarted(b);
            fixedTime += Time.deltaTime;
            while (Time.timeScale > 0 && fixedTime >= 0.02 - 1e-9)
            {
                fixedTime -= 0.02;
                inFixedStep = true;
                try { Dispatch("FixedUpdate"); Physics(); }
                finally { inFixedStep = false; }
            }
            Dispatch("Update");
            RunCoroutines();
            Dispatch("LateUpdate");
            foreach (var d in destroys.ToArray())
                if (time >= d.at - 1e-6) { destroys.Remove(d); DestroyNow(d.obj); }
            if (pendingScene != null)
            {
                Clear();
                sceneName = pendingScene;
                pendingScene = null;
            }
        }

        /// <summary>Runs frames for that much unscaled time, or until Application.Quit; returns the frames run.</summary>
        public static int Run(float seconds)
        {
            int frames = 0;
            for (int n = (int)Math.Ceiling(seconds * 60 - 1e-6); frames < n && !Application.quitting; frames++) Step();
            return frames;
        }

        /// <summary>Destroys every object and resets time, input and the scene.</summary>
        public static void Reset()
        {
            Clear();
            frame = 0;
            time = fixedTime = 0;
            Time.timeScale = 1;
            Input.Reset();
            sceneName = "";
            pendingScene = null;
            Application.quitting = false;
            Cursor.visible = true;
            Random.rng = new System.Random(0);
        }

        static void Clear()
        {
            foreach (GameObject o in objects.ToArray()) if (o.transform.parentT == null) DestroyNow(o);
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            destroys.Clear();
            contacts.Clear();
        }

        static IEnumerable<MonoBehaviour> Live()
            => components.OfType<MonoBehaviour>().ToArray().Where(b => !b.destroyed && b.on && b.awake && b.go.activeInHierarchy);

        static void EnsureStarted(MonoBehaviour b)
        {
            if (b.started) return;
            b.started = true;
            Send(b, "Start", null);
        }

        static void Dispatch(string message)
        {
            foreach (MonoBehaviour b in Live())
            {
                EnsureStarted(b);
                if (!b.destroyed && b.on && b.go.activeInHierarchy) Send(b, message, null);
            }
        }

        // Finds the message on the script's class, then its base classes, private ones included.
        internal static bool Send(Component c, string message, object arg)
        {
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message);
                messages[(type, message)] = method;
            }
            if (method == null) return false;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { arg };
            method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }

        internal static Component AddComponent(GameObject go, Component c, bool wake)
        {
            c.go = go;
            go.components.Add(c);
            components.Add(c);
            if (wake && go.activeInHierarchy) Wake(c);
            return c;
        }

        // Awake once, then OnEnable when the behaviour is enabled.
        static void Wake(Component c)
        {
            if (!c.awake)
            {
                c.awake = true;
                if (c is MonoBehaviour) Send(c, "Awake", null);
            }
            if (c is MonoBehaviour b && b.on && !b.destroyed && b.go.activeInHierarchy) Send(b, "OnEnable", null);
        }

        static void Activated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed && go.activeInHierarchy) Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.activeInHierarchy) Activated(child.go);
        }

        /// <summary>
        /// Deactivation here only stops coroutines and sends no OnDisable, whereas Unity sends
        /// OnDisable to each enabled script on deactivation.
        /// </summary>
        static void Deactivated(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>()) StopAllCoroutines(b);
            foreach (Transform child in go.transform.children) if (child.go.activeFlag) Deactivated(child.go);
        }

        static void Refresh(GameObject go, bool wasActive)
        {
            if (!wasActive && go.activeInHierarchy) Activated(go);
            else if (wasActive && !go.activeInHierarchy) Deactivated(go);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool was = go.activeInHierarchy;
            go.activeFlag = value;
            Refresh(go, was);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            // Disabling a script sends no OnDisable here, unlike Unity.
            if (b.on == value) return;
            b.on = value;
            if (value && b.awake && b.go.activeInHierarchy && b is MonoBehaviour) Send(b, "OnEnable", null);
        }

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            bool was = t.go.activeInHierarchy;
            Vector3 position = t.position;
            Quaternion rotation = t.rotation;
            t.parentT?.children.Remove(t);
            t.parentT = parent;
            parent?.children.Add(t);
            if (worldPositionStays)
            {
                t.position = position;
                t.rotation = rotation;
            }
            Refresh(t.go, was);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // An inactive owner gets null with no message; Unity also returns null but logs an
            // error.
            if (!owner.go.activeInHierarchy) return null;
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = frame;
            if (!co.routine.MoveNext()) co.done = true;
            else co.resumeAt = co.routine.Current is WaitForSeconds w ? time + w.seconds : double.NegativeInfinity;
        }

        // yield return null resumes in the next frame; WaitForSeconds once that much scaled time has passed.
        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.lastFrame == frame || co.owner.destroyed) continue;
                if (co.resumeAt > double.NegativeInfinity && (Time.timeScale <= 0 || time < co.resumeAt - 1e-6)) continue;
                Advance(co);
            }
            coroutines.RemoveAll(co => co.done || co.owner.destroyed);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner && co.routine == routine) co.done = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner) co.done = true;
        }

        internal static void QueueDestroy(Object obj, float t) => destroys.Add((obj, time + t));

        static void DestroyNow(Object obj)
        {
            // A destroyed script gets no OnDisable or OnDestroy here, unlike Unity, which sends
            // both.
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.go);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.transform.parentT?.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b) StopAllCoroutines(b);
                c.go.components.Remove(c);
                components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // Each fixed step: bodies move by velocity, then every pair of enabled colliders, one with a body
        // on its object or a parent, is tested for overlap and gets Enter, then Stay, messages.
        static void Physics()
        {
            // Only velocity moves a body here: there is no gravity, drag or collision response, so
            // solid colliders overlap instead of pushing apart, unlike Unity's 2D physics.
            foreach (Rigidbody2D rb in components.OfType<Rigidbody2D>().ToArray())
                if (rb.go.activeInHierarchy) rb.transform.position += (Vector3)(rb.velocity * 0.02f);
            // EdgeCollider2D is left out entirely, whereas in Unity edge colliders collide.
            Collider2D[] colliders = components.OfType<Collider2D>().Where(c => c.on && c.go.activeInHierarchy && !(c is EdgeCollider2D)).ToArray();
            Rigidbody2D[] bodies = colliders.Select(c => c.GetComponentInParent<Rigidbody2D>()).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.go == b.go || (bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || !Overlap(a, b)) continue;
                    now.Add((a, b));
                }
            HashSet<(Collider2D, Collider2D)> before = contacts;
            contacts = now;
            // A pair that stops overlapping simply leaves contacts; no OnTriggerExit2D or
            // OnCollisionExit2D is sent, unlike Unity.
            foreach (var (a, b) in now)
            {
                bool enter = !before.Contains((a, b)), trigger = a.isTrigger || b.isTrigger;
                string message = trigger ? (enter ? "OnTriggerEnter2D" : "OnTriggerStay2D") : (enter ? "OnCollisionEnter2D" : "OnCollisionStay2D");
                Deliver(a.go, message, trigger ? b : new Collision2D(b.go));
                Deliver(b.go, message, trigger ? a : new Collision2D(a.go));
            }
        }

        // As in Unity, these reach disabled behaviours too.
        static void Deliver(GameObject go, string message, object arg)
        {
            if (!go.destroyed) go.SendMessage(message, arg);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D && b is BoxCollider2D) (a, b) = (b, a);
            // Only transform positions count. Rotation, scale and collider offsets, which Unity
            // applies, are ignored, so every box is axis-aligned at its unscaled size.
            Vector2 pa = a.transform.position, pb = b.transform.position;
            if (a is BoxCollider2D boxA && b is BoxCollider2D boxB)
                return Math.Abs(pa.x - pb.x) < (boxA.size.x + boxB.size.x) / 2 && Math.Abs(pa.y - pb.y) < (boxA.size.y + boxB.size.y) / 2;
            float radius = ((CircleCollider2D)b).radius;
            if (a is BoxCollider2D box)
            {
                Vector2 nearest = new Vector2(Mathf.Clamp(pb.x, pa.x - box.size.x / 2, pa.x + box.size.x / 2), Mathf.Clamp(pb.y, pa.y - box.size.y / 2, pa.y + box.size.y / 2));
                return Vector2.Distance(nearest, pb) < radius;
            }
            return Vector2.Distance(pa, pb) < ((CircleCollider2D)a).radius + radius;
        }

        // Clones the GameObject with its children. Public fields of scripts (all settings of the stand-in's
        // own components) are copied; references into the original's hierarchy point to the clone's.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(original, map);
            root.name = original.name + "(Clone)";
            root.transform.localPos = position;
            root.transform.localRot = rotation;
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            SetActive(root, original.activeFlag);
            return root;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeFlag = false };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPos = original.transform.localPos;
            copy.transform.localRot = original.transform.localRot;
            foreach (Component c in original.components)
                if (!(c is Transform)) map[c] = AddComponent(copy, (Component)Activator.CreateInstance(c.GetType()), false);
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = CopyTree(child.go, map);
                childCopy.activeFlag = child.go.activeFlag;
                childCopy.transform.parentT = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).on = b.on;
            bool own = src.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((own || f.IsPublic) && !f.IsInitOnly) f.SetValue(dst, Map(f.GetValue(src), map));
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(Map(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list:
                    IList listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) listCopy.Add(Map(item, map));
                    return listCopy;
                case IDictionary dictionary:
                    IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(dictionary.GetType());
                    foreach (DictionaryEntry e in dictionary) dictionaryCopy[e.Key] = e.Value;
                    return dictionaryCopy;
                default: return value;
            }
        }
    }
}
