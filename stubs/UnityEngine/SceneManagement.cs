// Stand-in for Unity's UnityEngine.SceneManagement: scenes registered in build order, each built by a
// builder (the example's); a load takes effect at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A loaded scene's name and build index.
    /// </summary>
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>
    /// Loads scenes by name or build index.
    /// </summary>
    public static class SceneManager
    {
        private static readonly List<(string name, Action builder)> scenes = new List<(string, Action)>();
        private static Scene activeScene = new Scene { buildIndex = -1 };
        private static int pendingIndex = -1;

        public static void AddScene(string name, Action builder)
        {
            scenes.Add((name, builder));
        }

        public static void LoadScene(string sceneName)
        {
            int index = scenes.FindIndex(s => s.name == sceneName);
            if (index < 0)
            {
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            }
            pendingIndex = index;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
            {
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
            }
            pendingIndex = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        internal static void ApplyPendingLoad()
        {
            if (pendingIndex < 0)
            {
                return;
            }
            int index = pendingIndex;
            pendingIndex = -1;
            Engine.DestroyAllExceptKept();
            activeScene = new Scene { name = scenes[index].name, buildIndex = index };
            Engine.Build(scenes[index].builder);
        }

        internal static void Reset()
        {
            scenes.Clear();
            pendingIndex = -1;
            activeScene = new Scene { buildIndex = -1 };
        }
    }
}
