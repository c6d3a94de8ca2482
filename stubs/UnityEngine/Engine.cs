// Stand-in for the Unity engine's player loop: scene loading through builders the host registers,
// the lifecycle messages, coroutines and scaled time. The host calls Engine.Frame once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frameCount;

        public static IEnumerable<Component> SceneComponents()
        {
            return objects.SelectMany(o => o.components);
        }

        static List<MonoBehaviour> Scripts()
        {
            return SceneComponents().OfType<MonoBehaviour>().ToList();
        }

        /// <summary>Calls a lifecycle message (private or public, no arguments) if the script has it.</summary>
        public static void Send(MonoBehaviour script, string message)
        {
            var key = (script.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method == null) return;
            // An exception thrown by the script leaves Send with its own type and stack, so it
            // escapes Frame and the rest of that frame is skipped; Unity logs it and carries on
            // with the other scripts.
            try { method.Invoke(script, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
        }

        public static void Awake(MonoBehaviour script)
        {
            if (awoken.Add(script)) Send(script, "Awake");
        }

        static void EnsureStarted(MonoBehaviour script)
        {
            if (script.enabled && started.Add(script)) Send(script, "Start");
        }

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine, startFrame = frameCount };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            // A yielded value other than WaitForSeconds, a nested coroutine included, resumes on
            // the next frame here, whereas Unity waits for a yielded coroutine to finish.
            if (!coroutine.routine.MoveNext())
                coroutines.Remove(coroutine);
            else if (coroutine.routine.Current is WaitForSeconds wait)
                coroutine.resumeAt = Time.time + wait.seconds;
            else
                coroutine.resumeAt = 0;
        }

        /// <summary>Forgets every object, coroutine and setting: a fresh start for the host.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            awoken.Clear();
            started.Clear();
            frameCount = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Application.quitRequested = false;
            SceneManager.Reset();
        }

        public static void Frame()
        {
            frameCount++;
            var load = SceneManager.TakePendingLoad();
            if (load != null)
            {
                objects.RemoveAll(o => !o.kept);
                coroutines.RemoveAll(c => !objects.Contains(c.owner.gameObject));
                SceneManager.Build(load);
                foreach (var script in Scripts()) Awake(script);
            }

            // Each frame counts as a sixtieth of a second times timeScale here, whatever real time
            // passes, while Unity measures deltaTime from the clock.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;

            foreach (var script in Scripts()) EnsureStarted(script);
            foreach (var script in Scripts().Where(s => s.enabled)) Send(script, "Update");

            foreach (var coroutine in coroutines.ToList())
                if (coroutines.Contains(coroutine) && coroutine.startFrame < frameCount && Time.time >= coroutine.resumeAt)
                    Step(coroutine);

            foreach (var camera in FindCameras())
                foreach (var message in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
                    foreach (var script in camera.gameObject.components.OfType<MonoBehaviour>().Where(s => s.enabled))
                    {
                        EnsureStarted(script);
                        Send(script, message);
                    }
        }

        static List<Camera> FindCameras()
        {
            return SceneComponents().OfType<Camera>().Where(c => c.enabled).ToList();
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The host's builder per scene name; a name with no builder loads an empty scene.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "";
        static string pending;
        static AsyncOperation pendingOperation;

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
            pendingOperation = null;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            return pendingOperation = new AsyncOperation();
        }

        public static string TakePendingLoad()
        {
            if (pending == null || (pendingOperation != null && !pendingOperation.allowSceneActivation)) return null;
            var name = pending;
            pending = null;
            pendingOperation = null;
            return name;
        }

        public static void Build(string sceneName)
        {
            active = sceneName;
            if (builders.TryGetValue(sceneName, out var build)) build();
        }

        public static void Reset()
        {
            active = "";
            pending = null;
            pendingOperation = null;
        }
    }
}
