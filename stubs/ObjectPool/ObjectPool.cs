// Replacement for the widely shared ObjectPool script (CreatePool, Spawn, Recycle extensions): inactive copies of a pooled prefab are kept and reused instead of being created and destroyed.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    private static readonly Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>();
    private static Transform holder;

    private static Transform Holder
    {
        get
        {
            if (holder == null)
                holder = new GameObject("ObjectPool").transform;
            return holder;
        }
    }

    internal static void CreatePool(GameObject prefab, int initialPoolSize)
    {
        if (pooledObjects.ContainsKey(prefab))
            return;
        List<GameObject> list = new List<GameObject>();
        pooledObjects.Add(prefab, list);
        bool active = prefab.activeSelf;
        prefab.SetActive(false);
        while (list.Count < initialPoolSize)
        {
            GameObject obj = Object.Instantiate(prefab);
            obj.transform.SetParent(Holder, false);
            list.Add(obj);
        }
        prefab.SetActive(active);
    }

    internal static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        GameObject obj = null;
        List<GameObject> list;
        if (pooledObjects.TryGetValue(prefab, out list))
        {
            while (obj == null && list.Count > 0)
            {
                obj = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
            if (obj == null)
                obj = Object.Instantiate(prefab);
            spawnedObjects[obj] = prefab;
        }
        else
        {
            obj = Object.Instantiate(prefab);
        }
        Transform t = obj.transform;
        t.SetParent(parent, false);
        t.localPosition = position;
        t.localRotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    internal static void Recycle(GameObject obj)
    {
        GameObject prefab;
        if (!spawnedObjects.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }
        spawnedObjects.Remove(obj);
        pooledObjects[prefab].Add(obj);
        obj.transform.SetParent(Holder, false);
        obj.SetActive(false);
    }

    internal static int CountPooled(GameObject prefab)
    {
        List<GameObject> list;
        return pooledObjects.TryGetValue(prefab, out list) ? list.Count : 0;
    }

    public static void DestroyAll()
    {
        foreach (List<GameObject> list in pooledObjects.Values)
            foreach (GameObject obj in list)
                if (obj != null)
                    Object.Destroy(obj);
        foreach (GameObject obj in spawnedObjects.Keys)
            if (obj != null)
                Object.Destroy(obj);
        pooledObjects.Clear();
        spawnedObjects.Clear();
    }
}

public static class ObjectPoolExtensions
{
    public static GameObject CreatePool(this GameObject prefab, int initialPoolSize)
    {
        ObjectPool.CreatePool(prefab, initialPoolSize);
        return prefab;
    }

    public static T CreatePool<T>(this T prefab, int initialPoolSize) where T : Component
    {
        ObjectPool.CreatePool(prefab.gameObject, initialPoolSize);
        return prefab;
    }

    public static GameObject Spawn(this GameObject prefab)
    {
        return ObjectPool.Spawn(prefab, null, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return ObjectPool.Spawn(prefab, parent, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        return ObjectPool.Spawn(prefab, null, position, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
    {
        return ObjectPool.Spawn(prefab, parent, position, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return ObjectPool.Spawn(prefab, null, position, rotation);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        return ObjectPool.Spawn(prefab, parent, position, rotation);
    }

    public static void Recycle(this GameObject obj)
    {
        ObjectPool.Recycle(obj);
    }

    public static void Recycle<T>(this T obj) where T : Component
    {
        ObjectPool.Recycle(obj.gameObject);
    }

    public static int CountPooled(this GameObject prefab)
    {
        return ObjectPool.CountPooled(prefab);
    }
}
