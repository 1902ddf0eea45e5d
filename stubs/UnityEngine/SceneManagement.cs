// A plain stand-in of the Unity engine, not the engine: scenes by the build settings' names.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        int handle;

        internal Scene(int handle, string name, int buildIndex)
        {
            this.handle = handle;
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        /// <summary>The scene names of the build settings, by build index.</summary>
        public static string[] scenesInBuildSettings = new string[0];
        static Scene active;
        static int pending = -1;
        static int loads;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) =>
            LoadScene(Array.FindIndex(scenesInBuildSettings, n => string.Equals(n, sceneName, StringComparison.OrdinalIgnoreCase)));

        /// <summary>The load completes at the end of the frame; a scene the build settings lack is not loaded.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < scenesInBuildSettings.Length)
                pending = sceneBuildIndex;
        }

        internal static bool Load()
        {
            if (pending < 0)
                return false;
            active = new Scene(++loads, scenesInBuildSettings[pending], pending);
            pending = -1;
            return true;
        }
    }
}
