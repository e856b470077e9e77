// Stand-in for the Unity engine's scene management: a load brings in no scene content, but destroys what is not kept across loads and raises sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "Intro" };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            EngineLoop.pendingSceneLoad = () =>
            {
                foreach (GameObject go in GameObject.all.ToArray())
                    if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) EngineLoop.DestroyNow(go);
                active = new Scene { name = sceneName };
                operation.isDone = true;
                sceneLoaded?.Invoke(active, LoadSceneMode.Single);
                foreach (MonoBehaviour b in EngineLoop.behaviours.ToArray())
                    if (!b.destroyed && b.gameObject.activeInHierarchy) b.Message("OnLevelWasLoaded", 0);
            };
            return operation;
        }
    }
}
