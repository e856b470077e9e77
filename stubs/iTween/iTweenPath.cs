// Replacement for iTween's iTweenPath: a named list of path nodes, found by name while its object is enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    private static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    private void OnEnable()
    {
        paths[pathName.ToLower()] = this;
    }

    private void OnDisable()
    {
        paths.Remove(pathName.ToLower());
    }

    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path;
        if (paths.TryGetValue(requestedName.ToLower(), out path))
            return path.nodes.ToArray();
        return null;
    }
}
