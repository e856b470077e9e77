/*
 * Scene-wide registry of the stage's event boxes. On Awake it collects the StageEventHelper on
 * each child named "EventBox 0", "EventBox 1" and so on, numbers them in that order, and then
 * hands out their transforms by index as movement points.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageEventManager : MonoBehaviour
{
    public static StageEventManager Instance = null;
    
    private List<StageEventHelper> stageEventList = new List<StageEventHelper>();

    void Awake()
    {
        Instance = this;

        Transform trans = transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            // Children must be named with consecutive numbers from 0; if a name is missing, Find
            // returns null and the GetComponent call throws.
            StageEventHelper seh = trans.Find("EventBox " + i).GetComponent<StageEventHelper>();
            seh.index = i;

            // When there are several boxes, the collider of the last one is turned off, so it
            // never triggers.
            if (trans.childCount > 1 && i + 1 == trans.childCount)
                trans.Find("EventBox " + i).GetComponent<BoxCollider>().enabled = false;

            stageEventList.Add(seh);
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public Transform GetStageEvent(int stageIndex)
    {
        // Indices past the end resolve to the last box, so index 7 with 5 boxes returns box 4.
        if (stageIndex < stageEventList.Count)
            return stageEventList[stageIndex].cachedTran;
        else
            return stageEventList[stageEventList.Count - 1].cachedTran;
    }

    public void SetActive(bool b)
    {
        gameObject.SetActive(b);
    }
}
