// Stand-in for Unity's scene manager: the host registers a builder per scene name (the build
// settings); a load takes effect at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
        static string active;

        public static void Register(string sceneName, Action builder) { builders[sceneName] = builder; }

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        public static void LoadScene(string sceneName)
        {
            AsyncOperation op = LoadSceneAsync(sceneName);
            if (op != null) op.progress = 0.9f;
        }

        /// <summary>Progress climbs to 0.9 a frame at a time and holds there until activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            loads.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        internal static void EndFrame()
        {
            foreach (var load in loads.ToList())
            {
                AsyncOperation op = load.Value;
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    loads.Remove(load);
                    Open(load.Key);
                    op.isDone = true;
                }
                else op.progress = Math.Min(0.9f, op.progress + 0.1f);
            }
        }

        /// <summary>Destroys every object of the open scene, then builds the named one.</summary>
        public static void Open(string sceneName)
        {
            foreach (GameObject go in GameObject.scene.Where(g => g.transform.parent == null).ToList())
                PlayerLoop.DestroyNow(go);
            active = sceneName;
            builders[sceneName]();
        }
    }
}
