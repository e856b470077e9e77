/*
 * Shows a short-lived combo status in open-world play. Each Invalidate call shows exactly one of
 * the Hit, Miss or Complete panels and restarts a one-second timer that hides all three. Update
 * eases the hit gauge toward its target ratio on every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI.InGame;

public class BattleComboStateSlot : MonoBehaviour
{
    GameObject hitObj;
    GameObject missObj;
    GameObject completeObj;

    UISprite gaugeSpr;
    UILabel countLab;
    UILabel completeLab;

    Animation missAnim;
    Animation completeAnim;

    float curRatio;
    float destRatio;

    IEnumerator ienum;

    public void Init()
    {
        Transform t = transform;

        hitObj = t.Find("Hit").gameObject;
        missObj = t.Find("Miss").gameObject;
        completeObj = t.Find("Complete").gameObject;

        gaugeSpr = t.Find("Hit/Gauge/Bar").GetComponent<UISprite>();
        countLab = t.Find("Hit/Count").GetComponent<UILabel>();
        completeLab = t.Find("Complete/Label").GetComponent<UILabel>();

        missAnim = missObj.GetComponent<Animation>();
        completeAnim = completeObj.GetComponent<Animation>();

        // The slot stays active only in OpenWorld and is hidden from Init onward in every other
        // mode.
        gameObject.SetActive(Extensions.InGameType == E_InGameType.OpenWorld);
    }

    void Update()
    {
        // Exponential smoothing: at 60 fps the factor is deltaTime*5, about 0.083, so each frame
        // closes roughly 8% of the gap between curRatio and destRatio.
        curRatio = Mathf.Lerp(curRatio, destRatio, Time.deltaTime * 5f);
        gaugeSpr.fillAmount = curRatio;
    }

    public void Invalidate_Hit(int count, float ratio)
    {
        // Stopping the previous timer keeps an earlier call from hiding the panel that this call
        // has just shown.
        if (ienum != null)
            StopCoroutine(ienum);

        hitObj.SetActive(true);
        missObj.SetActive(false);
        completeObj.SetActive(false);

        countLab.text = count.ToString();

        // A drop in ratio, for example from 0.8 to 0.2, snaps the gauge at once. A rise is left
        // for Update to animate.
        if (ratio < destRatio)
        {
            curRatio = ratio;
            gaugeSpr.fillAmount = ratio;
        }

        destRatio = ratio;
        
        ienum = C_Remove();
        StartCoroutine(ienum);
    }

    public void Invalidate_Miss()
    {
        if (ienum != null)
            StopCoroutine(ienum);

        hitObj.SetActive(false);
        missObj.SetActive(true);
        completeObj.SetActive(false);

        missAnim.Play();
        ienum = C_Remove();
        StartCoroutine(ienum);
    }

    public void Invalidate_Complete(string name)
    {
        if (ienum != null)
            StopCoroutine(ienum);

        hitObj.SetActive(false);
        missObj.SetActive(false);
        completeObj.SetActive(true);

        completeLab.text = name;

        completeAnim.Play();
        ienum = C_Remove();
        StartCoroutine(ienum);
    }

    IEnumerator C_Remove()
    {
        yield return new WaitForSeconds(1f);

        hitObj.SetActive(false);
        missObj.SetActive(false);
        completeObj.SetActive(false);
    }
}
