/*
 * Caches the MainTex child's UITexture when the object awakes.
 */
using UnityEngine;

public class SpecialEventHelper :MonoBehaviour 
{
    private UITexture mainTex;

    private bool awake;

    void Awake()
    {
        awake = true;
        var t = transform;
        mainTex = t.Find("MainTex").GetComponent<UITexture>();
    }
}
