/*
 * Runs the rebirth screen: a recipe list, four material slots plus a result slot, and a list of
 * owned heroes usable as materials. selectedHeroNetId holds the net id chosen for each material
 * slot, with -1 for empty, and the ingredient icons read it to draw their check marks.
 * AddIngredient, ReleaseIngredient and the slot buttons change that array, then call
 * Invalidate_Mix, which redraws slots, cost and button state from the current recipe.
 * Invalidate_Mix(true) also clears every selection and rebuilds the candidate list;
 * RebirthButtonClick sends the chosen ids and refreshes when the reply arrives.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HeroRebirthWindow : MonoBehaviour
{
    /// <summary>
    /// Binds one slot under its frame child; only the center (result) slot looks up and fills the
    /// element and battle style sprites.
    /// </summary>
    private class HeroSlot
    {
        public UITexture iconTex;
        UISprite backSpr;
        UIGrid gradeGrid;
        UISprite[] gradeSpr = new UISprite[6];

        UISprite element;
        UISprite battleStyle;

        bool _isCenter;

        public void Init(Transform t, bool isCenter = false)
        {
            _isCenter = isCenter;

            iconTex = t.Find("frame/Icon").GetComponent<UITexture>();
            backSpr = t.Find("frame/Back").GetComponent<UISprite>();
            gradeGrid = t.Find("frame/Grade").GetComponent<UIGrid>();
            for (int i = 0; i < 6; i++)
                gradeSpr[i] = t.Find(string.Format("frame/Grade/{0}", i)).GetComponent<UISprite>();
            if (_isCenter) {
                element = t.Find("frame/Element").GetComponent<UISprite>();
                battleStyle = t.Find("frame/Element/BattleStyle").GetComponent<UISprite>();
            }
        }

        /// <summary>
        /// heroIndex is both the icon id and the key into heroDic; center and non-center slots use
        /// different back sprite helpers for the same grade.
        /// </summary>
        public void Invalidate(int heroIndex, int grade, int transcend)
        {
            Extensions.ItemIcon(iconTex, heroIndex);
            Extensions.SetGrade(gradeSpr, gradeGrid, grade, transcend);
            if (_isCenter) {
                var data = HeroDataHelper.Instance.heroDic[heroIndex];
                element.spriteName = Extensions.GetElementSpriteName(data.elementType,true);
                battleStyle.spriteName = Extensions.GetBattleStyleSpriteName(data.eClass);

                backSpr.spriteName = Extensions.GetGradeSpriteName(grade);
            } else
                backSpr.spriteName = Extensions.GetGradeSpriteNameEquip(grade);
        }
    }

    public CUIListView heroRebirthList;
    public CUIListView ingredientList;
    /// <summary>
    /// Copy of the data helper's recipe list made in Init; list view indexes map straight onto it.
    /// </summary>
    List<HeroRebirthInfoData> rebirthDataList = new List<HeroRebirthInfoData>();

    HeroRebirthInfoData data;

    GameObject mixObj;

    /// <summary>
    /// Slots 0-3 are materials at Tab/Left/Material/0..3; needHeroSetOn has a fifth entry for the
    /// result slot at Material/4, lit when all required slots are filled.
    /// </summary>
    HeroSlot[] needHero = new HeroSlot[4];
    GameObject[] needHeroMaskObj = new GameObject[4];
    GameObject[] needHeroPlusObj = new GameObject[4];
    GameObject[] needHeroHelpObj = new GameObject[4];
    GameObject[] needHeroSetOn = new GameObject[5];
    HeroSlot resultHero;

    UILabel resultHeroNameLab;
    UISprite itemIcon;
    UILabel itemCountLab;

    /// <summary>
    /// Net id per material slot, -1 when empty; a hero keeps its onIngredient flag set while its id
    /// is stored here.
    /// </summary>
    public int[] selectedHeroNetId = new int[4];
    List<Hero> ingredientHeroList;

    GameObject buttonMaskObj;

    UILabel emptyLab;

    LocalizeHelper localHelper;

    /// <summary>
    /// List callbacks are wired first because Invalidate calls Init on both lists, and the lists
    /// read count and content through those callbacks.
    /// </summary>
    public void Init()
    {
        heroRebirthList.OnUpdateItem = OnUpdateHeroRebirth;
        heroRebirthList.OnGetItemCount = OnGetCountHeroRebirth;
        ingredientList.OnUpdateItem = OnUpdateIngredient;
        ingredientList.OnGetItemCount = OnGetCountIngredient;

        var t = transform;

        resultHero = new HeroSlot();
        resultHero.Init(t.Find("Tab/Left/Material/4"), true);

        emptyLab = t.Find("Tab/Empty").GetComponent<UILabel>();
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        for (int i = 0; i < 4; i++) {
            needHero[i] = new HeroSlot();
            needHero[i].Init(t.Find(string.Format("Tab/Left/Material/{0}", i)));
            needHeroMaskObj[i] = t.Find(string.Format("Tab/Left/Material/{0}/mask", i)).gameObject;
            needHeroPlusObj[i] = t.Find(string.Format("Tab/Left/Material/{0}/mask/plus", i)).gameObject;
            needHeroSetOn[i] = t.Find(string.Format("Tab/Left/Material/{0}/setOn", i)).gameObject;
            needHeroHelpObj[i] = t.Find(string.Format("Tab/Left/Material/{0}/mask/Help", i)).gameObject;
        }
        needHeroSetOn[4] = t.Find("Tab/Left/Material/4/setOn").gameObject;

        itemIcon = t.Find("Tab/Left/Button/cost").GetComponent<UISprite>();
        itemCountLab = t.Find("Tab/Left/Button/cost/value").GetComponent<UILabel>();

        buttonMaskObj = t.Find("Tab/Left/Button/rebirth/mask").gameObject;

        for (int i = 0; i < HeroRebirthDataHelper.Instance.heroRebirthList.Count; i++)
            rebirthDataList.Add(HeroRebirthDataHelper.Instance.heroRebirthList[i]);

        Invalidate();
    }

    /// <summary>
    /// IndexOf gives the recipe's position for focusing the list, or -1 if it is not in the copied
    /// list; Invalidate_Mix(true, data) then makes it current and resets the selections.
    /// </summary>
    public void ShowTab(HeroRebirthInfoData data)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        gameObject.SetActive(true);
        heroRebirthList.SetFocusNew(rebirthDataList.IndexOf(data));
        Invalidate_Mix(true, data);
    }

    public void HideTab()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hiding the window empties every slot and clears onIngredient on each hero that can still be
    /// found by its net id, so no hero stays marked.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < selectedHeroNetId.Length; i++) {
            var hero = HeroDataHelper.Instance.GetHero(selectedHeroNetId[i]);
            if (hero != null)
                hero.onIngredient = false;
            selectedHeroNetId[i] = -1;
        }
    }

    /// <summary>
    /// With the candidate list null, OnGetCountIngredient returns 0 until a recipe is opened with
    /// Invalidate_Mix(true).
    /// </summary>
    void Invalidate()
    {
        for (int i = 0; i < selectedHeroNetId.Length; i++)
            selectedHeroNetId[i] = -1;
        ingredientHeroList = null;
        heroRebirthList.Init();
        ingredientList.Init();
    }

    public int GetRebirthId()
    {
        if (data == null)
            return -1;
        return data.resultHeroId;
    }

    /// <summary>
    /// info replaces data only when it is given; a call with null reuses the current recipe, so the
    /// first call must pass one.
    /// </summary>
    public void Invalidate_Mix(bool renewList, HeroRebirthInfoData info = null)
    {
        if (info != null)
            data = info;

        resultHero.Invalidate(data.resultHeroId, data.resultHeroGrade, data.resultHeroTranscend);

        // Starts true and turns false when any required slot has no chosen hero. Example: with
        // needHeroId [A, B, 0, 0] and only slot 0 filled, it ends false, so the button mask stays
        // on and the icons of slots 2 and 3 are hidden.
        bool isPossibleRebirth = true;
        for (int i = 0; i < 4; i++) {
            if (data.needHeroId[i] != 0) {
                // With renewList the selections are cleared further down, so each required slot
                // shows the recipe's hero, grade and transcend instead of the chosen hero's.
                if (renewList || selectedHeroNetId[i] == -1) {
                    isPossibleRebirth = false;

                    needHero[i].Invalidate(data.needHeroId[i], data.needHeroGrade[i], data.needHeroTranscend[i]);
                    needHeroMaskObj[i].SetActive(true);
                    needHeroSetOn[i].SetActive(false);
                }
                else {
                    var h = HeroDataHelper.Instance.GetHero(selectedHeroNetId[i]);
                    needHero[i].Invalidate(h.ID, h.curGrade, h.curTranscend);
                    needHeroMaskObj[i].SetActive(false);
                    needHeroSetOn[i].SetActive(true);
                }
                needHero[i].iconTex.gameObject.SetActive(true);
            }
            else
                needHero[i].iconTex.gameObject.SetActive(false);
        }

        itemIcon.spriteName = data.needItem.rewardId.SystemItemSpriteName();
        itemCountLab.text = string.Format("{0:n0}", data.needItem.count);

        buttonMaskObj.SetActive(!isPossibleRebirth);
        needHeroSetOn[4].SetActive(isPossibleRebirth);

        // Clearing comes after the slot loop, which already ignored selections because renewList
        // is set; each chosen hero's onIngredient flag is reset before the candidates are fetched
        // and sorted.
        if (renewList) {
            for (int i = 0; i < selectedHeroNetId.Length; i++) {
                var hero = HeroDataHelper.Instance.GetHero(selectedHeroNetId[i]);
                if (hero != null)
                    hero.onIngredient = false;
                selectedHeroNetId[i] = -1;
            }
            ingredientHeroList = HeroDataHelper.Instance.GetRebirthHeroList(data);
            // IngredientDataSort orders by FightPoint ascending, so the list view and the
            // FirstOrDefault searches start from the weakest hero.
            ingredientHeroList.Sort(IngredientDataSort.instance);
        }

        // A required slot shows the plus marker when some owned hero matches its group, grade and
        // transcend and is not equipped, leader, equipment or on an adventure; otherwise it shows
        // the help marker. Slots with needHeroId 0 show neither marker.
        for (int i = 0; i < 4; i++) {
            needHeroPlusObj[i].SetActive(false);
            needHeroHelpObj[i].SetActive(false);
            if (data.needHeroId[i] > 0) {
                var plus = ingredientHeroList.FirstOrDefault(x =>
                    x.Data.group_id == data.needHeroId[i] &&
                    !x.isEquip &&
                    !x.isLeaderOn &&
                    !x.IsEquipment &&
                    x.curGrade >= data.needHeroGrade[i] &&
                    x.curTranscend >= data.needHeroTranscend[i] &&
                    x.adventureType == Script.Data.Enum.AdventureType.None
                );
                
                if (plus != null) {
                    needHeroPlusObj[i].SetActive(true);
                }
                else
                    needHeroHelpObj[i].SetActive(true);
            }
        }

        // Refresh is used only when not renewing and the list holds more than 12 entries; in every
        // other case Init rebuilds the ingredient list view.
        heroRebirthList.Refresh();
        if (!renewList && OnGetCountIngredient() > 12)
            ingredientList.Refresh();
        else
            ingredientList.Init();

        // An empty candidate list shows word 6 from this window's LocalizeHelper in the empty
        // label.
        if (OnGetCountIngredient() == 0)
            emptyLab.text = localHelper.GetWord(6);
        else
            emptyLab.text = string.Empty;
    }

    /// <summary>
    /// Validates the hero against the current recipe and places it in the first empty slot whose
    /// group id matches, or replaces the first matching one; callback runs on every path, including rejection.
    /// </summary>
    public void AddIngredient(Hero h, System.Action callback = null)
    {
        // Each rejection shows a message popup by id and still runs callback before returning.
        if (h.isEquip) {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85190);
            if (callback != null)
                callback();
            return;
        }

        if (h.isLeaderOn) {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85187);
            if (callback != null)
                callback();
            return;
        }

        if (h.IsEquipment) {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85346);
            if (callback != null)
                callback();
            return;
        }

        if (h.adventureType == Script.Data.Enum.AdventureType.Occupation) {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85190);
            if (callback != null)
                callback();
            return;
        }

        // placed starts true when the hero already sits in some slot; the loop then runs only the
        // requirement checks on the first matching slot and breaks without moving the hero.
        bool placed = System.Array.IndexOf(selectedHeroNetId, (int)h.NetID) != -1;
        int replaceSlot = -1;
        // Trace with needHeroId [A, A, B, 0]: a group-A hero goes into slot 0 if it is empty, else
        // into slot 1; if both are filled, replaceSlot stays 0 and the hero swaps out slot 0's
        // hero below.
        for (int i = 0; i < data.needHeroId.Length; i++) {
            if (h.Data.group_id == data.needHeroId[i]) {
                // Requirements are checked against the first slot of the hero's group, so a hero
                // too weak for that slot is rejected even if a later slot of the same group would
                // accept it.
                if (h.curGrade < data.needHeroGrade[i] || h.curTranscend < data.needHeroTranscend[i]) {
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85188);
                    if (callback != null)
                        callback();
                    return;
                }

                if (h.curTranscend < data.needHeroTranscend[i]) {
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85189);
                    callback();
                    return;
                }

                if (placed)
                    break;
                if (selectedHeroNetId[i] != -1) {
                    if (replaceSlot == -1)
                        replaceSlot = i;
                    continue;
                }

                selectedHeroNetId[i] = (int)h.NetID;
                h.onIngredient = true;
                placed = true;
                break;
            }
        }

        // The replaced hero's onIngredient flag is cleared before its slot takes the new net id.
        if (!placed && replaceSlot != -1) {
            HeroDataHelper.Instance.GetHero(selectedHeroNetId[replaceSlot]).onIngredient = false;
            selectedHeroNetId[replaceSlot] = (int)h.NetID;
            h.onIngredient = true;
        }

        Invalidate_Mix(false);
        if (callback != null)
            callback();
    }

    /// <summary>
    /// Empties every slot that holds this hero's net id, then redraws without renewing so the other
    /// selections stay.
    /// </summary>
    public void ReleaseIngredient(Hero h, System.Action callback = null)
    {
        for (int i = 0; i < selectedHeroNetId.Length; i++) {
            if (h.NetID == selectedHeroNetId[i]) {
                selectedHeroNetId[i] = -1;
                h.onIngredient = false;
            }
        }

        Invalidate_Mix(false);
        if (callback != null)
            callback();
    }

    /// <summary>
    /// List view callbacks: the index maps directly onto rebirthDataList and ingredientHeroList.
    /// </summary>
    void OnUpdateHeroRebirth(int index, GameObject go)
    {
        var helper = go.GetComponent<HeroRebirthHeroHelper>();
        helper.Invalidate(rebirthDataList[index]);
    }

    int OnGetCountHeroRebirth()
    {
        return rebirthDataList.Count;
    }

    void OnUpdateIngredient(int index, GameObject go)
    {
        var helper = go.GetComponent<UnitIconSlot>();
        helper.InvalidateHero(ingredientHeroList[index]);
    }

    int OnGetCountIngredient()
    {
        if (ingredientHeroList == null)
            return 0;
        return ingredientHeroList.Count;
    }

    /// <summary>
    /// Stops when HaveGoodsPointAndShopPopup reports the cost item is short; otherwise it collects
    /// only the filled slots and asks for confirmation with message 84963.
    /// </summary>
    public void RebirthButtonClick()
    {
        if (!data.needItem.HaveGoodsPointAndShopPopup())
            return;

        var ingList = new List<int>();
        for (int i = 0; i < selectedHeroNetId.Length; i++) {
            if (selectedHeroNetId[i] != -1) {
                ingList.Add(selectedHeroNetId[i]);
            }
        }

        BasisPopupUIManager.Instance.selectWindow.ShowPopup(84963, (isYes) => {
            if (isYes) {
                // Request keys: "1" holds the recipe index and "2" holds the chosen net ids.
                var param = Sfs2X.Entities.Data.SFSObject.NewInstance();
                param.PutInt("1", data.index);
                param.PutIntArray("2", ingList.ToArray());

                Protocol.RebirthHero.Send(param, (isSuccess, sfsObject, code, result) => {
                    // The reply's "1" object is applied through GameUpdateData.Renew before hero
                    // state is read. The first updated hero is shown as the result, then the
                    // recipe is reopened with fresh candidates and all summon tabs are redrawn.
                    var gud = new GameUpdateData(sfsObject.GetSFSObject("1"));
                    gud.Renew();

                    for (int i = 0; i < selectedHeroNetId.Length; i++) {
                        if (selectedHeroNetId[i] != -1) {
                            selectedHeroNetId[i] = -1;
                        }
                    }

                    BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Synthesis, HeroDataHelper.Instance.GetHero(gud.updateData.heroDatas[0].netId));
                    Invalidate_Mix(true);
                    BaseUIManager<HeroSummonUIManager>.Instance.heroSummonWindow.Invalidate_TabAll();
                });
            }
        }, 0);
    }

    /// <summary>
    /// Slot buttons pass their index as a string; a filled slot is emptied and its hero unflagged,
    /// while an empty slot is ignored.
    /// </summary>
    public void IngredientButtonClick(string _index)
    {
        int index = int.Parse(_index);
        if (selectedHeroNetId[index] != -1) {
            HeroDataHelper.Instance.GetHero(selectedHeroNetId[index]).onIngredient = false;
            selectedHeroNetId[index] = -1;
            Invalidate_Mix(false);
        }
    }

    /// <summary>
    /// Because the list is sorted ascending, this picks the weakest hero that is free and matches
    /// the slot's group, grade and transcend, then passes it to AddIngredient.
    /// </summary>
    public void AddIngredientButton(string _index)
    {
        int index = int.Parse(_index);
        var h = ingredientHeroList.FirstOrDefault(x =>
            !x.isEquip &&
            !x.isLeaderOn &&
            !x.IsEquipment &&
            x.Data.group_id == data.needHeroId[index] &&
            x.curGrade >= data.needHeroGrade[index] &&
            x.curTranscend >= data.needHeroTranscend[index]
        );

        AddIngredient(h, null);
    }

    public void CloseButtonClick()
    {
        BaseUIManager<HeroRebirthUIManager>.Instance.heroRebirthWindow.HideTab();
    }

    /// <summary>
    /// Opens the shortcut popup for the slot's required hero, looked up in heroDic by needHeroId.
    /// </summary>
    public void HelpNeedHeroButton(string _index)
    {
        int index = int.Parse(_index);

        var heroData = HeroDataHelper.Instance.heroDic[data.needHeroId[index]];

        BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(heroData);
    }

    /// <summary>
    /// Compares by FightPoint ascending; equal values return 0, and since List.Sort is unstable
    /// such heroes may come out in any order.
    /// </summary>
    class IngredientDataSort : Comparer<Hero>
    {
        public static Comparer<Hero> instance = new IngredientDataSort();

        public override int Compare(Hero x, Hero y)
        {
            if (x.FightPoint > y.FightPoint)
                return 1;
            else if (x.FightPoint < y.FightPoint)
                return -1;
            return 0;
        }
    }
}
