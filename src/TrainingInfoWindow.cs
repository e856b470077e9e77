/*
 * Shows the hero in training with its extra passive, the remaining and full training time, and the
 * diamond cost to finish at once. The parameterless ShowWindow asks the server with
 * GetPassiveSkill, then loads hero details before filling the widgets. The overload draws from a
 * given hero and remaining milliseconds, or shows a completed layout. DirectButton finishes
 * training for diamonds and hands the offered skill to the passive window. CancelButton cancels
 * training and clears the hero's adventure type. Both ShowWindow versions register CloseEvent so
 * BackUI hides the window.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class TrainingInfoWindow : MonoBehaviour
{
    private Hero mHero;
    private UnitIcon heroIcon;
    private SkillInfoSlot skillInfoSlot;
    private UILabel timeLab;
    private GoodPointSlot goodPoint;
    private GameObject buttonsObj;
    private GameObject confirmButtonObj;

    /// <summary>
    /// Diamond cost to finish now, recomputed wherever a remaining time is shown. DirectButton
    /// compares the player's diamonds against it.
    /// </summary>
    private int directGoodPoint = 0;
    private LocalizeHelper localHelper = null;

    private bool isInit = false;
    private void Init()
    {
        if (this.isInit)
            return;
        this.isInit = true;

        Transform t = this.transform;
        this.heroIcon = t.Find("Hero").GetComponent<UnitIcon>();
        this.skillInfoSlot = t.Find("Skill").GetComponent<SkillInfoSlot>();
        this.timeLab = t.Find("Time").GetComponent<UILabel>();
        this.goodPoint = t.Find("Button/DirectButton/GoodPoint").GetComponent<GoodPointSlot>();
        this.buttonsObj = t.Find("Button").gameObject;
        this.confirmButtonObj = t.Find("ConfirmButton").gameObject;

        this.localHelper = this.GetComponent<LocalizeHelper>();
        this.localHelper.Localize();
    }

    public void ShowWindow()
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        this.Init();
        NonCreateSingleton<GameManager>.Instance.AddUI(this.CloseEvent);

        SFSObject sfs = SFSObject.NewInstance();
        // The same type byte 3 is sent by DirectButton and CancelButton for this window's
        // requests.
        sfs.PutByte("1", 3);
        Protocol.GetPassiveSkill.Send(sfs,
            (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    // The hero id comes from the first element of array "3" in the reply. Its
                    // details are loaded before anything is drawn.
                    int heroId = sfsObject.GetSFSArray("3").GetSFSObject(0).GetInt("1");
                    HeroDataHelper.Instance.GetHeroDetailInfo(heroId,
                        () =>
                        {
                            // The cost is the remaining minutes times TrainingConst, truncated to
                            // int. For example, 90000 ms is 1.5 minutes, and with a constant of 10
                            // that gives 15 diamonds.
                            this.directGoodPoint = (int)(System.TimeSpan.FromMilliseconds(sfsObject.GetLong("1")).TotalMinutes * Script.Data.Enum.CalcParamType.TrainingConst.GetInt());
                            this.goodPoint.Invalidate(Script.Data.Enum.GoodsPointType.Dia.ToInt(), this.directGoodPoint, false);
                            // Remaining and full times are shown as total hours and minutes.
                            this.timeLab.text = string.Format("{0}({1})", FormatDuration(System.TimeSpan.FromMilliseconds(sfsObject.GetLong("1"))), FormatDuration(System.TimeSpan.FromSeconds(Script.Data.Enum.BasisType.ADVENTURE_COMPLETE_TIME.GetInt())));

                            this.mHero = HeroDataHelper.Instance.GetHero(heroId);
                            this.heroIcon.SetHeroIcon(mHero);
                            this.skillInfoSlot.Invalidate(this.mHero.addPassiveSkill);

                            // This path always shows the action buttons and hides Confirm.
                            this.buttonsObj.SetActive(true);
                            this.confirmButtonObj.SetActive(false);

                            this.gameObject.SetActive(true);
                        });
                }
                else
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
            });
    }

    public void ShowWindow(Hero h, long time, bool complete = false)
    {
        this.Init();
        NonCreateSingleton<GameManager>.Instance.AddUI(this.CloseEvent);

        this.mHero = h;
        this.heroIcon.SetHeroIcon(this.mHero);
        this.skillInfoSlot.Invalidate(this.mHero.addPassiveSkill);
        // complete chooses between the action buttons and the Confirm button. When complete is
        // true the cost is not recalculated.
        this.buttonsObj.SetActive(!complete);
        this.confirmButtonObj.SetActive(complete);

        if (complete == true)
        {
            // A finished training shows 00:00 as the remaining time.
            this.timeLab.text = string.Format("00:00({0})", FormatDuration(System.TimeSpan.FromSeconds(Script.Data.Enum.BasisType.ADVENTURE_COMPLETE_TIME.GetInt())));
        }
        else
        {
            this.directGoodPoint = (int)(System.TimeSpan.FromMilliseconds(time).TotalMinutes * Script.Data.Enum.CalcParamType.TrainingConst.GetInt());
            this.goodPoint.Invalidate(Script.Data.Enum.GoodsPointType.Dia.ToInt(), this.directGoodPoint, false);
            this.timeLab.text = string.Format("{0}({1})", FormatDuration(System.TimeSpan.FromMilliseconds(time)), FormatDuration(System.TimeSpan.FromSeconds(Script.Data.Enum.BasisType.ADVENTURE_COMPLETE_TIME.GetInt())));
        }

        this.gameObject.SetActive(true);
    }

    public void CloseButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    private void CloseEvent()
    {
        this.gameObject.SetActive(false);
    }

    private static string FormatDuration(System.TimeSpan span)
    {
        // Hours are totals, not wrapped at 24, while minutes are the component and seconds are
        // dropped. For example, 1 day 2 h 5 min 40 s gives "26:05".
        return string.Format("{0:00}:{1:00}", (int)span.TotalHours, span.Minutes);
    }

    public void DirectButton()
    {
        // Uses the cost set by the last ShowWindow; a shortfall shows message popup 83050.
        if (GameDataManager.Instance.GetGoodsPoint(Script.Data.Enum.GoodsPointType.Dia) < this.directGoodPoint)
        {
            //- 다이아 부족 팝업
            BasisPopupUIManager.Instance.ShowMessagePopup(83050);
        }
        else
        {
            BasisPopupUIManager.Instance.selectWindow.ShowPopup(84917,
                (isYes) =>
                {
                    if (isYes)
                    {
                        SFSObject sfs = SFSObject.NewInstance();
                        sfs.PutByte("1", 3);
                        // Key "2" is sent as 1 here, while ExecutionSlot's completion sends 0.
                        sfs.PutByte("2", 1);
                        Protocol.ComplteAdventure.Send(sfs,
                            (isSuccess, sfsObject, code, result) =>
                            {
                                if (isSuccess)
                                {
                                    if (sfsObject.ContainsKey("2"))
                                        NonCreateSingleton<GameManager>.Instance.SetGameResultData(new GameUpdateData(sfsObject.GetSFSObject("2")));
                                    else
                                        NonCreateSingleton<GameManager>.Instance.SetGameResultData(null);

                                    NonCreateSingleton<GameManager>.Instance.gameResultData.Renew();
                                    // Hero details are reloaded so the refreshed hero is passed
                                    // on. This window then closes through BackUI, and the passive
                                    // window opens with the skill index from key "4" of the reply.
                                    HeroDataHelper.Instance.GetHeroDetailInfo((int)this.mHero.NetID,
                                       () =>
                                       {
                                           this.mHero = HeroDataHelper.Instance.GetHero((int)this.mHero.NetID);
                                           NonCreateSingleton<GameManager>.Instance.BackUI();
                                           BaseUIManager<PopupUIManager>.Instance.passiveWindow.ShowWindow(this.mHero, sfsObject.GetInt("4"));
                                       });
                                }
                            });
                    }
                }, 0);
        }
    }

    public void CancelButton()
    {
        // Only a yes answer sends the cancel. After server success and the confirmation popup, the
        // hero's adventure type is cleared and the window closes.
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(84914,
            (isYes) =>
            {
                if (isYes)
                {
                    SFSObject sfs = SFSObject.NewInstance();
                    sfs.PutByte("1", 3);
                    Protocol.CancleAdventure.Send(sfs,
                        (isSuccess, sfsObject, code, result) =>
                        {
                            if (isSuccess)
                            {
                                PopupData popupData = LocalizationData.Instance.GetPopupWord(84940);
                                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title,
                                    popupData.info,
                                    UIWidget.Pivot.Center,
                                    () =>
                                    {
                                        this.mHero.adventureType = AdventureType.None;
                                        NonCreateSingleton<GameManager>.Instance.BackUI();
                                    });
                            }
                        });
                }
            }, 0);
    }
}
