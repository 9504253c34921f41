// Stand-in for the Unity player: the frame loop (the host calls PlayerLoop.RunFrame once a frame),
// coroutines, Time, Input, Screen, Application, Debug and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal virtual bool keepWaiting { get { return false; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int startFrame;
    }

    public static class PlayerLoop
    {
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static GameObject pressed;
        static int frameCount;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine, startFrame = frameCount };
            if (routine.MoveNext()) coroutines.Add(c);
            return c;
        }

        /// <summary>One frame: Awake, Start, mouse messages, Update, coroutines, destroys, scene loads.</summary>
        public static void RunFrame()
        {
            // Awake runs at the start of the next frame here, not when the object is created as in
            // Unity.
            ForEachScript(mb => !mb.awake, mb => { mb.awake = true; mb.Invoke("Awake", null); });
            ForEachScript(mb => !mb.started && mb.enabled, mb => { mb.started = true; mb.Invoke("Start", null); });
            MouseMessages();
            ForEachScript(mb => mb.started && mb.enabled, mb => mb.Invoke("Update", null));
            StepCoroutines();
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            SceneManagement.SceneManager.EndFrame();
            Time.time += Time.deltaTime;
            frameCount++;
            Input.EndFrame();
        }

        static void ForEachScript(Func<MonoBehaviour, bool> when, Action<MonoBehaviour> act)
        {
            foreach (GameObject go in GameObject.scene.ToList())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (go.activeInHierarchy && when(mb)) act(mb);
        }

        static void MouseMessages()
        {
            if (Input.GetMouseButtonDown(0) && Camera.main != null
                && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                pressed = hit.collider.gameObject;
                Send(pressed, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                Send(pressed, "OnMouseUp");
                pressed = null;
            }
        }

        static void Send(GameObject go, string message)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.enabled) mb.Invoke(message, null);
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (c.startFrame == frameCount || c.routine.Current is YieldInstruction y && y.keepWaiting) continue;
                if (!c.routine.MoveNext()) coroutines.Remove(c);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (!(o is GameObject go) || go.destroyed) return;
            if (go.activeInHierarchy) go.Disable();
            foreach (GameObject g in go.Hierarchy().ToList())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>())
                    if (mb.awake) mb.Invoke("OnDestroy", null);
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                GameObject.scene.Remove(g);
            }
            go.transform.SetParent(null, false);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 1/60 s here, while Unity measures deltaTime every frame.
        /// </summary>
        public static float deltaTime { get; } = 1f / 60f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    /// <summary>The device's input; the host sets it, and per-frame flags clear after each frame.</summary>
    public static class Input
    {
        static bool held, down, up;
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }
        public static List<Touch> touches { get; } = new List<Touch>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// Only button 0 exists; other buttons always read false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }

        public static void PressMouse(Vector3 position) { mousePosition = position; held = down = true; }
        public static void ReleaseMouse() { held = false; up = true; }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame() { down = up = false; axes.Clear(); touches.Clear(); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; }
        public static string dataPath { get; set; } = ".";
        public static string persistentDataPath { get; set; } = ".";
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values stay in memory only, unlike Unity, which keeps PlayerPrefs in storage.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static int GetInt(string key) { return ints.TryGetValue(key, out int v) ? v : 0; }
        public static void DeleteKey(string key) { ints.Remove(key); }
    }
}
