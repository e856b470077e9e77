/*
 * Keeps a single manager GameObject alive across scene loads: the first instance stores itself in
 * Manager and survives scene loads, and any later instance destroys its own GameObject.
 */
using UnityEngine;

public class BaseManager : MonoBehaviour
{
    public static GameObject Manager = null;

    void Awake()
    {
        if (null != Manager)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        Manager = gameObject;
        DontDestroyOnLoad(this);
    }

    private void OnEnable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
    }
}
