/*
 * Caches the GameObjects of all active child renderers at Awake and, on request, moves them
 * together between the Default and AlterImage layers.
 */
using UnityEngine;
using Script.Data.Enum;

public class AlterImageHelper : MonoBehaviour
{
    GameObject[] goArr;
    private void Awake()
    {
        // Includes this object's own renderer; renderers added or activated after Awake are not
        // picked up.
        Renderer[] rendereres = gameObject.GetComponentsInChildren<Renderer>();
        goArr = new GameObject[rendereres.Length];
        for (int i = 0; i < rendereres.Length; i++)
        {
            goArr[i] = rendereres[i].gameObject;
        }        
    }

    public void SetActiveRenderer(bool b)
    {
        for (int i = 0; i < goArr.Length; i++)
        {
            if (b)
            {
                goArr[i].layer = LayerMask.NameToLayer("Default");
            }
            else
            {
                goArr[i].layer = LayerMask.NameToLayer("AlterImage");
            }
        }
    }
}
