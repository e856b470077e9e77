/*
 * Shows the remaining occupation cooldown and the diamond cost to reset it. The choice goes back
 * through the callback: false when closed, true after a paid reset.
 */
using Script.Data.Enum;
using System;
using UnityEngine;

public class OccupationCoolTimePopup : MonoBehaviour
{
  private Action<bool> callback;

  private UILabel timeLab;

  private GoodPointSlot goodsPointSlot;

  private LocalizeHelper localHelper;

  private bool isInit;

  private void Init()
  {
    if (isInit)
      return;

    isInit = true;

    var tr = this.transform;
    timeLab = tr.Find("CoolTime/Time").GetComponent<UILabel>();
    goodsPointSlot = tr.Find("Button/ResetButon/GoodPoint").GetComponent<GoodPointSlot>();
    localHelper = GetComponent<LocalizeHelper>();
  }

  public void ShowPopup(Action<bool> callback)
  {
    SoundManager.Instance.PlayEffect("Sound_Popup");

    Init();

    GameManager.Instance.AddUI(CloseEvent);
    this.gameObject.SetActive(true);

    this.callback = callback;

    localHelper.Localize ();

    goodsPointSlot.Invalidate((int)GoodsPointType.Dia, BasisType.OCCUPATION_COOLTIME_RESET_DIA.GetInt(-1), false, string.Empty);

    // Minutes left are the last occupation time plus the cooldown seconds minus the current time,
    // truncated. With 3600 seconds and 20.5 minutes elapsed, this shows 39. lastOccupationDate
    // must hold a value, or .Value throws.
    int t_cooltime = (int)(HeroOccupationDataHelper.Instance.lastOccupationDate.Value.AddSeconds(BasisType.OCCUPATION_COOLTIME.GetInt(-1)) - GameKeyManager.Instance.CurTime).TotalMinutes;

    timeLab.text = string.Format("{0} {1}{2}", LocalizationData.Instance.GetWord(90297), t_cooltime, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.MIN));
  }

  private void CloseEvent()
  {
    this.gameObject.SetActive(false);
  }

  public void CloseButtonClick()
  {
    GameManager.Instance.BackUI();
    // callback is the one stored by ShowPopup, which must run first.
    callback(false);
  }

  public void ResetCoolTimeButtonClick()
  {
    // Without enough diamonds the popup stays open and no callback fires.
    if (!GameDataManager.Instance.HaveGoodsPointAndShowPopup(GoodsPointType.Dia, BasisType.OCCUPATION_COOLTIME_RESET_DIA.GetInt(-1)))
      return;

    GameManager.Instance.BackUI();
    callback(true);
  }
}
