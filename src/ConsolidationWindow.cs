/*
 * Drives the equipment enhancement window. It lists owned items of the target's kind (relic or
 * ordinary) as feeding material, lets up to five be chosen, previews the resulting gauge, strength
 * and stats, and sends the upgrade to the server. ShowWindow sets the target and calls Invalidate,
 * which rebuilds the material list through invalidate_Scroll and the preview through
 * Invalidate_Upgrade. Adding or removing material reruns the preview with a gauge animated by
 * EffectGage. The onButton flag is cleared in UpgradeButtonClick and restored in the server
 * callback; while it is false the close, upgrade, sort, filter and ingredient handlers do nothing.
 * Init must run first, since the other methods use the references it finds by child path.
 */
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UI.Helper;
using UnityEngine;

/// <summary>
/// 강화창
/// </summary>
public class ConsolidationWindow : MonoBehaviour
{
    // ========================================================
    #region 변수
    public CUIListView ingredientListView;

    /// <summary>
    /// The item being enhanced; after a successful upgrade it is replaced by the instance
    /// EquipmentDataHelper returns for the updated item.
    /// </summary>
    public Equipment data;

    /// <summary>
    /// Sort directions flipped by the two sort buttons; they are passed to EquipmentSort together
    /// with gradePriority.
    /// </summary>
    private bool ascStrength = false;
    private bool ascGrade = false;
    private ConsolidationResultPopup resultPopup;

    /// <summary>
    /// Material candidates shown in the scroll view; invalidate_Scroll rebuilds it and the list
    /// view callbacks read it by index.
    /// </summary>
    private List<Equipment> ingredientDataList = new List<Equipment>();
    private ItemMaterialHelper equipHelper;
    private UISliderExtention gaugeSli;
    private UILabel gaugeLab;
    private UIGrid statGrid;
    /// <summary>
    /// One row for each stat option index from 0 to 2.
    /// </summary>
    private StatInfo[] statInfo = new StatInfo[3];
    private UILabel curStrengthLab;
    private UILabel nextStrengthLab;
    private UILabel costLab;
    private UILabel filterLab;
    private LocalizeHelper localHelper;
    private GameObject evoluteButtonObj;

    // VFX
    private GameObject upgradeEffectObj;
    private Transform pivotEffectTran;
    private GameObject upgradeBtnMask;
    private UILabel infoLabl;
    private GameObject effectMaskObj;
    private GameObject evoluteBtnMask;
    /// <summary>
    /// Handle of the running gauge animation, kept so that a new animation can stop the previous
    /// one.
    /// </summary>
    private IEnumerator coroutine = null;
    /// <summary>
    /// Horizontal range of the gauge pivot; GetPivotTran maps ratio 0 to -205 and ratio 1 to 205.
    /// </summary>
    private const float PIVOT_START_POS_X = -205f;
    private const float PIVOT_END_POS_X = 205f;
    #endregion

    // ========================================================

    #region 데이터
    /// <summary>
    /// 업글때 쓰이는 갯수만큼 dataList에 넣어준다
    /// </summary>
    public List<Equipment> curIngredientList = new List<Equipment>();
    private E_EquipmentParts curFilterType = E_EquipmentParts.All;
    private bool gradePriority = true;
    /// <summary>
    /// Exp value the gauge last showed. EffectGage starts from it and updates it every frame, so an
    /// interrupted animation is continued from where it stopped.
    /// </summary>
    private float currentExp = 0f;
    #endregion

    #region UI
    /// <summary>
    /// The five fixed material slots; index i shows curIngredientList[i].
    /// </summary>
    private EquipmentIconHelper[] ingredientIconHelper = new EquipmentIconHelper[5];
    private Transform[] ingredientEffectTran = new Transform[5];
    /// <summary>
    /// Index 0 is the strength sort button and index 1 the grade sort button.
    /// </summary>
    private ToggleButtonHelper[] toggleButton = new ToggleButtonHelper[2];
    #endregion


