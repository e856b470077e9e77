/*
 * Shows one pooled floating damage number. ShowFont turns on the label or marker for the hit,
 * plays the same animation in every case and starts a one-second timer. WaitFont, or RemoveFont to
 * end the timer early, turns every label and marker off and returns the object through Recycle.
 * That way, the next ShowFont starts from a blank state.
 */
using System.Collections;
using UI.Helper;
using UnityEngine;

/// <summary>
/// 데미지 폰트 만들기
/// </summary>
public class DamageFont : MonoBehaviour {
    private bool init = false;

    private Animation cachedAnim;
    private GameObject     cachedObj;
    private Transform      cachedTran;

    private GameObject     blueObj;
    private GameObject     redObj;
    private GameObject     greenObj;
    private GameObject     criticalObj;
    private GameObject     missObj;


    private UILabel        blueLab;
    private UILabel        redLab;
    private UILabel        greenLab;

    private IEnumerator waitFontIenum;

    /// <summary>
    /// Caches the animation, the three number labels and the two markers under Label; ShowFont
    /// needs all of them.
    /// </summary>
    private void Awake() {
        init      = true;

        cachedObj   = gameObject;
        cachedTran  = transform;
        cachedAnim  = GetComponent<Animation>();

        blueObj      = cachedTran.Find("Label/Blue").gameObject;
        redObj       = cachedTran.Find("Label/Red").gameObject;
        greenObj     = cachedTran.Find("Label/Green").gameObject;

        criticalObj  = cachedTran.Find("Label/Critical").gameObject;
        missObj      = cachedTran.Find("Label/Miss").gameObject;

        blueLab      = cachedTran.Find("Label/Blue").GetComponent<UILabel>();
        redLab       = cachedTran.Find("Label/Red").GetComponent<UILabel>();
        greenLab     = cachedTran.Find("Label/Green").GetComponent<UILabel>();
    }

    public void ShowFont(float damage, DamageFontType type, DamageType damageType)
    {
        // The reset disables all three labels, so they are enabled again here; only the activated
        // object becomes visible.
        blueLab.enabled = true;
        redLab.enabled  = true;
        greenLab.enabled = true;


        // Normal and critical hits use blue for Damage and red for Attack, and a critical hit also
        // shows the critical marker. A miss shows only the miss marker, and any other damage type
        // shows a green number with a plus sign.
        switch (damageType)
        {
            case DamageType.Nomal:
                {
                    switch (type)
                    {
                        case DamageFontType.Damage:
                            blueObj.SetActive(true);
                            // The "0" format rounds to a whole number, so 123.6 becomes "124".
                            blueLab.text = damage.ToString("0");
                            cachedAnim.Play("DamageFont_Recovery");
                            break;
                        case DamageFontType.Attack:
                            redObj.SetActive(true);
                            redLab.text = damage.ToString("0");
                            cachedAnim.Play("DamageFont_Recovery");
                            break;
                    }
                }
                break;
            case DamageType.Critical:
                {
                    criticalObj.SetActive(true);
                    switch (type)
                    {
                        case DamageFontType.Damage:
                            blueObj.SetActive(true);
                            blueLab.text = damage.ToString("0");
                            cachedAnim.Play("DamageFont_Recovery");
                            break;
                        case DamageFontType.Attack:
                            redObj.SetActive(true);
                            redLab.text = damage.ToString("0");
                            cachedAnim.Play("DamageFont_Recovery");
                            break;
                    }
                }
                break;
            case DamageType.Miss:
                {
                    missObj.SetActive(true);    
                    cachedAnim.Play("DamageFont_Recovery");
                }
                break;
            default:
                {
                    greenObj.SetActive(true);
                    // A value of 45.2, for example, is shown as "+45".
                    greenLab.text = "+" + damage.ToString("0");
                    cachedAnim.Play("DamageFont_Recovery");
                }
                break;
        }
        // The enumerator is kept so that RemoveFont can stop this exact coroutine.
        waitFontIenum = WaitFont();
        StartCoroutine(waitFontIenum);
    }

    /// <summary>
    /// Waits one second, then turns off every label and marker and recycles the object.
    /// </summary>
    IEnumerator WaitFont() {
        yield return new WaitForSeconds(1.0f);
        blueLab.enabled = false;
        redLab.enabled  = false;
        greenLab.enabled = false;

        blueObj.SetActive(false);
        redObj.SetActive(false);
        greenObj.SetActive(false);
        criticalObj.SetActive(false);
        missObj.SetActive(false);


        cachedObj.Recycle();
    }

    /// <summary>
    /// Stops the pending timer and resets at once, so the font is recycled without waiting out the
    /// second.
    /// </summary>
    public void RemoveFont()
    {
        if (waitFontIenum != null)
        {
            StopCoroutine(waitFontIenum);
        }

        blueLab.enabled = false;
        redLab.enabled = false;
        greenLab.enabled = false;

        blueObj.SetActive(false);
        redObj.SetActive(false);
        greenObj.SetActive(false);
        criticalObj.SetActive(false);
        missObj.SetActive(false);


        cachedObj.Recycle();
    }
}
