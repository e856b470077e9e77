/*
 * Shows and hides one tooltip box. Init caches the sprite, the child label and the tween
 * components, so it must run before the other calls. ShowSlot places and sizes the box, fills it
 * with a localized string and plays the scale tween with the convex curve. HideSlot replays the
 * same tween with the easeOutSine curve in a coroutine that turns the box off after half a second.
 */
using UnityEngine;
using System.Collections;

public class MiniTooltipSlot : MonoBehaviour
{
    private UISprite backSpr;
    private UILabel msgLab;

    private TweenScale tweenScale;
    private TweenAlpha tweenAlpha;
    private Coroutine hideRoutine;

    public void Init()
    {
        Transform cachedTran = transform;

        backSpr = GetComponent<UISprite>();
        msgLab = cachedTran.Find("Label").GetComponent<UILabel>();
        
        tweenScale = GetComponent<TweenScale>();
        tweenAlpha = GetComponent<TweenAlpha>();
    }

    public void ShowSlot(int x, int y, int width, int height, int msgIdx)
    {
        // A pending hide is cancelled first; otherwise an earlier HideSlot's delay would switch
        // off a box that was just shown again.
        if (hideRoutine != null)
        {
            StopCoroutine(hideRoutine);
            hideRoutine = null;
        }
        // 팝업 연출 세팅
        tweenScale.animationCurve = CurveManager.Instance.convex;
        tweenScale.ResetToBeginning();

        backSpr.gameObject.SetActive(true);
        backSpr.transform.localPosition = new Vector3(x, y, 0f);
        backSpr.transform.localScale = Vector3.one;
        backSpr.alpha = 1f;
        backSpr.width = width;
        backSpr.height = height;
        msgLab.text = LocalizationData.Instance.GetString(msgIdx);

        tweenScale.PlayForward();
    }

    public void HideSlot()
    {
        hideRoutine = StartCoroutine(C_HideSlot());
    }

    private IEnumerator C_HideSlot()
    {
        // 팝업 사라짐 연출 세팅
        tweenScale.animationCurve = CurveManager.Instance.easeOutSine;
        tweenScale.ResetToBeginning();

        tweenScale.PlayForward();

        // The delay is a fixed 0.5 s and is not read from the tween's duration.
        yield return new WaitForSeconds(0.5f);

        backSpr.gameObject.SetActive(false);
    }
}
