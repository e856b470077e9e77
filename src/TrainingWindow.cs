/*
 * Lets the player pick a hero and spend scrolls plus Segel to roll a trained passive skill for it.
 * Init caches children and binds the list callbacks, and it must run before ShowWindow because
 * ShowWindow uses localHelper. ShowWindow loads the hero list and any pending result. RenewWindow
 * sorts the list and, when a hero is selected, refetches its details before Invalidate redraws.
 * The two start buttons send GetPassiveSkill with tier 1 or 2. OnReceiveTraining then plays an
 * effect and either applies the new skill through ChangeSkill or opens a result popup. Whichever
 * hero is selected carries onIngredient = true until it is replaced, released or hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Script.Data.Enum;
using CodeStage.AntiCheat.ObscuredTypes;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using UI.Helper;

/// <summary>
/// 영웅 훈련 창
/// </summary>
public class TrainingWindow : MonoBehaviour
{
    /// <summary>
    /// 지역화
    /// </summary>
    private LocalizeHelper localHelper;

    /// <summary>
    /// 선택된 영웅 아이콘
    /// </summary>
    private UnitIconSlot heroIcon;

    /// <summary>
    /// 부여 스킬 아이콘
    /// </summary>
    private UITexture skillIconTex;

    /// <summary>
    /// 부여 스킬 이름
    /// </summary>
    private UILabel skillNameLab;

    /// <summary>
    /// 부여 스킬 명
    /// </summary>
    private UILabel skillDescLab;

    /// <summary>
    /// 일반 훈련 확률 텍스트
    /// </summary>
    private UILabel normalProbabilityLab;

    /// <summary>
    /// 고급 훈련 확룔 텍스트
    /// </summary>
    private UILabel advancedProbabilityLab;

    /// <summary>
    /// 일반 주문서 개수
    /// </summary>
    private UILabel normalItemCountLab;

    /// <summary>
    /// 고급 주문서 개수
    /// </summary>
    private UILabel advancedItemCountLab;

    /// <summary>
    /// 일반 비용
    /// </summary>
    private UILabel normalCostLab;

    /// <summary>
    /// 고급 비용
    /// </summary>
    private UILabel advancedCostLab;

    /// <summary>
    /// 일반 주문서 아이콘 헬퍼
    /// </summary>
    private RewardIconHelper normalIconHelper;

    /// <summary>
    /// 고급 주문서 아이콘 헬퍼
    /// </summary>
    private RewardIconHelper advancedIconHelper;

    /// <summary>
    /// 신규 파견 효과 스프라이트
    /// </summary>
    private UISprite dispatchNewSpr;

    /// <summary>
    /// 강감 정렬 활성화 오브젝트
    /// </summary>
    private GameObject strengthSortOnObj;

    /// <summary>
    /// 등급 정렬 활성화 오브젝트
    /// </summary>
    private GameObject gradeSortOnObj;

    /// <summary>
    /// 일반 훈련 시작 버튼 마스크
    /// </summary>
    private GameObject normalStartBtnMaskObj;

    /// <summary>
    /// 고급 훈련 시작 버튼 마스크
    /// </summary>
    private GameObject advancedStartBtnMaskObj;

    /// <summary>
    /// 효과 오브젝트
    /// </summary>
    private GameObject effectObj;

    /// <summary>
    /// 영웅 목록 ListView
    /// </summary>
    public CUIListView heroListView;

    /// <summary>
    /// 영웅 목록
    /// </summary>
    private List<Hero> heroList;

    /// <summary>
    /// 선택된 영웅
    /// </summary>
    private Hero selectedHero;

    /// <summary>
    /// 강화 정렬 상태
    /// </summary>
    private bool ascLevel;

    /// <summary>
    /// 등급 정렬 상태
    /// </summary>
    private bool ascGrade;

    /// <summary>
    /// 강화, 등급 정렬 기준 (강화 : true / 등급 : false)
    /// </summary>
    private bool byLevel;

    /// <summary>
    /// 조작 가능한지 여부
    /// </summary>
    private bool canClick = true;

    /// <summary>
    /// 받은 UI에 대한 초기화 처리
    /// </summary>
    public void Init()
    {
        // Init has no guard of its own, so each call repeats every lookup and rebinds the list
        // view callbacks.
        localHelper = GetComponent<LocalizeHelper>();

        Transform trans = transform;

        // Each component is found by its path under this transform. The paths must match the
        // hierarchy, or the following GetComponent call fails on a null Find result.
        heroIcon = trans.Find("Main/Hero").GetComponent<UnitIconSlot>();

        skillIconTex = trans.Find("Main/Skill/Icon").GetComponent<UITexture>();
        skillNameLab = trans.Find("Main/Skill/Name").GetComponent<UILabel>();
        skillDescLab = trans.Find("Main/Skill/Desc").GetComponent<UILabel>();

        normalProbabilityLab = trans.Find("Cost/Normal/Icon/Ratio").GetComponent<UILabel>();
        normalItemCountLab = trans.Find("Cost/Normal/Count/Label").GetComponent<UILabel>();
        normalCostLab = trans.Find("Cost/Normal/Cost/Label").GetComponent<UILabel>();

        advancedProbabilityLab = trans.Find("Cost/Advanced/Icon/Ratio").GetComponent<UILabel>();
        advancedItemCountLab = trans.Find("Cost/Advanced/Count/Label").GetComponent<UILabel>();
        advancedCostLab = trans.Find("Cost/Advanced/Cost/Label").GetComponent<UILabel>();

        strengthSortOnObj = trans.Find("HeroList/StrengthSortBtn/Button/On").gameObject;
        gradeSortOnObj = trans.Find("HeroList/GradeSortBtn/Button/On").gameObject;

        normalStartBtnMaskObj = trans.Find("Cost/Normal/StartBtn/Mask").gameObject;
        advancedStartBtnMaskObj = trans.Find("Cost/Advanced/StartBtn/Mask").gameObject;

        normalIconHelper = trans.Find("Cost/Normal/Icon/Icon").GetComponent<RewardIconHelper>();
        advancedIconHelper = trans.Find("Cost/Advanced/Icon/Icon").GetComponent<RewardIconHelper>();

        effectObj = trans.Find("Main/Skill/Effect").gameObject;

        dispatchNewSpr = trans.Find("HeroList/GoDispatchBtn/Button/New").GetComponent<UISprite>();

        // The icons use reward ids 49090 and 49091 with quantity 1. Invalidate uses the same ids
        // for the inventory counts, and the start buttons use them for their goods checks.
        normalIconHelper.Invalidate(RewardSimpleData.GetRewardData(49090, 1), 0);
        advancedIconHelper.Invalidate(RewardSimpleData.GetRewardData(49091, 1), 0);

        // The list view pulls rows through these callbacks. OnGetHeroListCount returns 0 while
        // heroList is still null, which covers the time before SetInitialData.
        heroListView.OnUpdateItem = OnUpdateHeroList;
        heroListView.OnGetItemCount = OnGetHeroListCount;
    }

    /// <summary>
    /// 창 열기
    /// </summary>
    public void ShowWindow()
    {
        // Registers CloseEvent, so stepping back through GameManager later hides the window and
        // calls TrainingUIManager.DestoryUI.
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);

        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);

        localHelper.Localize();

        gameObject.SetActive(true);

        // Must come before RenewWindow, because RenewWindow sorts heroList, which stays null until
        // SetInitialData fills it.
        SetInitialData();

        RenewWindow();
    }

    /// <summary>
    /// 창 닫기
    /// </summary>
    public void HideWindow()
    {
        gameObject.SetActive(false);

        // Only the ingredient flag is cleared. selectedHero keeps its reference until NullHero or
        // SelectHero replaces it.
        if (selectedHero != null)
        {
            selectedHero.onIngredient = false;
        }
    }

    /// <summary>
    /// 창 갱신
    /// </summary>
    public void RenewWindow()
    {
        // Sorts in place. byLevel picks which key and which ascending flag apply, and
        // OnUpdateHeroList reads rows by index in this new order.
        heroList.Sort(new HeroSortList(byLevel, ascLevel, ascGrade, HeroSortType.Training));

        if (selectedHero != null)
        {
            // With a hero selected, the redraw waits for the detail fetch so that the skill
            // description uses current hero data.
            HeroDataHelper.Instance.GetHeroDetailInfo((int)selectedHero.NetID, Invalidate);
        }
        else
        {
            Invalidate();
        }
    }

    /// <summary>
    /// 자료 초기화
    /// </summary>
    private void SetInitialData()
    {
        // The list is fetched fresh on every open, so rows reflect the heroes at that moment.
        heroList = HeroDataHelper.Instance.GetHeroListForTraining();

        // When a result is pending, the trained hero is restored as the selection. Invalidate then
        // shows the result popup and clears the flag.
        if (GameDataManager.Instance.haveBeforeTraining)
        {
            selectedHero = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.beforeTrainingHeroId);
            selectedHero.onIngredient = true;
        }
        else
        {
            // Drops any selection left over from an earlier opening, since HideWindow does not
            // null selectedHero.
            NullHero();
        }

        // Every opening starts with grade sort, ascending.
        byLevel = false;
        ascGrade = true;
        ascLevel = false;
    }

    /// <summary>
    /// 선택 영웅 없음 상태로 만들기
    /// </summary>
    private void NullHero()
    {
        // Does nothing when no hero is selected, so it is safe to call on every open.
        if (selectedHero != null)
        {
            selectedHero.onIngredient = false;
            selectedHero = null;
        }
    }

    /// <summary>
    /// View에 표시될 존
    /// </summary>
    private void Invalidate()
    {
        // The parameterless overload always resets the list scroll position. ReleaseHero calls the
        // other overload with false to keep the position.
        Invalidate(true);
    }

    /// <summary>
    /// View에 표시될 존
    /// </summary>
    private void Invalidate(bool resetPos)
    {
        // The key is written before the tutorial starts, so the training tutorial runs only on the
        // first redraw on this device.
        if (PlayerPrefs.HasKey("TUTORIAL_TRAINING") == false)
        {
            PlayerPrefs.SetInt("TUTORIAL_TRAINING", 1);
            TutorialUIManager.Instance.tutorialWindow.StartUITutorial(UITutorialPart.Training);
        }

        heroListView.Init(resetPos);

        if (selectedHero == null)
        {
            heroIcon.gameObject.SetActive(false);

            skillIconTex.enabled = false;
            skillNameLab.text = string.Empty;
            skillDescLab.text = string.Empty;
        }
        else
        {
            heroIcon.gameObject.SetActive(true);
            heroIcon.InvalidateHero(selectedHero);

            // A value of 0 means the hero has no trained skill yet, so the skill panel is blanked
            // just as it is when no hero is selected.
            if (selectedHero.addPassiveSkill == 0)
            {
                skillIconTex.enabled = false;
                skillNameLab.text = string.Empty;
                skillDescLab.text = string.Empty;
            }
            else
            {
                // The skill is looked up at level 1. Its description is filled in from both the
                // hero and the skill info by GetInfo.
                SkillInfo skillInfo = SkillDataManager.Instance.GetSkill(selectedHero.addPassiveSkill, 1);
                SkillWord skillWord = LocalizationData.Instance.GetSkillWord(skillInfo.skillDescIndex);

                skillIconTex.enabled = true;
                skillIconTex.ItemIcon(skillInfo.Icon);

                skillNameLab.text = skillWord.Title;
                skillDescLab.text = skillWord.GetInfo(selectedHero, skillInfo);
            }
        }

        // Each "On" indicator shows its own ascending flag, whether or not that sort is the active
        // one.
        strengthSortOnObj.SetActive(ascLevel);
        gradeSortOnObj.SetActive(ascGrade);

        // In the BasisType lookups, index 1 is the normal tier and index 2 is the advanced tier,
        // matching the tier byte the start buttons send.
        var cost = BasisType.TRAINING_REQ_SEGEL.GetInt(1);
        var itemCount = ItemDataHelper.Instance.GetItem(49090);
        var requiredItemCount = BasisType.TRAINING_REQ_SCROLL.GetInt(1);

        normalCostLab.text = cost.ToString("n0");
        normalItemCountLab.text = string.Format("{0}/{1}", itemCount, requiredItemCount);
        // Integer division drops the remainder, so for example a table value of 255 is inserted
        // into word 0 as 25.
        normalProbabilityLab.text = string.Format(localHelper.GetWord(0),
            BasisType.TRAINING_PROBABILITY.GetInt(1) / 10);

        // The mask covers both start buttons while no hero is selected. The start handlers read
        // selectedHero.NetID and rely on a hero being selected.
        normalStartBtnMaskObj.SetActive(selectedHero == null);

        cost = BasisType.TRAINING_REQ_SEGEL.GetInt(2);
        itemCount = ItemDataHelper.Instance.GetItem(49091);
        requiredItemCount = BasisType.TRAINING_REQ_SCROLL.GetInt(2);

        advancedCostLab.text = cost.ToString("n0");
        advancedItemCountLab.text = string.Format("{0}/{1}", itemCount, requiredItemCount);
        advancedProbabilityLab.text = string.Format(localHelper.GetWord(0),
            BasisType.TRAINING_PROBABILITY.GetInt(2) / 10);

        advancedStartBtnMaskObj.SetActive(selectedHero == null);

        // The dispatch shortcut's "new" marker follows GameDataManager.OnNewDispatch on every
        // redraw.
        dispatchNewSpr.enabled = GameDataManager.Instance.OnNewDispatch();

        if (GameDataManager.Instance.haveBeforeTraining == true)
        {
            // The flag is cleared before the popup opens, so later redraws do not show the pending
            // result again.
            GameDataManager.Instance.haveBeforeTraining = false;

            // The hero's current addPassiveSkill is passed as the first skill, and the skill from
            // beforeTrainingSkillId as the second.
            SkillInfo beforeSkillInfo = SkillDataManager.Instance.GetSkill(selectedHero.addPassiveSkill, 1);
            SkillInfo afterSkillInfo = SkillDataManager.Instance.GetSkill(GameDataManager.Instance.beforeTrainingSkillId, 1);
            TrainingUIManager.Instance.resultPopup.ShowWindow(selectedHero, beforeSkillInfo, afterSkillInfo);
        }
    }

    /// <summary>
    /// 영웅 목록 요소 갱신
    /// </summary>
    /// <param name="index"></param>
    /// <param name="go"></param>
    private void OnUpdateHeroList(int index, GameObject go)
    {
        UnitIconSlot icon = go.GetComponent<UnitIconSlot>();
        // Reads from the sorted heroList, so the row order follows the most recent RenewWindow.
        icon.InvalidateHero(heroList[index]);
    }

    /// <summary>
    /// 영웅 목록 수량
    /// </summary>
    /// <returns></returns>
    private int OnGetHeroListCount()
    {
        if (heroList == null)
        {
            return 0;
        }

        return heroList.Count;
    }

    /// <summary>
    /// UI 끄기 이벤트
    /// </summary>
    private void CloseEvent()
    {
        // HideWindow clears the hero flag before TrainingUIManager tears down the rest.
        HideWindow();

        // 남은 오브젝트 제거
        TrainingUIManager.Instance.DestoryUI();
    }

    /// <summary>
    /// 훈련에 사용할 영웅 선택
    /// </summary>
    /// <param name="selectedHeroNetId">영웅 인덱스</param>
    public void SelectHero(int selectedHeroNetId)
    {
        // Clearing the previous hero's flag first means this window flags at most one hero at a
        // time.
        if (selectedHero != null)
        {
            selectedHero.onIngredient = false;
        }

        // Looks the hero up by net id. RenewWindow then refetches its details before redrawing.
        selectedHero = HeroDataHelper.Instance.GetHero(selectedHeroNetId);
        selectedHero.onIngredient = true;

        RenewWindow();
    }

    /// <summary>
    /// 훈련에 사용할 영웅 선택 해제
    /// </summary>
    public void ReleaseHero()
    {
        // Releasing a hero only redraws. It skips the detail fetch and keeps the list scroll
        // position.
        if (selectedHero != null)
        {
            NullHero();
            Invalidate(false);
        }
    }

    /// <summary>
    /// 결과 연출
    /// </summary>
    /// <param name="callback">연출 종료 후 콜백</param>
    private IEnumerator C_PlayEffect(System.Action callback)
    {
        // The effect object stays visible for two seconds before the callback runs. StartCoroutine
        // needs this GameObject to be active.
        SoundManager.Instance.PlayEffect("Effect_SkillSuccess");

        effectObj.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        effectObj.SetActive(false);

        callback();
    }

    /// <summary>
    /// 닫기 버튼 클릭
    /// </summary>
    public void CloseButtonClick()
    {
        if (canClick == false)
        {
            return;
        }

        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    /// <summary>
    /// 도움말 버튼 클릭
    /// </summary>
    public void HelpButtonClick()
    {
        if (canClick == false)
        {
            return;
        }

        PopupUIManager.Instance.helpWindow.ShowPopup(73047);
    }

    /// <summary>
    /// 일반 훈련 시작 버튼 클릭
    /// </summary>
    public void NormalTrainingStartButtonClick()
    {
        if (canClick == false)
        {
            return;
        }

        // Scrolls are checked first, then Segel. Each check shows its own popup and stops the
        // request when the player has too few.
        var cost = BasisType.TRAINING_REQ_SEGEL.GetInt(1);
        var count = BasisType.TRAINING_REQ_SCROLL.GetInt(1);

        if (GameDataManager.Instance.HaveGoodsCountAndShowPopup(RewardSimpleData.GetRewardData(49090, count)) == false)
        {
            return;
        }

        if (GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.Segel, cost) == false)
        {
            return;
        }

        SFSObject sendObject = SFSObject.NewInstance();
        // The request carries the hero net id under "1" and the tier byte under "2", which is 1
        // here and 2 in the advanced handler.
        sendObject.PutInt("1", (int)selectedHero.NetID);
        sendObject.PutByte("2", (byte)1);

        Protocol.GetPassiveSkill.Send(sendObject, (isSuccess, sfsObject, code, result) => OnReceiveTraining(isSuccess, sfsObject, code, result));
    }

    /// <summary>
    /// 고급 훈련 시작 버튼 클릭
    /// </summary>
    public void AdvancedTrainingStartButtonClick()
    {
        if (canClick == false)
        {
            return;
        }

        var cost = BasisType.TRAINING_REQ_SEGEL.GetInt(2);
        // The advanced tier reads BasisType index 2 and checks item 49091 instead of 49090.
        var count = BasisType.TRAINING_REQ_SCROLL.GetInt(2);

        if (GameDataManager.Instance.HaveGoodsCountAndShowPopup(RewardSimpleData.GetRewardData(49091, count)) == false)
        {
            return;
        }

        if (GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.Segel, cost) == false)
        {
            return;
        }

        SFSObject sendObject = SFSObject.NewInstance();
        sendObject.PutInt("1", (int)selectedHero.NetID);
        sendObject.PutByte("2", (byte)2);

        Protocol.GetPassiveSkill.Send(sendObject, (isSuccess, sfsObject, code, result) => OnReceiveTraining(isSuccess, sfsObject, code, result));
    }

    /// <summary>
    /// 훈련 응답
    /// </summary>
    /// <param name="isSuccess"></param>
    /// <param name="sfsObject"></param>
    /// <param name="code"></param>
    /// <param name="result"></param>
    private void OnReceiveTraining(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
    {
        if (isSuccess)
        {
            // The update data under "1" is applied first, so counts and currency are current
            // before any redraw.
            GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"));
            gameUpdateData.Renew();

            // A rolled skill id arrives under "2". Without it, message 85380 is shown and the
            // window is redrawn.
            if (sfsObject.ContainsKey("2"))
            {
                SkillInfo afterSkill = SkillDataManager.Instance.GetSkill(sfsObject.GetInt("2"), 1);

                // Both guards stay on for the whole effect. canClick blocks this window's buttons,
                // and uiMoveLock is set on GameManager.
                canClick = false;
                NonCreateSingleton<GameManager>.Instance.uiMoveLock = true;

                StartCoroutine(C_PlayEffect(() =>
                {
                    // A hero with no trained skill gets the new one applied straight away through
                    // ChangeSkill. The popup branch leaves uiMoveLock set.
                    if (selectedHero.addPassiveSkill == 0)
                    {
                        NonCreateSingleton<GameManager>.Instance.uiMoveLock = false;

                        ChangeSkill(afterSkill.index);
                    }
                    else
                    {
                        SkillInfo beforeSkill = SkillDataManager.Instance.GetSkill(selectedHero.addPassiveSkill, 1);

                        TrainingUIManager.Instance.resultPopup.ShowWindow(selectedHero, beforeSkill, afterSkill);
                    }

                    // canClick is restored in both branches, and only after the two-second effect
                    // has ended.
                    canClick = true;
                }));
            }
            else
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85380);
                TrainingUIManager.Instance.trainingWindow.RenewWindow();
            }
        }
        else
        {
            LocalizationData.Instance.GetSeverErrorToString(code, result);
        }
    }

    /// <summary>
    /// 스킬 변경
    /// </summary>
    /// <param name="skillId"></param>
    public void ChangeSkill(int skillId)
    {
        SFSObject sendObject = SFSObject.NewInstance();
        sendObject.PutInt("1", (int)selectedHero.NetID);
        // The hero id is sent under "1" and the skill id under "2". The reply's "1" is what gets
        // written back to the hero.
        sendObject.PutInt("2", skillId);

        Protocol.SelectTraniningPassiveSkill.Send(sendObject, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                var selectedSkillId = sfsObject.GetInt("1");
                // The hero's skill is updated only after the server confirms it, so a failed
                // request leaves the old skill shown.
                selectedHero.addPassiveSkill = selectedSkillId;

                TrainingUIManager.Instance.trainingWindow.RenewWindow();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    /// <summary>
    /// 훈련 스킬 목록 버튼 클릭
    /// </summary>
    public void SkillListButtonClick()
    {
        if (canClick == false)
        {
            return;
        }

        TrainingUIManager.Instance.skillListPopup.ShowWindow();
    }

    /// <summary>
    /// 강화 정렬 버튼 클릭
    /// </summary>
    public void StrengthSortButtonClick()
    {
        if (canClick == false)
        {
            return;
        }

        // Flips the strength order and makes it the active key. ascGrade keeps its value for when
        // grade sort is chosen again.
        ascLevel = !ascLevel;
        byLevel = true;

        RenewWindow();
    }

    /// <summary>
    /// 등급 정렬 버튼 클릭
    /// </summary>
    public void GradeSortButtonClick()
    {
        if (canClick == false)
        {
            return;
        }

        // Flips the grade order and makes it the active key, leaving ascLevel unchanged.
        ascGrade = !ascGrade;
        byLevel = false;

        RenewWindow();
    }

    /// <summary>
    /// 파견 바로 가기 버튼 클릭
    /// </summary>
    public void GoDispatchButtonClick()
    {
        // Below stage 10 the player only sees message 85391 and stays in this window. This handler
        // does not check canClick.
        if (GameDataManager.Instance.userInfo.CurrentMaxStage < 10)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85391);
            return;
        }

        NonCreateSingleton<GameManager>.Instance.BackUI(true);
        DispatchUIManager.Instance.dispatchWindow.ShowWindow();
    }
}
