/*
 * A popup that lets the player choose between a single summon and a ten-summon, and reports the
 * choice through a byte callback: 1 for one, 2 for ten, 0 for close. Showing it registers
 * CloseEvent with GameManager.AddUI. Every button then goes through HidePopup and
 * GameManager.BackUI, and CloseEvent is the only code here that deactivates the object.
 */
using UnityEngine;
using System;

public class SummonSelectWindow : MonoBehaviour
{
    private Action<byte> CallBack;

    UISprite goodsSpr;
    UILabel goodsLab;

    /// <summary>
    /// Guards Init so the child lookups happen once, on the first ShowPopup.
    /// </summary>
    bool isInit = false;

    private void Init()
    {
        if (isInit)
            return;
        isInit = true;

        Transform tr = this.transform;

        goodsSpr = tr.Find("Button/TenButton/Goods").GetComponent<UISprite>();
        goodsLab = tr.Find("Button/TenButton/Goods/Label").GetComponent<UILabel>();
    }

    /// <summary>
    /// 1회 / 10회 선택 팝업 출력
    /// </summary>
    /// <param name="callback">선택 완료 시 호출)</param>
    public void ShowPopup(Action<byte> callback = null)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        Init();

        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);

        this.CallBack = callback;

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 1회 / 10회 선택 팝업 출력
    /// </summary>
    /// <param name="type">재화 종류</param>
    /// <param name="cost">가격 정보</param>
    /// <param name="callback">선택 완료 시 호출)</param>
    public void ShowPopup(RewardDataType type, int cost, Action<byte> callback)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        Init();

        NonCreateSingleton<GameManager>.Instance.AddUI(this.CloseEvent);

        this.CallBack = callback;

        this.gameObject.SetActive(true);

        // Segel shows the gold icon and Ruby the gem icon. Any other type keeps whatever sprite
        // was set before.
        if (type == RewardDataType.Segel)
        {
            goodsSpr.spriteName = "ui_icon_money_gold";
        }
        else if (type == RewardDataType.Ruby)
        {
            goodsSpr.spriteName = "ui_icon_money_gem";
        }

        // Formatted with group separators for the current culture, so 1500 becomes 1,500 under
        // en-US.
        goodsLab.text = cost.ToString("n0");
    }

    public void HidePopup()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    private void CloseEvent()
    {
        this.gameObject.SetActive(false);
    }

    public void OneSummonButton()
    {
        // The callback runs before the popup is hidden. It is skipped when ShowPopup received
        // null.
        if (CallBack != null) CallBack((byte)1);
        HidePopup();
    }

    public void TenSummonButton()
    {
        if (CallBack != null) CallBack((byte)2);
        HidePopup();
    }

    public void CloseButton()
    {
        if (CallBack != null) CallBack((byte)0);
        HidePopup();
    }
}
