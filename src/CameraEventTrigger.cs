/*
 * Starts the camera events in EventID, passing this object's name, the first time a collider
 * tagged Player enters; later entries are ignored because start is never reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraEventTrigger : MonoBehaviour
{
    public List<int> EventID = new List<int>();

    bool start;

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;
        else
        {
            if (!start)
            {
                start = true;
                NonCreateSingleton<CameraEventManager>.Instance.GameEvent(EventID, name);
            }

        } 
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.4f);
        Gizmos.DrawSphere(transform.position, 1);
    }
}
