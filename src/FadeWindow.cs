/*
 * Fades the screen by animating the alpha of this object's UIPanel, with the child sprite "Back"
 * tinted black or white as the cover. Awake caches both components. Each public method starts a
 * coroutine that steps panel.alpha once per frame using Time.deltaTime. Fade first calls
 * StopAllCoroutines, so it cancels any fade still running here. StartFade, StartFlash, FinishFlash
 * and FadeInOut run alongside whatever is already playing. Reset changes only the sprite's alpha,
 * not the panel's.
 */
#region Using
using System;
using UnityEngine;
using System.Collections;
using Script.Data;
#endregion

public class FadeWindow : MonoBehaviour
{
    #region Variables
    UIPanel panel = null;
    UISprite maskSpr = null;
    #endregion

    #region Awake Func

    private void Awake()
    {
        panel = transform.GetComponent<UIPanel>();
        // Needs a child named "Back" with a UISprite; its colour decides whether the fade is a
        // flash or a blackout.
        maskSpr = transform.Find("Back").GetComponent<UISprite>();
    }
    #endregion

    #region Function

    public void FadeInOut(float time)
    {
        StartCoroutine(ieFadeInOut(time));
    }

    public void Reset()
    {
        maskSpr.alpha = 0;
    }

    public void StartFlash(float duration)
    {
		StartCoroutine(C_StartFade(duration, true, true));
    }

	public void FinishFlash(float duration)
	{
		StartCoroutine(C_StartFade(duration, false, true));
	}

    /// <summary>
    /// Shows a full black cover at once, with no coroutine.
    /// </summary>
    public void OnFadeDirectly()
    {
        maskSpr.color = Color.black;
        panel.alpha = 1;
    }

    public void StartFade(float duration, bool isFadeIn)
    {
        StartCoroutine(C_StartFade(duration, isFadeIn));
    }

    private IEnumerator C_StartFade(float duration, bool isFadeIn, bool isFlash = false)
    {
        this.maskSpr.color = isFlash ? Color.white : Color.black;//화이트 or 블랙

        var timer = 0f;
        // With duration 2 at 60 fps, timer grows by about 0.0083 per frame and reaches 1 after
        // roughly 120 frames.
        var invDuration = 1f / duration;

        while (timer < 1f)
        {
            // Yielding before the step means the first alpha change happens on the next frame.
            yield return null;
            timer += Time.deltaTime * invDuration;

            this.panel.alpha = isFadeIn ? timer : 1f - timer;
        }

        // Snaps to the exact end value, since timer usually overshoots 1 on the last frame.
        this.panel.alpha = isFadeIn ? 1f : 0f;
    }

    IEnumerator ieFadeInOut(float time)
    {
        float mTime = 0;

        // Works relative to the current alpha: with time 1, alpha rises by about 1 over the first
        // 0.5 s and falls by about the same over the rest, with no final snap.
        while (mTime <= time)
        {
            mTime += Time.deltaTime;

            if (mTime <= time / 2)
            {
                panel.alpha += Time.deltaTime / (time / 2.0f);
            }
            else
            {
                panel.alpha -= Time.deltaTime / (time / 2.0f);
            }

            yield return null;
        }
    }

    public void Fade(bool isFadeIn, float PlayTime, float EndDelay = 0, Action Complete = null)
    {
        StopAllCoroutines();
        StartCoroutine(waitFadeIn(isFadeIn, PlayTime, EndDelay, Complete));
    }

    IEnumerator waitFadeIn(bool isFadeIn, float PlayTime, float EndDelay, Action Complete)
    {
        float t = 0;
        // With PlayTime 0 the loop is skipped, so alpha is unchanged before the delay and the
        // callback.
        while (t < PlayTime)
        {
            t += Time.deltaTime;
            if (isFadeIn)
            {
                panel.alpha += Time.deltaTime / PlayTime;
            }
            else
            {
                panel.alpha -= Time.deltaTime / PlayTime;
            }
            yield return null;
        }
        yield return new WaitForSeconds(EndDelay);
        if (Complete != null)
        {
            Complete();
        }
    }
    #endregion
}
