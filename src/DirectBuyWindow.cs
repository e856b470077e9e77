/*
 * Confirmation popup for a direct purchase. ShowWindow rebinds the widgets, registers CloseEvent
 * with GameManager's UI stack, shows the cost through GoodPointSlot and stores the callback. Buy
 * reports true only after the payment check passes, Close reports false, and both then close
 * through GameManager.BackUI.
 */
using System;
using UnityEngine;
using UI;

public class DirectBuyWindow : MonoBehaviour
{

    Action<bool> CallBack;
    private RewardSimpleData payment;
    private GoodPointSlot goods;
    private UILabel titleLab;
    private UILabel messageLab;
    private LocalizeHelper localHelper = null;

    public void Init()
    {
        var t = transform;
        goods = t.Find("GoodsPoint").GetComponent<GoodPointSlot>();
        titleLab = t.Find("Title").GetComponent<UILabel>();
        messageLab = t.Find("Message").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
    }

    public void ShowWindow(RewardSimpleData paymentData, string title, string msg, Action<bool> callback)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        // Init runs on every show, so the child widgets are found again each time.
        Init();

        GameManager.Instance.AddUI(CloseEvent);

        CallBack = callback;

        gameObject.SetActive(true);
        payment = paymentData;

        goods.Invalidate(paymentData.RewardId, paymentData.count, false);
        titleLab.text = title;
        messageLab.text = msg;

        localHelper.Localize();
    }

    public void HidePopup()
    {
        GameManager.Instance.BackUI();
    }

    void CloseEvent()
    {
        gameObject.SetActive(false);
    }

    public void BuyButton()
    {
        // If the check fails, the popup stays open and the callback is not invoked.
        if (payment.HaveGoodsPointAndShopPopup() == false)
            return;

        CallBack(true);
        HidePopup();
    }

    public void CloseButton()
    {
        CallBack(false);
        HidePopup();
    }
}
