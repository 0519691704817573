// Stand-in for Unity's player loop: simulated time, the script lifecycle, coroutines, destroys and scene
// loads. Engine is the stand-in's own driver, called by the example and the tests, never by the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Simulated clock: a frame is 1/60 s, FixedUpdate runs every fixedDeltaTime of scaled time.
    /// </summary>
    public static class Time
    {
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float time;
    }

    /// <summary>
    /// Base of the values a coroutine may yield.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Resumes a coroutine after the given seconds of scaled time.
    /// </summary>
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Resumes a coroutine at the end of the frame.
    /// </summary>
    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// One run of an enumerator on a MonoBehaviour; nested enumerators run to their end first.
    /// </summary>
    public class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, EndOfFrame }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Wait wait;
        internal float resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool IsDue()
        {
            switch (wait)
            {
                case Wait.NextFrame:
                    return true;
                case Wait.Seconds:
                    return Time.time >= resumeTime;
                default:
                    return false;
            }
        }

        internal void Step()
        {
            wait = Wait.None;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    Stop();
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds seconds)
                {
                    wait = Wait.Seconds;
                    resumeTime = Time.time + seconds.seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    wait = Wait.EndOfFrame;
                }
                else
                {
                    // Every other yielded value lands here and resumes next frame, including a
                    // Coroutine returned by StartCoroutine, whereas Unity holds the outer routine
                    // until that coroutine has finished.
                    wait = Wait.NextFrame;
                }
                return;
            }
        }
    }

    /// <summary>
    /// Drives the stand-in: runs frames of simulated time, calls the scripts' lifecycle methods, steps
    /// physics, tweens and visibility, applies destroys and scene loads. Reset clears everything for a test.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        public static bool quitRequested;
        public static readonly List<Exception> exceptions = new List<Exception>();

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static float fixedAccumulator;
        internal static bool building;

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.ToArray(); }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            exceptions.Clear();
            fixedAccumulator = 0f;
            building = false;
            quitRequested = false;
            Time.timeScale = 1f;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            SceneManager.Reset();
            PlayerPrefs.DeleteAll();
            LeanTween.Reset();
            Physics2D.Reset();
            NotificationManager.Reset();
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !quitRequested; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;

            foreach (MonoBehaviour behaviour in ActiveBehaviours())
            {
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Invoke(behaviour, "Start");
                }
            }

            fixedAccumulator += FrameTime * Time.timeScale;
            while (fixedAccumulator >= Time.fixedDeltaTime - 0.00001f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                // Time.time is not advanced during these fixed steps, so FixedUpdate reads the
                // previous frame's time, whereas Unity's Time.time returns Time.fixedTime when
                // read inside FixedUpdate.
                CallAll("FixedUpdate");
                Guard(() => Physics2D.Step(Time.fixedDeltaTime));
            }

            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            CallAll("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.IsDue())
                {
                    coroutine.Step();
                }
            }
            CallAll("LateUpdate");
            Guard(() => LeanTween.Update(Time.unscaledDeltaTime));
            Guard(Renderer.UpdateVisibility);
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.wait == Coroutine.Wait.EndOfFrame)
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
            ApplyDestroys();
            Guard(SceneManager.ApplyPendingLoad);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void AddCoroutine(Coroutine coroutine)
        {
            coroutines.Add(coroutine);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!(obj is null) && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        /// <summary>
        /// Brings the scripts of go and its children in line with their activity: Awake once and OnEnable on
        /// becoming active, OnDisable and the end of their coroutines on becoming inactive.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (building || go.destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active)
            {
                go.activeState = true;
                foreach (Component component in go.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        Wake(go, behaviour);
                    }
                }
            }
            else if (go.activeState)
            {
                go.activeState = false;
                foreach (Component component in go.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        Disable(behaviour);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void Wake(GameObject go, Component component)
        {
            if (building || !(component is MonoBehaviour behaviour) || !go.activeInHierarchy)
            {
                return;
            }
            go.activeState = true;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Invoke(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.enableCalled && go.activeInHierarchy)
            {
                behaviour.enableCalled = true;
                Invoke(behaviour, "OnEnable");
            }
            else if (!behaviour.enabled && behaviour.enableCalled)
            {
                behaviour.enableCalled = false;
                Invoke(behaviour, "OnDisable");
            }
        }

        /// <summary>
        /// Runs a scene builder: what it makes wakes together after it returns.
        /// </summary>
        internal static void Build(Action builder)
        {
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Refresh(go);
                }
            }
        }

        internal static void DestroyAllExceptKept()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.root.gameObject.keptOnLoad == false && go.transform.parent == null)
                {
                    DestroyTree(go);
                }
            }
        }

        private static void ApplyDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed)
                {
                    continue;
                }
                if (obj is GameObject go)
                {
                    go.transform.DetachFromParent();
                    DestroyTree(go);
                }
                else if (obj is Component component && !(component is Transform))
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        Disable(behaviour);
                    }
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
        }

        /// <summary>
        /// No OnDestroy message is sent here or in ApplyDestroys, whereas Unity calls OnDestroy on
        /// each destroyed script that had been awoken.
        /// </summary>
        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component component in go.components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    Disable(behaviour);
                }
                component.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            behaviour.StopAllCoroutines();
            if (behaviour.enableCalled)
            {
                behaviour.enableCalled = false;
                Invoke(behaviour, "OnDisable");
            }
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.components)
                {
                    if (component is MonoBehaviour behaviour && behaviour.enabled)
                    {
                        list.Add(behaviour);
                    }
                }
            }
            return list;
        }

        private static void CallAll(string method)
        {
            foreach (MonoBehaviour behaviour in ActiveBehaviours())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                {
                    Invoke(behaviour, method);
                }
            }
        }

        private static void Invoke(MonoBehaviour behaviour, string method, params object[] args)
        {
            MethodInfo info = Find(behaviour.GetType(), method, args.Length);
            // A method the script lacks is skipped without a word, so SendMessage to an object
            // with no receiver does nothing here, whereas Unity's SendMessage by default logs an
            // error when no component has the method.
            if (info == null)
            {
                return;
            }
            try
            {
                object result = info.Invoke(behaviour, args);
                // Any invoked method that returns an IEnumerator is started as a coroutine here,
                // Awake, Update, LateUpdate and FixedUpdate included, whereas Unity will not run
                // those as coroutines.
                if (result is IEnumerator routine && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static MethodInfo Find(Type type, string method, int parameterCount)
        {
            (Type, string, int) key = (type, method, parameterCount);
            if (methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo info in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (info.Name == method && info.GetParameters().Length == parameterCount)
                    {
                        found = info;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>
        /// Calls the method, whatever its access, on every script of go that has it.
        /// </summary>
        internal static void SendMessage(GameObject go, string method, params object[] args)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                {
                    Invoke(behaviour, method, args);
                }
            }
        }
    }
}
