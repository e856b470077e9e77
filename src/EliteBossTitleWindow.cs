/*
 * Fades an elite boss name banner in over one second and, on request, fades it out over 0.3
 * seconds while scaling it up to 1.5 times its size, then hides it. ShowEliteBossTitle starts from
 * Reset's zero alpha and unit scale; HideEliteBossTitle animates from the banner's current state
 * and calls Reset at the end.
 */
using UnityEngine;
using System.Collections;

public class EliteBossTitleWindow : MonoBehaviour
{
    readonly float ELITE_BOSS_TITLE_START_DURATION = 1;
    readonly float ELITE_BOSS_TITLE_END_DURATION = 0.3f;
    readonly Vector3 ELITE_BOSS_TITLE_END_SCALE = new Vector3(1.5f, 1.5f, 1.0f);

    public UISprite backSpr;
    public UILabel nameLab;

    public void Init()
    {
        backSpr = transform.Find("Back").GetComponent<UISprite>();
        nameLab = transform.Find("Back/Label").GetComponent<UILabel>();
        backSpr.alpha = 0;
        backSpr.transform.localScale = Vector3.one;
    }

    public void Reset(bool start, string name)
    {
        backSpr.alpha = 0;
        backSpr.transform.localScale = Vector3.one;

        nameLab.text = name;
        backSpr.gameObject.SetActive(start ? true : false);
    }

    public void ShowEliteBossTitle(string name)
    {
        Reset(true, name);
        StartCoroutine(C_ShowEliteBossTitle());
    }

    IEnumerator C_ShowEliteBossTitle()
    {
        float timer = 0.0f;
        float invDuration = 1f / ELITE_BOSS_TITLE_START_DURATION;

        while (timer < 1f)
        {
            // The yield comes before the first update, so on the frame the coroutine starts, alpha
            // stays at 0.
            yield return null;
            timer += Time.deltaTime * invDuration;
            backSpr.alpha = Mathf.Lerp(0, 1, timer);
        }
    }

    public void HideEliteBossTitle()
    {
        StartCoroutine(C_HideEliteBossTitle());
    }

    IEnumerator C_HideEliteBossTitle()
    {
        float timer = 0.0f;
        // The timer is normalized progress: invDuration is about 3.33 here, so at 60 fps each
        // frame adds roughly 0.056 and the loop ends after about 18 frames. Lerp clamps t, so the
        // last step never overshoots.
        float invDuration = 1f / ELITE_BOSS_TITLE_END_DURATION;

        while (timer < 1f)
        {
            yield return null;
            timer += Time.deltaTime * invDuration;
            backSpr.alpha = Mathf.Lerp(1, 0, timer);
            backSpr.transform.localScale = Vector3.Lerp(Vector3.one, ELITE_BOSS_TITLE_END_SCALE, timer);
        }

        Reset(false, string.Empty);
    }
}
