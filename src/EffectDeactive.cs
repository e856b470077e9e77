/*
 * Init shows the object and hides it once `time` seconds have passed, checked in Update. Show only
 * activates it and schedules no hide.
 */
using UnityEngine;

public class EffectDeactive : MonoBehaviour {

    public float time;
    private GameObject cachedObj;
    private bool show = false;
    private float timer = 0f;

    private void Awake()
    {
        cachedObj = gameObject;
    }

    private void Update()
    {
        if (show)
        {
            if (Time.time > timer)
            {
                show = false;
                cachedObj.SetActive(false);
            }
        }
    }

    public void Init()
    {
        show = true;
        // The deadline is absolute game time, so calling Init again while shown pushes it later.
        timer = Time.time + time;
        cachedObj.SetActive(true);
    }

    public void Show()
    {
        cachedObj.SetActive(true);
    }
}
