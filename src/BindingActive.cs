/*
 * Mirrors this object's enabled state onto two lists: enabling it turns on every object in
 * activate and turns off every object in deactivate, and disabling it reverses both.
 */
using UnityEngine;
using System.Collections.Generic;

public class BindingActive : MonoBehaviour
{
    public List<GameObject> activate;
    public List<GameObject> deactivate;

    void OnEnable()
    {
        for (int i = 0; i < activate.Count; i++)
        {
            activate[i].SetActive(true);
        }

        for (int i = 0; i < deactivate.Count; i++)
        {
            deactivate[i].SetActive(false);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < activate.Count; i++)
        {
            activate[i].SetActive(false);
        }

        for (int i = 0; i < deactivate.Count; i++)
        {
            deactivate[i].SetActive(true);
        }
    }
}
