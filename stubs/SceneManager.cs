// Stand-in for Unity's scene manager: scenes are not built, so a scene that becomes active starts
// empty but for the objects kept by DontDestroyOnLoad.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
        static Scene activeScene;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>
        /// Loads run in order; one waits, and holds those after it, while allowSceneActivation is false.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            loads.Add(new KeyValuePair<string, AsyncOperation>(sceneName, operation));
            return operation;
        }

        internal static void Open(string sceneName)
        {
            loads.Clear();
            activeScene = new Scene(sceneName);
        }

        internal static void ActivateLoadedScene()
        {
            if (loads.Count == 0 || !loads[0].Value.allowSceneActivation)
                return;

            KeyValuePair<string, AsyncOperation> load = loads[0];
            loads.RemoveAt(0);

            foreach (GameObject gameObject in Engine.objects.ToArray())
            {
                if (!gameObject.kept && gameObject.transform.parent == null)
                    gameObject.Destroy();
            }

            activeScene = new Scene(load.Key);
            load.Value.doneFrame = Time.frameCount;
        }
    }
}
