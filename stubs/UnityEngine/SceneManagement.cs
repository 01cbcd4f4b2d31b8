// Stand-in for UnityEngine.SceneManagement: the list of scenes (name, build index and the
// builder that the host registers for each), LoadScene carried out at the end of the frame
// (every object but DontDestroyOnLoad ones is destroyed, the scene is built, its objects wake),
// and the active scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static Scene active = new Scene { name = string.Empty, buildIndex = -1 };
        static int pending = -1;

        /// <summary>Adds a scene to the build list (not part of Unity): its index is its place in the list.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count) { Debug.LogError("Scene " + sceneBuildIndex + " is not in the build"); return; }
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = scenes.FindIndex(s => s.Key == sceneName);
            if (index < 0) { Debug.LogError("Scene '" + sceneName + "' is not in the build"); return; }
            pending = index;
        }

        /// <summary>Loads a scene at once (the host's start and its scene command).</summary>
        public static void LoadSceneNow(string sceneName) { LoadScene(sceneName); LoadPending(); }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            Engine.Clear(true);
            active = new Scene { name = scenes[index].Key, buildIndex = index };
            Engine.Load(scenes[index].Value);
        }
    }
}
