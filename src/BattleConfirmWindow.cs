/*
 * Shows a popup with a Dia cost and, on enter, runs the stored callback only if the goods check
 * for that cost passes. ShowPopup registers CloseEvent with GameManager.AddUI, and both buttons
 * close the popup through BackUI.
 */
using UnityEngine;
using UI.Helper;
using Script.Data.Enum;

public class BattleConfirmWindow : MonoBehaviour
{
    System.Action callback;

    GoodPointSlot goodsPointSlot;

    int cost;

    bool isInit;


    void Init()
    {
        // Init runs lazily from ShowPopup, and this flag limits the Find lookup to the first call.
        if (isInit)
        {
            return;
        }
        isInit = true;

        Transform tf = transform;
        goodsPointSlot = tf.Find("Button/EnterButon/GoodPoint").GetComponent<GoodPointSlot>();
    }

    public void ShowPopup(int cost, System.Action callback)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        Init();

        GameManager.Instance.AddUI(CloseEvent);
        gameObject.SetActive(true);

        this.callback = callback;
        this.cost = cost;

        goodsPointSlot.Invalidate(Constant.ToInt(GoodsPointType.Dia), cost);
    }

    void CloseEvent()
    {
        this.gameObject.SetActive(false);
    }

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI();
    }

    public void EnterButtonClick()
    {
        // The window is closed before the check, so it goes away whether or not the callback runs.
        GameManager.Instance.BackUI();

        if (!GameDataManager.Instance.HaveGoodsPointAndShowPopup(GoodsPointType.Dia, cost))
        {
            return;
        }

        callback();
    }
}
