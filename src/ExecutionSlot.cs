/*
 * Shows one adventure's row: its zone name, its time against the zone's full completion time, and
 * its diamond cost. It switches between action buttons and an end marker depending on the
 * adventure's time span. Complete and Cancel send requests to the server. On success, after the
 * player closes the follow-up window, they reset the adventure to state Can and destroy the
 * dispatch UI. Invaildate must run before the buttons are used, because it sets data and, through
 * Init, caches the child widgets they rely on.
 */
using UnityEngine;
using System;
using UI.Helper;
using Script.Data.Enum;
using Sfs2X.Entities.Data;

public class ExecutionSlot : MonoBehaviour
{
    private AdventureData data;

    /// <summary>
    /// Two reward icon slots, filled in Init from the children "Reward/RewardIcon 0" and
    /// "Reward/RewardIcon 1".
    /// </summary>
    private RewardIconHelper[] rewardIcon = new RewardIconHelper[2];
    private UILabel timeLab = null;
    private GameObject actionObj = null;
    private GameObject endObj = null;

    private GoodPointSlot goodPoint = null;
    private UILabel zoneLab = null;

    private int adventureType = 0;
    private int directGooPoint = 0;

    private bool isInit = false;

    /// <summary>
    /// Looks up child widgets by fixed hierarchy paths only on the first call. Later calls return
    /// at once because isInit is set.
    /// </summary>
    private void Init()
    {
        if (this.isInit)
            return;
        this.isInit = true;

        Transform t = this.transform;
        this.timeLab = t.Find("Time/Label").GetComponent<UILabel>();
        for (int i = 0; i < 2; ++i)
            this.rewardIcon[i] = t.Find(string.Format("Reward/RewardIcon {0}", i)).GetComponent<RewardIconHelper>();

        this.actionObj = t.Find("Action").gameObject;
        this.endObj = t.Find("End").gameObject;
        this.goodPoint = t.Find("Action/Button0/GoodPoint").GetComponent<GoodPointSlot>();
        this.zoneLab = t.Find("Zone/Label").GetComponent<UILabel>();
    }

    public void Invaildate(AdventureData _data)
    {
        Init();
        this.data = _data;

        // zoneIndex is passed to GetStageName minus one, so zone 3 shows the stage name at index
        // 2.
        this.zoneLab.text = Extensions.GetStageName(this.data.zoneIndex - 1);
        // Shows the adventure's own time string, then in parentheses the zone's full completion
        // time, which the basis table gives in seconds.
        this.timeLab.text = string.Format("{0}({1})", this.data.GetTime(), System.TimeSpan.FromSeconds(Script.Data.Enum.BasisType.ADVENTURE_COMPLETE_TIME.GetInt(this.data.zoneIndex)).GetTimeSpanToString());

        this.goodPoint.Invalidate(Script.Data.Enum.GoodsPointType.Dia.ToInt(), this.data.GetGoodPoint(), false);
        // A positive time span from the data shows the action buttons. Zero or negative shows the
        // end object instead.
        if (this.data.GetTimeSpan().Ticks > 0)
        {
            this.actionObj.SetActive(true);
            this.endObj.SetActive(false);
        }
        else
        {
            this.actionObj.SetActive(false);
            this.endObj.SetActive(true);
        }

        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    static System.Action<bool> bct;

    public void CompleteButton()
    {
        // Key "1" carries the adventure type as a byte and key "2" is sent as 0, whereas the
        // training window's direct completion sends 1.
        SFSObject sfs = SFSObject.NewInstance();
        sfs.PutByte("1", this.data.type.ToByte());
        sfs.PutByte("2", 0);
        Protocol.ComplteAdventure.Send(sfs,
            (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    // The game result is built from key "2" when the reply has it; otherwise null
                    // is passed before Renew is called.
                    if (sfsObject.ContainsKey("2"))
                        NonCreateSingleton<GameManager>.Instance.SetGameResultData(new GameUpdateData(sfsObject.GetSFSObject("2")));
                    else
                        GameManager.Instance.SetGameResultData(null);

                    NonCreateSingleton<GameManager>.Instance.gameResultData.Renew();
                    RewardSimpleData[] rs = NonCreateSingleton<GameManager>.Instance.gameResultData.rewards;
                    // The adventure state is reset and the dispatch UI destroyed only after the
                    // reward window's close callback runs.
                    BaseUIManager<PopupUIManager>.Instance.adventureRewardWindow.ShowWindow(rs, () =>
                        {
                            //- 진행중인 탐색의 버튼 상태가 원래 상태로 돌부터 버튼들이 다시 활성화 된다.
                            this.data.state = AdventureState.Can;
                            BaseUIManager<DispatchUIManager>.Instance.DestoryUI();
                        });
                }
            });
    }

    public void DirectCompleteButton()
    {
        // Compares the player's diamonds with directGooPoint. A shortfall shows message popup
        // 83050; otherwise yes/no popup 84916 opens.
        if (GameDataManager.Instance.GetGoodsPoint(Script.Data.Enum.GoodsPointType.Dia) < this.directGooPoint)
        {
            //- 다이아 부족 팝업
            BasisPopupUIManager.Instance.ShowMessagePopup(83050);
        }
        else
        {
            //- 즉시 완료하시겠습니까?
            BasisPopupUIManager.Instance.selectWindow.ShowPopup(84916, (isYes) => { }, 0);
        }
    }

    public void CancleButton()
    {
        // Nothing is sent unless the player answers yes. A failed reply shows nothing from here.
        // On success, the confirmation popup's callback resets the adventure and destroys the
        // dispatch UI.
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(84914,
            (isYes) =>
            {
                if (isYes)
                {
                    SFSObject sfs = new SFSObject();
                    sfs.PutByte("1", this.data.type.ToByte());
                    Protocol.CancleAdventure.Send(sfs,
                        (isSuccess, sfsobj, code, result) =>
                        {
                            if (isSuccess)
                            {
                                PopupData popupData = LocalizationData.Instance.GetPopupWord(84939);
                                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title,
                                   popupData.info,
                                   UIWidget.Pivot.Center,
                                 () =>
                                 {
                                     this.data.state = AdventureState.Can;
                                     BaseUIManager<DispatchUIManager>.Instance.DestoryUI();
                                 });
                            }
                        });
                }
            },
            0);
    }
}
