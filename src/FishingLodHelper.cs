/*
 * Drives a fishing rod's legacy Animation through start, idle and end clips with coroutines.
 */
using UnityEngine;
using System.Collections;
using Script.Data;

public class FishingLodHelper : MonoBehaviour
{
    public Animation anim;
    public void PlayAnimation_Start()
    {
        StartCoroutine(C_FishingStart());
    }
    /// <summary>
    /// Plays the start clip at once, waits its full length, then blends to the idle clip over 0.2
    /// seconds.
    /// </summary>
    IEnumerator C_FishingStart()
    {
        float clearTime = anim.GetClip(Globals.Animation.FISHING_START_ANIM_NAME).length;
        anim.CrossFade(Globals.Animation.FISHING_START_ANIM_NAME, 0);
        yield return new WaitForSeconds(clearTime);
        anim.CrossFade(Globals.Animation.FISHING_IDLE_ANIM_NAME, 0.2f);
    }
    public void PlayAnimation_End()
    {
        // Cancels a pending start-to-idle blend so it cannot override the end clip.
        StopAllCoroutines();
        StartCoroutine(C_FishingEnd());
    }

    IEnumerator C_FishingEnd()
    {
        float clearTime = anim.GetClip(Globals.Animation.FISHING_END_ANIM_NAME).length;
        anim.CrossFade(Globals.Animation.FISHING_END_ANIM_NAME, 0);
        yield return new WaitForSeconds(clearTime);
        // After the end clip finishes, the start sequence runs again.
        StartCoroutine(C_FishingStart());
    }
}
