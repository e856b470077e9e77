/*
 * Lookup singleton for MonoBehaviours. Instance finds an existing scene object of type T and
 * caches it but never creates one, so it returns null when none exists. Each closed type T has its
 * own cache and quitting flag, and the cache is cleared on destroy.
 */
using UnityEngine;


public class NonCreateSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    /// <summary>
    /// Double-checked lock, so concurrent first accesses search the scene only once.
    /// </summary>
    private static object _lock = new object();

    private static bool applicationIsQuitting = false;

    public static bool IsInatance
    {
        get
        {
            return (_instance != null);
        }
    }

    public static T Instance
    {
        get
        {
            if (Application.isPlaying)
            {
                // After OnApplicationQuit, play-mode callers get null and must handle it.
                if (applicationIsQuitting)
                {
                    return null;
                }
            }

            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = FindObjectOfType(typeof(T)) as T;

                        if (FindObjectsOfType(typeof(T)).Length > 1)
                        {
                            return _instance;
                        }
                    }
                }
            }

            return _instance;
        }
    }

    protected static bool isApplicationIsQuitting
    {
        get { return applicationIsQuitting; }
    }

    /// <summary>
    /// Subclasses that override this must call base to keep the quitting flag set.
    /// </summary>
    protected virtual void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }

    void OnDestroy()
    {
        _instance = null;
    }
}
