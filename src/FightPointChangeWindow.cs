/*
 * Animates a fight point label that counts from an old value to a new one over 0.5 seconds, with a
 * colored suffix showing the change, then holds for 0.7 seconds and hides. ShowWindow computes the
 * size and direction of the change once, and the C_Show coroutine reads them each frame.
 */
using System.Collections;
using UnityEngine;

public class FightPointChangeWindow : MonoBehaviour
{
    UILabel pointLab;

    int before;
    int after;

    int delta;
    bool isPoisitive;

    readonly float CHANGE_DURATION = 0.5f;
    readonly float HOLD_DURATION = 0.7f;

    public void Init()
    {
        Transform tf = transform;
        pointLab = tf.Find("Label").GetComponent<UILabel>();
    }

    public void ShowWindow(int before, int after)
    {
        this.before = before;
        this.after = after;

        // delta is made non-negative so the format strings can add their own sign. For example,
        // 120 to 100 gives delta 20 with isPoisitive false, shown as (-20▼).
        delta = after - before;
        isPoisitive = after >= before;
        if (!isPoisitive)
        {
            delta *= -1;
        }

        gameObject.SetActive(true);

        StartCoroutine(C_Show());
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    IEnumerator C_Show()
    {
        float timer = 0;
        float invDuration = 1 / CHANGE_DURATION;

        // timer goes from 0 toward 1 at 1 / CHANGE_DURATION per second. The loop exits before the
        // lerp reaches 1, so the exact final value is written after the loop.
        while (timer < 1)
        {
            int cur = (int)(Mathf.Lerp(before, after, timer));

            // 증가하지 않음
            if (delta == 0)
            {
                pointLab.text = string.Format("{0} [FFD400](0)[-]", cur, delta);
            }
            // 증가
            else if (isPoisitive)
            {
                pointLab.text = string.Format("{0} [AAFF00](+{1}▲)[-]", cur, delta);
            }
            // 감소
            else
            {
                pointLab.text = string.Format("{0} [FF4000](-{1}▼)[-]", cur, delta);
            }

            yield return null;

            timer += (Time.deltaTime * invDuration);
        }

        if (delta == 0)
        {
            pointLab.text = string.Format("{0} [FFD400](0)[-]", after, delta);
        }
        // 증가
        else if (isPoisitive)
        {
            pointLab.text = string.Format("{0} [AAFF00](+{1}▲)[-]", after, delta);
        }
        // 감소
        else
        {
            pointLab.text = string.Format("{0} [FF4000](-{1}▼)[-]", after, delta);
        }

        yield return new WaitForSeconds(HOLD_DURATION);

        HideWindow();
    }
}
