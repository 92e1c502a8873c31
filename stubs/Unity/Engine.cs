// Stand-in for the Unity engine's player loop: wakes the scene (Awake, OnEnable, Start), runs frames
// (Update, coroutines, 2D trigger overlaps, animation end events, deferred Destroy) and clears
// everything between two runs. The example host and the tests drive it; the scripts never call it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Reset restarts Random from this fixed seed, so runs repeat; Unity seeds its Random
        /// differently on each launch.
        /// </summary>
        public const int Seed = 12345;

        internal static readonly List<Component> all = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static long frame;
        internal static double now;

        /// <summary>Set by Application.Quit; the host then calls RunQuit and stops.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Exceptions thrown inside the scripts during frames; each is also logged.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Live components of the scene in creation order (prefab assets left out).</summary>
        public static IEnumerable<Component> Components => all.Where(c => !c.destroyed).ToList();

        public static void Reset()
        {
            all.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            Exceptions.Clear();
            loading = false;
            frame = 0;
            now = 0;
            QuitRequested = false;
            Time.deltaTime = 0f;
            Random.generator = new System.Random(Seed);
            Input.Reset();
            PlayerPrefs.Clear();
            UnityEngine.Advertisements.Advertisement.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
            UnityEngine.Purchasing.UnityPurchasing.Reset();
        }

        /// <summary>Objects built from here to EndScene are woken together, as a loaded scene.</summary>
        public static void BeginScene() => loading = true;

        public static void EndScene()
        {
            loading = false;
            var behaviours = all.OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours) Awake(b);
            foreach (var b in behaviours) Enable(b);
            RunStarts();
        }

        /// <summary>Makes the object tree a prefab asset: never woken, never part of the scene.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (var go in Subtree(prefab)) go.isAsset = true;
            all.RemoveAll(c => c.gameObject.isAsset);
        }

        public static void Step(float deltaTime)
        {
            frame++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            RunStarts();
            // Only Update is sent each frame. Unlike Unity, this loop calls no FixedUpdate or
            // LateUpdate.
            foreach (var b in all.OfType<MonoBehaviour>().ToList())
                if (IsRunning(b)) Call(b, "Update", null);
            RunCoroutines();
            RunTriggers();
            foreach (var animator in all.OfType<Animator>().ToList())
                if (!animator.destroyed && animator.gameObject.activeInHierarchy) animator.Tick();
            Input.EndFrame();
            FlushDestroyed();
        }

        /// <summary>What Unity does on quit: OnApplicationQuit to every active script, then the save.</summary>
        public static void RunQuit()
        {
            foreach (var b in all.OfType<MonoBehaviour>().ToList())
                if (IsRunning(b)) Call(b, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        static bool IsRunning(MonoBehaviour b) => !b.destroyed && b.awoken && b.gameObject.activeInHierarchy;

        static void RunStarts()
        {
            foreach (var b in all.OfType<MonoBehaviour>().ToList())
            {
                if (IsRunning(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.destroyed || b.awoken || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake", null);
        }

        static void Enable(MonoBehaviour b)
        {
            if (!IsRunning(b) || b.enableSent) return;
            b.enableSent = true;
            Call(b, "OnEnable", null);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var go in Subtree(child.gameObject)) yield return go;
        }

        internal static void Added(Component component)
        {
            if (component.gameObject.isAsset) return;
            all.Add(component);
            if (!loading && component is MonoBehaviour b)
            {
                Awake(b);
                Enable(b);
            }
        }

        internal static void Activated(GameObject go)
        {
            if (loading || go.isAsset) return;
            var behaviours = Subtree(go).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours) Awake(b);
            foreach (var b in behaviours) Enable(b);
        }

        /// <summary>Deactivating an object stops the coroutines of everything under it.</summary>
        internal static void Deactivated(GameObject go)
        {
            foreach (var b in Subtree(go).SelectMany(o => o.components).OfType<MonoBehaviour>())
            {
                // Unity sends OnDisable on deactivation; here only the flag is cleared, so a later
                // Activated sends OnEnable again.
                b.enableSent = false;
                StopCoroutines(b);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner) c.done = true;
        }

        internal static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more) c.done = true;
            if (c.done) return;
            c.readyFrame = frame + 1;
            c.wakeAt = c.routine.Current is WaitForSeconds wait ? now + wait.seconds : -1;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || frame < c.readyFrame || (c.wakeAt >= 0 && now + 1e-6 < c.wakeAt)) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Each pair of active circles that starts to overlap gets OnTriggerEnter2D, OnTriggerExit2D when they part.</summary>
        static void RunTriggers()
        {
            var colliders = all.OfType<Collider2D>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToList();
            contacts.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.destroyed || b.destroyed) continue;
                    Vector2 distance = (Vector2)a.transform.position - (Vector2)b.transform.position;
                    // Every active collider is treated as a circle, and any two may trigger each
                    // other with no Rigidbody2D, isTrigger or layer check. No OnTriggerStay2D is
                    // sent. Unity's 2D physics requires a rigidbody and a trigger collider and
                    // does send the stay message.
                    bool overlap = distance.magnitude < a.radius + b.radius;
                    if (overlap && contacts.Add((a, b)))
                    {
                        SendMessage(a.gameObject, "OnTriggerEnter2D", b, false);
                        SendMessage(b.gameObject, "OnTriggerEnter2D", a, false);
                    }
                    else if (!overlap && contacts.Remove((a, b)))
                    {
                        SendMessage(a.gameObject, "OnTriggerExit2D", b, false);
                        SendMessage(b.gameObject, "OnTriggerExit2D", a, false);
                    }
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is not null) destroyQueue.Add(obj);
        }

        static void FlushDestroyed()
        {
            var queue = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (var obj in queue)
            {
                if (obj is GameObject go)
                {
                    var tree = Subtree(go).ToList();
                    go.transform.parent?.children.Remove(go.transform);
                    foreach (var node in tree)
                    {
                        node.destroyed = true;
                        foreach (var c in node.components) Kill(c);
                    }
                }
                else if (obj is Component component)
                {
                    Kill(component);
                }
            }
            all.RemoveAll(c => c.destroyed);
        }

        static void Kill(Component c)
        {
            // A destroyed component here only gets the flag and loses its coroutines; Unity would
            // also send OnDisable and OnDestroy.
            c.destroyed = true;
            if (c is MonoBehaviour b) StopCoroutines(b);
        }

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var clone = Clone((GameObject)(Object)original, parent, true);
            if (position.HasValue) clone.transform.position = position.Value;
            foreach (var component in Subtree(clone).SelectMany(o => o.components))
                if (!(component is Transform)) all.Add(component);
            if (!loading && clone.activeInHierarchy) Activated(clone);
            return (T)(Object)clone;
        }

        /// <summary>Each component is a new instance (constructor and initialisers run) with the prefab's public fields copied.</summary>
        static GameObject Clone(GameObject source, Transform parent, bool isRoot)
        {
            var go = new GameObject(isRoot ? source.name + "(Clone)" : source.name) { tag = source.tag, active = source.active };
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.Attach(parent);
            foreach (var component in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), nonPublic: true);
                for (Type t = component.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    if (t == typeof(MonoBehaviour) || t == typeof(Behaviour)) continue;
                    bool engineType = t.Assembly == typeof(Engine).Assembly;
                    var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | (engineType ? BindingFlags.NonPublic : 0);
                    foreach (var field in t.GetFields(flags))
                        if (engineType || !field.IsInitOnly) field.SetValue(copy, field.GetValue(component));
                }
                go.AttachComponent(copy);
            }
            foreach (var child in source.transform.children)
                Clone(child.gameObject, go.transform, false);
            return go;
        }

        internal static void SendMessage(GameObject go, string methodName, object value, bool requireReceiver = true)
        {
            bool received = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed && Call(b, methodName, value)) received = true;
            if (!received && requireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Calls a method of the script by name, private ones too; an exception is logged, as Unity does.</summary>
        static bool Call(MonoBehaviour b, string methodName, object value)
        {
            var method = Find(b.GetType(), methodName);
            if (method is null) return false;
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        static MethodInfo Find(Type type, string methodName)
        {
            if (methods.TryGetValue((type, methodName), out var found)) return found;
            for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly && found is null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
            }
            methods[(type, methodName)] = found;
            return found;
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.ToString());
        }
    }
}