    // ========================================================
    #region 함수 - 위치조정
    /// <summary>
    /// flot을 입력해서 gage위치 조정인데
    /// effect때문에 lerp로 계산 하고 있습니다
    /// </summary>
    Vector3 GetPivotTran(float ratio)
    {
        // Only x is set; ratio 0.5 gives x 0, the center of the gauge.
        Vector3 result = Vector3.zero;
        result.x = Mathf.Lerp(PIVOT_START_POS_X, PIVOT_END_POS_X, ratio);
        return result;
    }

    #endregion

    #region 함수 - 초기화
    /// <summary>
    /// Run once before ShowWindow. Besides caching children, it points the list view's item and
    /// count callbacks at ingredientDataList.
    /// </summary>
    public void Init()
    {
        Transform tran = transform;
        equipHelper = tran.Find("Equip").GetComponent<ItemMaterialHelper>();

        for (int i = 0; i < 5; ++i)
        {
            ingredientIconHelper[i] = tran.Find("Ingredient/" + i + "/Icon").GetComponent<EquipmentIconHelper>();
            ingredientEffectTran[i] = tran.Find("Ingredient/" + i + "/Effect");
        }
        gaugeSli = tran.Find("Gauge/Bar").GetComponent<UISliderExtention>();
        gaugeLab = tran.Find("Gauge/Label").GetComponent<UILabel>();
        statGrid = tran.Find("Inner1/Inside2/Grid").GetComponent<UIGrid>();
        for (int i = 0; i < 3; ++i)
        {
            statInfo[i] = new StatInfo(tran.Find("Inner1/Inside2/Grid/" + i));
        }
        curStrengthLab = tran.Find("Inner1/Inside2/CurStrength").GetComponent<UILabel>();
        nextStrengthLab = tran.Find("Inner1/Inside2/NextStrength").GetComponent<UILabel>();
        costLab = tran.Find("Inner1/Inside3/Label").GetComponent<UILabel>();
        filterLab = tran.Find("FilterBtn/Button/Label").GetComponent<UILabel>();
        toggleButton[0] = tran.Find("StrengthSortBtn/Button").GetComponent<ToggleButtonHelper>();
        toggleButton[1] = tran.Find("GradeSortBtn/Button").GetComponent<ToggleButtonHelper>();

        evoluteButtonObj = tran.Find("UpgradeBtn/EvoluteButton").gameObject;
        evoluteBtnMask = tran.Find("UpgradeBtn/EvoluteButton/Mask").gameObject;
        upgradeEffectObj = tran.Find("Effect").gameObject;
        pivotEffectTran = tran.Find("Gauge/Pivot");
        upgradeBtnMask = tran.Find("UpgradeBtn/Button/Mask").gameObject;
        infoLabl = tran.Find("Label").GetComponent<UILabel>();

        effectMaskObj = tran.Find("EffectMask").gameObject;
        resultPopup = tran.Find("ResultPopup").GetComponent<ConsolidationResultPopup>();

        ingredientListView.OnUpdateItem = OnUpdateIngredient;
        ingredientListView.OnGetItemCount = OnGetIngredientCount;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    #endregion

    #region 함수 - 정보갱신
    public void ShowWindow(Equipment e)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");
        data = e;
        // Material chosen for a previous target is dropped before drawing the new one.
        curIngredientList.Clear();
        gameObject.SetActive(true);
        Invalidate();
    }

    void Invalidate()
    {
        // Truncated to a whole number; it becomes the starting point of the next gauge animation.
        currentExp = (int)data.curExp;
        invalidate_Scroll();
        Invalidate_Upgrade();
    }

