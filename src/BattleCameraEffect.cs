/*
 * Plays a short camera overlay effect chosen by type. Init caches the FocusEffect animation, and
 * ShowEffect stores the type and starts a coroutine that reads it. Disabling the object stops any
 * effect that is still running.
 */
using UnityEngine;
using System.Collections;

public class BattleCameraEffect : MonoBehaviour
{
    public Animation focusEffectAnim;

    BattleCameraEffectType curEffectType;

    public void Init()
    {
        Transform t = transform;

        focusEffectAnim = t.Find("FocusEffect").GetComponent<Animation>();
    }

    public void ShowEffect(BattleCameraEffectType type)
    {
        curEffectType = type;
        // The coroutine copies curEffectType before its first yield, so a later ShowEffect call
        // does not change an effect that is already playing.
        StartCoroutine(C_ShowEffect());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator C_ShowEffect()
    {
        BattleCameraEffectType type = curEffectType;

        switch (type)
        {
            case BattleCameraEffectType.Focus:
                {
                    focusEffectAnim.gameObject.SetActive(true);
                    focusEffectAnim.Play();
                    yield return new WaitForSeconds(0.4f);
                    focusEffectAnim.gameObject.SetActive(false);
                }
                break;
            default:
                {
                }
                break;
        }
    }
}
