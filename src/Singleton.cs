/*
 * Lazily resolves one shared instance of T. The first read of Instance looks for an existing T in
 * the scene, and if there is none it creates a GameObject named after T, adds a T to it and keeps
 * it across scene loads. After OnApplicationQuit has run, Instance returns null during play, so
 * teardown code does not create a new object.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    /// <summary>
    /// Static fields are separate for each closed type, so each T has its own lock, instance and
    /// quit flag.
    /// </summary>
    private static object _lock = new object();
    private static bool applicationIsQuitting = false;

    private static T _instance;
    public static T Instance
    {
        get
        {
            if (Application.isPlaying && applicationIsQuitting) {
                return null;
            }

            if (_instance == null)
            {
                lock (_lock)
                {
                    // Checked again inside the lock so that two callers cannot both create an
                    // instance.
                    if (_instance == null)
                    {
                        // Search for existing instance.
                        _instance = (T)FindObjectOfType(typeof(T));
                        // If several T exist, the first one found is kept and returned, and
                        // nothing is created.
                        if ((FindObjectsOfType(typeof(T)).Length > 1)) {
                            return _instance;
                        }

                        // Create new instance if one doesn't already exist.
                        if (_instance == null)
                        {
                            // Need to create a new GameObject to attach the singleton to.
                            var singletonObject = new GameObject();
                            _instance = singletonObject.AddComponent<T>();
                            singletonObject.name = typeof(T).ToString();

                            // Make instance persistent.
                            DontDestroyOnLoad(singletonObject);
                        }
                    }
                }
            }

            return _instance;
        }
    }

    public void OnApplicationQuit() {
        applicationIsQuitting = true;
    }
}