    void invalidate_Scroll()
    {
        ingredientDataList.Clear();
        // Relic targets list only relics and other targets list only ordinary equipment. The
        // target itself is then removed so that it can't be chosen as its own material.
        ingredientDataList = data.isRelic ? EquipmentDataHelper.Instance.GetHaveEquipListFromPartOnlyRelic(curFilterType, true) : EquipmentDataHelper.Instance.GetHaveEquipListFromPartOnlyEquip(curFilterType, true);
        if(ingredientDataList.Contains(data))
        {
            ingredientDataList.Remove(data);
        }

        ingredientDataList.Sort(new EquipmentSort(ascStrength, ascGrade, gradePriority));
        filterLab.text = GetEquipName();

        toggleButton[0].Enable(ascStrength);
        toggleButton[1].Enable(ascGrade);

        // The info label is shown only when no candidates remain.
        infoLabl.enabled = ingredientDataList.Count == 0;

        // Init(true) makes the list view read the count and rows again through
        // OnGetIngredientCount and OnUpdateIngredient.
        ingredientListView.Init(true);
    }

    /// <summary>
    /// curIngredientList를 가지고 갱신해줍니다.
    /// </summary>
    void Invalidate_Upgrade(bool isEffect = false)
    {
        equipHelper.RenewSlot(data, false);

        for (int i = 0; i < 5; ++i)
        {
            if (i < curIngredientList.Count)
            {
                ingredientIconHelper[i].gameObject.SetActive(true);
                ingredientIconHelper[i].Invalidate(curIngredientList[i]);
            }
            else
            {
                ingredientIconHelper[i].gameObject.SetActive(false);
            }
        }
        
        // requireExp is the exp per strength step at the target's grade; exp is the target's
        // current exp plus each material's value at that material's own grade.
        int requireExp = BasisType.EQUIP_UPGRADE_GET_EXP.GetInt((int)data.curGrade);
        int exp = (int)data.curExp;
        for (int i = 0; i < curIngredientList.Count; ++i)
        {
            exp += BasisType.EQUIP_UPGRADE_GET_EXP.GetInt((int)curIngredientList[i].curGrade);
        }
        // For example, requireExp 100, curExp 50 and two materials worth 90 each give exp 230,
        // which means ratio 0.3 (gauge 30%) and next strength +2.
        float ratio = getNextExp(requireExp, exp);
        int nextStrength = getNextStrength(requireExp, exp);

        // Without the effect flag the preview is written at once; with it, EffectGage animates the
        // same values.
        if (isEffect == false)
        {
            gaugeSli.value = ratio;
            pivotEffectTran.localPosition = GetPivotTran(ratio);

            gaugeLab.text = string.Format("{0}%", (int)(ratio * 100f));
            curStrengthLab.text = string.Format("+{0}  ▶", data.curStrength);
            nextStrengthLab.text = string.Format("+{0}", nextStrength);

            for (int i = 0; i < 3; ++i)
            {
                statInfo[i].Invalidate(data, i, nextStrength);
            }
            // The cost is the target's per-material coin times the material count. When Segel is
            // short, the amount is drawn in red color tags and the upgrade button mask is shown;
            // otherwise it is drawn in yellow with the mask hidden.
            if (GameDataManager.Instance.GetGoodsPoint(RewardDataType.Segel) >= data.GetConsolidationCoin() * curIngredientList.Count)
            {
                costLab.text = string.Format("[FFD400]{0:n0}[-]", data.GetConsolidationCoin() * curIngredientList.Count);
                upgradeBtnMask.SetActive(false);
            }
            else
            {
                costLab.text = string.Format("[FF0000]{0:n0}[-]", data.GetConsolidationCoin() * curIngredientList.Count);
                upgradeBtnMask.SetActive(true);
            }
        }
        else
        {
            // Stopping the old animation first leaves a single coroutine writing currentExp and
            // the gauge.
            if(coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = EffectGage(currentExp, exp);
            StartCoroutine(coroutine);
        }
        
        // Repositioning with hideInactive closes the gaps left by stat rows that StatInfo hid for
        // empty options.
        statGrid.enabled = true;
        statGrid.hideInactive = true;
        statGrid.Reposition();

        // The evolution button appears only at maximum strength, and its mask is shown from legend
        // grade upward.
        evoluteButtonObj.SetActive(data.curStrength == E_EquipmentStrength.ES_MAX);
        evoluteBtnMask.SetActive(data.curGrade >= E_EquipmentGrade.EG_LEGEND);
    }

    /// <summary>
    /// The strength step is total exp divided by the exp per step, capped at 5. For example, 230 /
    /// 100 gives 2 and 700 / 100 gives 5. Here exp is the per-step amount and nextExp the total.
    /// </summary>
    int getNextStrength(int exp, int nextExp)
    {
        int result = nextExp / exp;
        if (result > 5) result = 5;
        return result;
    }
    /// <summary>
    /// Same result for the animated float value; the cast truncates, so 199.9 / 100 still gives 1.
    /// </summary>
    int getNextStrength(int exp, float nextExp)
    {
        int result = (int)(nextExp / exp);
        if (result > 5) result = 5;
        return result;
    }

    /// <summary>
    /// Fraction of the current step that is filled, or 1 once the total reaches five steps. With
    /// exp 100, a total of 230 gives 0.3 and a total of 500 gives 1.
    /// </summary>
    float getNextExp(int exp, int nextExp)
    {
        if (nextExp >= exp * 5)
        {
            return 1f;
        }

        return (nextExp % exp) / (float)exp;
    }
    float getNextExp(int exp, float nextExp)
    {
        if (nextExp >= exp * 5)
        {
            return 1f;
        }

        // The float remainder divided by an int stays a float, so animation frames between steps
        // give fractional ratios.
        return (nextExp % exp) / exp;
    }

    /// <summary>
    /// Label for the current filter, looked up by localization word id; any unlisted value gives an
    /// empty string.
    /// </summary>
    string GetEquipName()
    {
        switch(curFilterType)
        {
            case Script.Data.Enum.E_EquipmentParts.All:
                return LocalizationData.Instance.GetWord(84171);
            case Script.Data.Enum.E_EquipmentParts.Weapon:
                return LocalizationData.Instance.GetWord(84174);
            case Script.Data.Enum.E_EquipmentParts.Body:
                return LocalizationData.Instance.GetWord(84173);
            case Script.Data.Enum.E_EquipmentParts.Head:
                return LocalizationData.Instance.GetWord(84172);
            case Script.Data.Enum.E_EquipmentParts.Access:
                return LocalizationData.Instance.GetWord(84175);
            case Script.Data.Enum.E_EquipmentParts.Wing:
                return LocalizationData.Instance.GetWord(84176);
            case Script.Data.Enum.E_EquipmentParts.Relic:
                return LocalizationData.Instance.GetWord(84177);
            default:
                return string.Empty;
        }
    }
    #endregion

    #region 함수 - 일반 액션
    public void AddEquipment(Equipment e)
    {
        // A sixth material is ignored without notice; every accepted change reruns the preview
        // with animation.
        if(curIngredientList.Count >= 5)
        {
            return;
        }

        curIngredientList.Add(e);
        Invalidate_Upgrade(true);
    }
    public void RemoveEquipment(Equipment e)
    {
        // If the item is not in the list, nothing is removed, but the preview is still rerun.
        curIngredientList.Remove(e);
        Invalidate_Upgrade(true);
    }
    #endregion

    #region Method - 연출
    /// <summary>
    /// Over about one second it lerps the shown exp from sExp to eExp each frame and redraws the
    /// gauge, pivot, strength, stats and cost. Mathf.Lerp clamps t at 1, so the last frame lands on
    /// eExp. The pivot effect is visible only while this runs, and the values computed before the
    /// loop are overwritten on the first frame.
    /// </summary>
    IEnumerator EffectGage(float sExp, int eExp)
    {
        int requireExp = BasisType.EQUIP_UPGRADE_GET_EXP.GetInt((int)data.curGrade);
        float ratio = getNextExp(requireExp, eExp);
        int nextStrength = getNextStrength(requireExp, eExp);

        pivotEffectTran.gameObject.SetActive(true);
        float timer = 0f;
        while(timer <= 1f)
        {
            timer += Time.deltaTime;
            currentExp = Mathf.Lerp(sExp, eExp, timer / 1f);
            ratio = getNextExp(requireExp, currentExp);
            pivotEffectTran.localPosition = GetPivotTran(ratio);
            nextStrength = getNextStrength(requireExp, currentExp);

            gaugeSli.value = ratio;
            gaugeLab.text = string.Format("{0}%", (int)(ratio * 100f));
            curStrengthLab.text = string.Format("+{0}  ▶", data.curStrength);
            nextStrengthLab.text = string.Format("+{0}", nextStrength);

            for (int i = 0; i < 3; ++i)
            {
                statInfo[i].Invalidate(data, i, nextStrength);
            }
            if (GameDataManager.Instance.GetGoodsPoint(RewardDataType.Segel) >= data.GetConsolidationCoin() * curIngredientList.Count)
            {
                costLab.text = string.Format("[FFD400]{0:n0}[-]", data.GetConsolidationCoin() * curIngredientList.Count);
                upgradeBtnMask.SetActive(false);
            }
            else
            {
                costLab.text = string.Format("[FF0000]{0:n0}[-]", data.GetConsolidationCoin() * curIngredientList.Count);
                upgradeBtnMask.SetActive(true);
            }

            yield return null;
        }
        pivotEffectTran.gameObject.SetActive(false);
    }
    #endregion

    #region 함수 - 리스트
    /// <summary>
    /// List view callback: index is a position in ingredientDataList, and the true flag renders the
    /// row as a material entry.
    /// </summary>
    private void OnUpdateIngredient(int index, GameObject go)
    {
        ItemMaterialHelper helper = go.GetComponent<ItemMaterialHelper>();
        helper.RenewSlot(ingredientDataList[index], true);
    }
    int OnGetIngredientCount()
    {
        return ingredientDataList.Count;
    }

    #endregion



    #region 버튼
    /// <summary>
    /// Returns early while an upgrade waits. Otherwise it releases every item's material flag
    /// before destroying this UI, then redraws the hero selection window's hero info and equipment
    /// slot if that window exists.
    /// </summary>
    public void CloseButtonClick()
    {
        if (!onButton)
        {
            return;
        }

        EquipmentDataHelper.Instance.AllReleaseIngredient();
        BaseUIManager<ConsolidationUIManager>.Instance.DestoryUI();

        if (BaseUIManager<HeroSelectionUIManager>.IsInstance)
        {
            var window = BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow;
            window.SetHeroInfo(window.hero, false);

            window.equipInfoSlot.RenewSlot(E_EquipmentParts.None);
        }
    }

    /// <summary>
    /// False from the upgrade click until the server answers; each handler that checks it returns
    /// early while it is false.
    /// </summary>
    bool onButton = true;

    public void UpgradeButtonClick()
    {
        if (!onButton)
        {
            return;
        }

        // Needs at least one material and enough Segel for the coin cost times the material count;
        // HaveGoodsPointAndShopPopup decides the Segel check.
        if (curIngredientList.Count < 1)
        {
            return;
        }
        if (GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.Segel, data.GetConsolidationCoin() * curIngredientList.Count) == false)
        {
            return;
        }

        onButton = false;
        StartCoroutine(C_Upgrade());
    }

