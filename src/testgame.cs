/*
 * Holds Player and Boss references and a coroutine that plays named effects through EffectManager
 * at timed intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class testgame : MonoBehaviour
{
    public GameObject Player;
    public GameObject Boss;

    /// <summary>
    /// Waits one frame and then ends.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
    }
    public void Update()
    {
    }

    public void ButtonClick()
    {
    }

    // 스폰과 풀링
    IEnumerator PlayEffect()
    {
        // Sequence: "Hit", 0.2 seconds, "EffectPool", 2 seconds, "Hit", 2 seconds, "Hit" at (1, 1,
        // 0), then 4 more seconds.
        NonCreateSingleton<EffectManager>.Instance.PlayEffect
            ("Hit", 2, true).PlayEffect();
        yield return new WaitForSeconds(0.2f);

        NonCreateSingleton<EffectManager>.Instance.PlayEffect("EffectPool", 2, true).PlayEffect();
        yield return new WaitForSeconds(2f);

        NonCreateSingleton<EffectManager>.Instance.PlayEffect
            ("Hit", 2, true).PlayEffect();

        yield return new WaitForSeconds(2f);

        NonCreateSingleton<EffectManager>.Instance.PlayEffect
            ("Hit", 2, true).PlayEffect(new Vector3(1, 1, 0));

        yield return new WaitForSeconds(2f);

        yield return new WaitForSeconds(2f);
    }
}
