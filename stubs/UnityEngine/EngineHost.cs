// Stand-in for the Unity player loop: loads the built objects like a scene (Awake, OnEnable), then
// each Step runs Start, Update, Invoke calls, coroutines, LeanTween tweens and delayed Destroys.
// A host runs it in real time; tests step it fast, with AwaitRequests waiting for each HTTP answer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static bool Loaded { get; private set; }
        /// <summary>When set, a coroutine waiting on a web request blocks until the answer is in.</summary>
        public static bool AwaitRequests;
        /// <summary>Exceptions thrown by script callbacks: logged as Unity does and kept here.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeat;
        }

        /// <summary>Clears the scene, time, tweens and cached settings.</summary>
        public static void Reset()
        {
            foreach (var go in objects) go.destroyed = true;
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            Errors.Clear();
            LeanTween.tweens.Clear();
            PlayerPrefs.values = null;
            EventSystems.EventSystem.current = null;
            Time.time = 0;
            Time.timeScale = 1;
            Loaded = false;
        }

        /// <summary>Awake and OnEnable for each active object in creation order.</summary>
        public static void LoadScene()
        {
            Loaded = true;
            foreach (var go in objects.ToList())
                if (go.activeInHierarchy) Activate(go, false);
        }

        public static void Step(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours)
                if (b.isActiveAndEnabled && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours)
                if (b.isActiveAndEnabled && b.started) Call(b, "Update");
            foreach (var i in invokes.OrderBy(i => i.time).ToList())
            {
                if (i.time > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat < 0) invokes.Remove(i); else i.time += Math.Max(i.repeat, 0.001f);
                Call(i.owner, i.method);
            }
            foreach (var c in coroutines.ToList()) Resume(c);
            LeanTween.Update(Time.deltaTime);
            foreach (var d in pendingDestroys.ToList())
                if (d.Value <= Time.time) { pendingDestroys.Remove(d); DestroyNow(d.Key); }
        }

        static void Call(Component c, string method)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m != null) Guard(() => ((Action)Delegate.CreateDelegate(typeof(Action), c, m))());
        }

        /// <summary>Runs a script callback; an exception is logged and kept, and the loop goes on.</summary>
        public static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Errors.Add(e); Debug.LogError(e); }
        }

        internal static void Activate(GameObject go, bool recurse = true)
        {
            foreach (var c in go.components.ToList()) Wake(c);
            if (recurse)
                foreach (var child in go.transform.children.ToList())
                    if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            coroutines.RemoveAll(c => c.owner.gameObject == go);
            foreach (var c in go.components.OfType<Behaviour>().ToList())
                if (c.enableCalled) { c.enableCalled = false; Call(c, "OnDisable"); }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        /// <summary>Awake once, then OnEnable or OnDisable as the component's state now asks.</summary>
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.isActiveAndEnabled && !b.enableCalled) { b.enableCalled = true; Call(b, "OnEnable"); }
            else if (!b.isActiveAndEnabled && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            if (!coroutines.Contains(c)) return;
            if (c.routine.Current is AsyncOperation op)
            {
                if (AwaitRequests) op.Wait();
                if (!op.isDone) return;
            }
            Advance(c);
        }

        static void Advance(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more) coroutines.Remove(c);
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj is object) pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        /// <summary>
        /// No OnDestroy is sent here, either to a component or to a GameObject's scripts, whereas
        /// Unity sends it when the object is destroyed.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Component c)
            {
                if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Forget(c);
                return;
            }
            if (!(obj is GameObject go)) { obj.destroyed = true; return; }
            if (go.activeInHierarchy) Deactivate(go);
            go.transform.SetParent(null, false);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components) { c.destroyed = true; Forget(c); }
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void Forget(Component c)
        {
            invokes.RemoveAll(i => i.owner == (object)c);
            coroutines.RemoveAll(r => r.owner == (object)c);
        }
    }
}