    /// <summary>
    /// Plays the feeding effects, then sends the target and ingredient NetIDs; controls stay locked
    /// until the server answers.
    /// </summary>
    IEnumerator C_Upgrade()
    {
        // pauseBack stays set for the whole sequence and is cleared in both branches of the server
        // callback.
        GameManager.Instance.pauseBack = true;

        effectMaskObj.SetActive(true);

        // Sized to the material count, at most five, which also bounds the loops over
        // ingredientEffectTran.
        int[] ingredientArr = new int[curIngredientList.Count];

        for (int i = 0; i < ingredientArr.Length; ++i)
        {
            // Turning the effect off and then on makes it go through enabling again, even if it
            // was left active; it is also moved back to the origin.
            ingredientEffectTran[i].gameObject.SetActive(false);
            ingredientEffectTran[i].gameObject.SetActive(true);
            ingredientEffectTran[i].localPosition = Vector3.zero;
        }
        SoundManager.Instance.PlayEffect("Effect_EquipClick");
        
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 5; ++i)
        {
            ingredientIconHelper[i].gameObject.SetActive(false);
        }

        float startY = 0f;
        float endY = 140f;

        float timer = 0f;
        // The timer advances by twice deltaTime, so the effects rise from y 0 to 140 in about half
        // a second.
        float invDuration = 2f;
        while (timer < 1)
        {
            float y = Mathf.Lerp(startY, endY, timer);
            for (int i = 0; i < ingredientArr.Length; ++i)
            {
                ingredientEffectTran[i].localPosition = new Vector3(0, y, 0);
            } 
            yield return null;
            timer += Time.deltaTime * invDuration;
        }

