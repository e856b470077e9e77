/*
 * Other managers call this singleton with named events; every method body here is empty, so those
 * calls do nothing.
 */
using UnityEngine;

public class AdbrixManager : NonCreateSingleton<AdbrixManager>
{
    private void Awake()
    {
    }


    void Start()
    {

    }

    void OnApplicationPause(bool pauseStatus)
    {

    }

    public void FirstTimeExperience(string name)
    {

    }

    public void Retention(string name)
    {

    }

    public void Buy(string name)
    {

    }
}
