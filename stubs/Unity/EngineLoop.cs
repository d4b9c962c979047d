// Stand-in for Unity's player loop. Each RunFrame advances Time by one fixed step and calls, as Unity
// does: Start (before a behaviour's first Update), FixedUpdate and the 2D trigger messages, Update,
// Invoke and coroutines, the libraries' update hooks, LateUpdate, then the end of the frame:
// Destroy takes effect (OnDisable, OnDestroy) and a scene asked for is loaded. Awake and OnEnable run
// when an object becomes active (AddComponent, SetActive, Instantiate, a scene load). A message that
// throws is logged and kept in Exceptions, and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Real seconds one frame stands for.</summary>
        public static float Step = 0.02f;

        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>While set, new GameObjects are prefab assets: in no scene, never awake.</summary>
        public static bool CreatingAssets;

        public static bool QuitRequested;

        /// <summary>Hooks for the library stand-ins (MEC, DOTween) that run on the frame loop.</summary>
        public static event Action Updating, LateUpdating, FixedUpdating, EndOfFrame, Resetting;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> behaviours = new List<Component>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Scheduled> scheduled = new List<Scheduled>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Stack<List<Component>> buildStack = new Stack<List<Component>>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>();
        private static readonly HashSet<Component> enabledCalled = new HashSet<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static float fixedAccumulator;

        private class Scheduled
        {
            public float time;
            public Action action;
            public Object owner;
            public string name;
        }

        // ---- registries -------------------------------------------------------------------------

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            Scene active = SceneManager.GetActiveScene();
            return objects.Where(g => !g.destroyed && (g.scene == active || g.scene == SceneManager.DontDestroyScene)).ToArray();
        }

        internal static IEnumerable<GameObject> SceneRoots() { return SceneObjects().Where(g => g.transform.parent == null); }

        /// <summary>Every live object of the open scenes (for the host's inspection).</summary>
        public static GameObject[] AllObjects() { return SceneObjects().ToArray(); }

        // ---- messages ---------------------------------------------------------------------------

        private static MethodInfo Method(Type type, string name, int args)
        {
            var key = (type, name + args);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                if (m != null) break;
            }
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a message on a component if its class has it (public or not), as Unity does.</summary>
        public static void Send(Component c, string name, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Debug.LogException(e.InnerException);
            }
        }

        private static bool IsEnabled(Component c) { return !(c is Behaviour b) || b.enabled; }

        private static void Wake(Component c)
        {
            if (c.destroyed || c.gameObject == null || !c.gameObject.activeInHierarchy) return;
            if (awoken.Add(c)) Send(c, "Awake");
            if (!c.destroyed && IsEnabled(c) && c.gameObject.activeInHierarchy && enabledCalled.Add(c)) Send(c, "OnEnable");
        }

        private static void Sleep(Component c)
        {
            if (enabledCalled.Remove(c)) Send(c, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset) return;
            behaviours.Add(c);
            if (buildStack.Count > 0) buildStack.Peek().Add(c);
            else Wake(c);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset || buildStack.Count > 0) return;
            foreach (Component c in Subtree(go).SelectMany(g => g.components.ToArray()).ToArray())
            {
                if (nowActive) { if (c.gameObject.activeInHierarchy) Wake(c); }
                else
                {
                    Sleep(c);
                    StopCoroutines(c as MonoBehaviour);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (b.gameObject == null || b.gameObject.isAsset || !awoken.Contains(b) || !b.gameObject.activeInHierarchy) return;
            if (value) { if (enabledCalled.Add(b)) Send(b, "OnEnable"); }
            else Sleep(b);
        }

        private static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.children.ToArray())
                foreach (GameObject g in Subtree(t.gameObject)) yield return g;
        }

        /// <summary>Holds back Awake/OnEnable of what is made inside, until it is disposed (a scene or a clone being put together).</summary>
        public static IDisposable Building()
        {
            buildStack.Push(new List<Component>());
            return new BuildScope();
        }

        private sealed class BuildScope : IDisposable
        {
            private bool done;
            public void Dispose()
            {
                if (done) return;
                done = true;
                List<Component> list = buildStack.Pop();
                if (buildStack.Count > 0) buildStack.Peek().AddRange(list);
                else foreach (Component c in list) Wake(c);
            }
        }

        // ---- destroy ----------------------------------------------------------------------------

        internal static void QueueDestroy(Object obj)
        {
            if (obj.destroyQueued) return;
            obj.destroyQueued = true;
            destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // Destroying a Transform here destroys its whole GameObject, unlike Unity, which
            // refuses to destroy a Transform component and logs an error.
            if (obj is GameObject go)
            {
                // As in Unity, the whole hierarchy is disabled (OnDisable) before any of it is destroyed.
                foreach (Component c in Subtree(go).SelectMany(g => g.components.ToArray()).ToArray()) Sleep(c);
                foreach (GameObject g in Subtree(go).Reverse().ToArray())
                {
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                Transform p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            Sleep(c);
            if (awoken.Remove(c)) Send(c, "OnDestroy");
            c.destroyed = true;
            started.Remove(c);
            behaviours.Remove(c);
            scheduled.RemoveAll(s => ReferenceEquals(s.owner, c));
            StopCoroutines(c as MonoBehaviour);
            Physics2D.Forget(c);
        }

        internal static void DestroyScene(Scene scene)
        {
            foreach (GameObject g in objects.Where(o => !o.destroyed && o.transform.parent == null && o.scene == scene).ToArray())
                DestroyNow(g);
        }

        // ---- Invoke and coroutines --------------------------------------------------------------

        internal static void Schedule(float time, Action action, Object owner, string name = null)
        {
            scheduled.Add(new Scheduled { time = time, action = action, owner = owner, name = name });
        }

        internal static void Unschedule(Object owner, string name)
        {
            scheduled.RemoveAll(s => ReferenceEquals(s.owner, owner) && s.name != null && (name == null || s.name == name));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if (owner == null) return;
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, owner)) co.stopped = true;
        }

        private static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Exceptions.Add(e);
                Debug.LogException(e);
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.stopped || co.done) continue;
                Advance(co);
            }
            coroutines.RemoveAll(co => co.stopped || co.done);
        }

        // ---- the frame --------------------------------------------------------------------------

        private static Component[] Live() { return behaviours.ToArray(); }

        private static bool Runs(Component c) { return !c.destroyed && IsEnabled(c) && c.gameObject.activeInHierarchy && awoken.Contains(c); }

        public static void RunFrame()
        {
            // Every frame advances deltaTime, unscaledTime and realtimeSinceStartup by the fixed
            // Step, unlike Unity, where they follow the real time a frame took.
            Time.unscaledDeltaTime = Step;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += Step;
            Time.realtimeSinceStartup += Step;
            Time.timeSinceLevelLoad += Time.deltaTime;

            foreach (Component c in Live())
                if (Runs(c) && !started.Contains(c) && c is MonoBehaviour)
                {
                    started.Add(c);
                    Send(c, "Start");
                }

            fixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (Component c in Live()) if (Runs(c) && started.Contains(c)) Send(c, "FixedUpdate");
                FixedUpdating?.Invoke();
                Physics2D.Step();
            }

            foreach (Component c in Live()) if (Runs(c) && started.Contains(c)) Send(c, "Update");

            foreach (Scheduled s in scheduled.Where(x => x.time <= Time.time).OrderBy(x => x.time).ToArray())
            {
                if (!scheduled.Remove(s)) continue;
                try { s.action(); }
                catch (Exception e) { Exceptions.Add(e); Debug.LogException(e); }
            }
            RunCoroutines();
            Hook(Updating);

            foreach (Component c in Live()) if (Runs(c) && started.Contains(c)) Send(c, "LateUpdate");
            Hook(LateUpdating);

            Hook(EndOfFrame);
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            Time.frameCount++;
            if (SceneManager.pending != null) SceneManager.LoadPending();
        }

        private static void Hook(Action hook)
        {
            if (hook == null) return;
            try { hook(); }
            catch (Exception e) { Exceptions.Add(e); Debug.LogException(e); }
        }

        /// <summary>Runs frames for that many seconds of real time (seconds / Step frames).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Step);
            for (int i = 0; i < frames && !QuitRequested; i++) RunFrame();
        }

        /// <summary>Forgets every object, scene, timer and library state (a fresh player, for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            scheduled.Clear();
            coroutines.Clear();
            buildStack.Clear();
            awoken.Clear();
            enabledCalled.Clear();
            started.Clear();
            Exceptions.Clear();
            Physics2D.Reset();
            SceneManager.Reset();
            fixedAccumulator = 0f;
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = Time.fixedTime = Time.timeSinceLevelLoad = 0f;
            Time.frameCount = 0;
            CreatingAssets = false;
            QuitRequested = false;
            Resetting?.Invoke();
        }
    }
}
