using System;
using System.Collections;
using UnityEngine;

// Scene change behind the loading overlay; the new scene's init script removes the overlay.
public class LoadingManager : MonoBehaviour
{
    /// <summary>
    /// This is true from Load until the scene finishes, and C_Load clears it before complete runs.
    /// </summary>
    public static bool IsLoading { get; private set; }

    public static void Load(string sceneName, LoaingType type = LoaingType.Basic, Action complete = null)
    {
        IsLoading = true;
        LoadingUIManager.Instance.ShowLoading(type);
        GameObject go = new GameObject("LoadingManager");
        // The host object must survive the scene change, or the coroutine would stop midway. It
        // destroys itself at the end.
        DontDestroyOnLoad(go);
        LoadingManager manager = go.AddComponent<LoadingManager>();
        manager.StartCoroutine(manager.C_Load(sceneName, type, complete));
    }

    IEnumerator C_Load(string sceneName, LoaingType type, Action complete)
    {
        AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
        while (!op.isDone)
        {
            // Progress is only drawn for the Basic overlay.
            if (type == LoaingType.Basic)
                LoadingUIManager.Instance.LoadingBar(op.progress);
            yield return null;
        }
        IsLoading = false;
        if (complete != null)
            complete();
        Destroy(gameObject);
    }
}