        // Toggled off and on so that the upgrade effect is enabled afresh.
        upgradeEffectObj.SetActive(false);
        upgradeEffectObj.SetActive(true);

        SoundManager.Instance.PlayEffect("Effect_EquipUpgrade");
        yield return new WaitForSeconds(1f);

        // NetIDs are read only after the effects have played, and each effect object is hidden.
        for (int i = 0; i < ingredientArr.Length; ++i)
        {
            ingredientArr[i] = (int)curIngredientList[i].NetID;
            ingredientEffectTran[i].gameObject.SetActive(false);
        }
        GameDataManager.Instance.SaveBeforeFightPoint();
        effectMaskObj.SetActive(false);

        // Copied before the request so that the result popup can compare the item before the
        // upgrade with the updated one.
        Equipment tempData = data.DeepCopy();

        // Request keys: "1" holds the target's NetID and "2" the materials' NetIDs.
        SFSObject sfs = SFSObject.NewInstance();
        sfs.PutInt("1", (int)data.NetID);
        sfs.PutIntArray("2", ingredientArr);
        Protocol.EquipUpgrade.Send(sfs, (isSuccess, sfsObject, code, result) => {
            if (isSuccess)
            {
                GameManager.Instance.pauseBack = false;
                onButton = true;

                SoundManager.Instance.PlayEffect("Sound_Upgrade");
                GameUpdateData updateObj = new GameUpdateData(sfsObject.GetSFSObject("1"));
                updateObj.Renew();
                // The target becomes the first equipment named in the update; the materials and
                // their flags are then cleared and the whole window is redrawn.
                data = EquipmentDataHelper.Instance.GetEquipment(updateObj.updateData.equipDatas[0].netId);
                curIngredientList.Clear();
                EquipmentDataHelper.Instance.AllReleaseIngredient();
                Invalidate();
                if (BaseUIManager<HeroSelectionUIManager>.IsInstance)
                {
                    BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero.RenewBasicStat();
                }

                MissionDataHelper.Instance.AddMission(MissionID.StrengthEquip);
                // Quest progress passes the item's new strength.
                QuestDataHelper.Instance.AddQuestPoint(QuestType.EquipUpgrade, 1, (int)data.curStrength);
                GameDataManager.Instance.ShowFightPointChange(true);
                GameManager.Instance.RenewHeroEquipEffect();

                resultPopup.ShowPopup(tempData, data);
                if(data.curStrength == E_EquipmentStrength.ES_MAX)
                {
                    AchievementManager.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID");
                }
            }
            else
            {
                // On failure, the locks are released and the preview is redrawn with the chosen
                // materials still in place.
                GameManager.Instance.pauseBack = false;
                onButton = true;
                Invalidate_Upgrade();
            }
        });
    }
    public void StrengthSortButtonClick()
    {
        if (!onButton)
        {
            return;
        }

        // Switches to strength-first ordering and flips its direction; grade sorting keeps its own
        // direction.
        gradePriority = false;
        ascStrength = !ascStrength;
        invalidate_Scroll();
    }
    public void GradeSortButtonClick()
    {
        if (!onButton)
        {
            return;
        }

        gradePriority = true;
        ascGrade = !ascGrade;
        invalidate_Scroll();
    }
    public void FilterButtonClick()
    {
        if (!onButton)
        {
            return;
        }

        // Cycles All, Weapon, Body, Head, Access, Wing, Relic and back to All; any other value is
        // left unchanged.
        switch(curFilterType)
        {
            case E_EquipmentParts.All:
                curFilterType = E_EquipmentParts.Weapon;
                break;
            case E_EquipmentParts.Weapon:
                curFilterType = E_EquipmentParts.Body;
                break;
            case E_EquipmentParts.Body:
                curFilterType = E_EquipmentParts.Head;
                break;
            case E_EquipmentParts.Head:
                curFilterType = E_EquipmentParts.Access;
                break;
            case E_EquipmentParts.Access:
                curFilterType = E_EquipmentParts.Wing;
                break;
            case E_EquipmentParts.Wing:
                curFilterType = E_EquipmentParts.Relic;
                break;
            case E_EquipmentParts.Relic:
                curFilterType = E_EquipmentParts.All;
                break;
            default:
                break;
        }

        invalidate_Scroll();
    }
    public void IngredientButtonClick(string _index)
    {
        if (!onButton)
        {
            return;
        }

        // _index comes from the button as a string and indexes curIngredientList, so it must be
        // below that list's count.
        int index = int.Parse(_index);
        // Finds the matching row in the list and clears its flag; the held item's flag is cleared too.
        Equipment found = ingredientDataList.Find(x => x.NetID == curIngredientList[index].NetID);
        if (found != null)
        {
            found.onIngredient = false;
        }
        curIngredientList[index].onIngredient = false;
        // With more than three rows the view is refreshed in place; otherwise it is rebuilt with
        // Init(true).
        if (ingredientDataList.Count > 3)
        {
            ingredientListView.Refresh();
        }
        else
        {
            ingredientListView.Init(true);
        }

        // Removal comes last because the steps above read curIngredientList[index].
        RemoveEquipment(curIngredientList[index]);
    }

    /// <summary>
    /// CloseButtonClick returns early while an upgrade waits, but the synthesis popup still opens
    /// with the current data, which closing leaves set.
    /// </summary>
    public void EvoluteButton()
    {
        //진화
        CloseButtonClick();

        BaseUIManager<PopupUIManager>.Instance.equipSynthesisWindow.ShowPopup(data);
    }
    #endregion

    #region 내부 클래스
    /// <summary>
    /// One stat row. It hides itself when the equipment's option at its index is 0; otherwise it
    /// shows the stat name, the value at the current strength and the value at the previewed
    /// strength.
    /// </summary>
    class StatInfo
    {
        GameObject cachedObj;

        UILabel nameLab;
        UILabel curStatLab;
        UILabel nextStatLab;

        public StatInfo(Transform t)
        {
            cachedObj = t.gameObject;
            nameLab = t.Find("Stat").GetComponent<UILabel>();
            curStatLab = t.Find("CurStat").GetComponent<UILabel>();
            nextStatLab = t.Find("NextStat").GetComponent<UILabel>();
        }

        public void Invalidate(Equipment e, int index, int nextStrength)
        {
            if (e.statOptions[index] == 0)
            {
                cachedObj.SetActive(false);
                return;
            }

            cachedObj.SetActive(true);
            nameLab.text = StatTypeExtensions.ToString(e.statOptions[index]);
            curStatLab.text = string.Format("{0:0}  ▶", e.GetBasicStatWithStrength(index, (int)e.curStrength));
            nextStatLab.text = string.Format("{0:0}", e.GetBasicStatWithStrength(index, nextStrength));
        }
    }
    #endregion
}
