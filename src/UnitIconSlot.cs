/*
 * Draws a hero or pet card in unit lists and routes taps on it to the screen that is open. Init
 * looks up child widgets once, and inspector flags decide which optional parts are fetched.
 * InvalidateHero and InvalidatePet fill the card and set iconType. Two static events link all
 * enabled slots: each slot subscribes in OnEnable and unsubscribes in OnDisable.
 * IngredientStateEvent makes every slot redraw its Select marker from hero.onIngredient, and
 * SelectStateEvent sends a NetID that toggles selection. The material-pick buttons reject locked
 * heroes with a popup; for the others they pass a callback that fires IngredientStateEvent.
 */
using Script.Data.Enum;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnitIconSlot : MonoBehaviour
{
    /// <summary>
    /// These inspector flags decide which optional children Init looks up; the matching fields stay
    /// null when a flag is off, and InvalidateHero checks the same flag before using them.
    /// </summary>
    public bool isGrayScale;
    public bool haveBand;
    public int seatindex;
    /// <summary>
    /// Its inspector value decides at Init whether TransLevel (Hero) or Gage (Pet) is looked up.
    /// InvalidateHero and InvalidatePet overwrite it, and it then steers IngredientState and the
    /// select buttons.
    /// </summary>
    public E_UnitIconType iconType;
    public bool haveDrag;
    public bool haveNew;
    public bool haveFightPoint;
    private UISprite[] gradeSpr = new UISprite[6];
    private UISprite backSpr;
    private UITexture iconTex;
    private GameObject equipBandObj;
    private GameObject band1Obj;
    private GameObject leaderObj;
    private UISprite elementSpr;
    private UISprite battleStyleSpr;
    private UILabel levelLab;
    private UILabel nameLab;
    private UILabel upgradeLab;
    private UIGrid gradeGrid;
    private GameObject selectObj;
    private UILabel transLevelLab;
    private DropSlot dropSlot;
    private UILabel bandLab;
    private GameObject newObj;
    private UISprite rockSpr;
    private UISlider gage;
    private LocalizeHelper localHelper;
    private UILabel fightPointLab;
    /// <summary>
    /// Static, so shared by every slot. Invoking IngredientStateEvent redraws the Select marker of
    /// all enabled slots, while SelectStateEvent passes a hero NetID to each slot's
    /// InvalidateSelect.
    /// </summary>
    public static Action IngredientStateEvent;
    public static Action<int> SelectStateEvent = null;
    public Hero hero;
    public Pet pet;
    private bool isInit;

    /// <summary>
    /// Runs once per slot. Band1/Label is looked up even without haveBand, so every slot needs that
    /// child. The LocalizeHelper is optional here, but the band texts in InvalidateHero need it.
    /// </summary>
    private void Init()
    {
        if (this.isInit)
        {
            return;
        }
        this.isInit = true;
        Transform transform = base.transform;
        this.backSpr = transform.Find("Back").GetComponent<UISprite>();
        this.iconTex = transform.Find("Icon").GetComponent<UITexture>();
        if (this.haveBand)
        {
            this.equipBandObj = transform.Find("Band0").gameObject;
            this.band1Obj = transform.Find("Band1").gameObject;
        }
        this.nameLab = transform.Find("Name").GetComponent<UILabel>();
        this.upgradeLab = transform.Find("Name/Label").GetComponent<UILabel>();
        this.levelLab = transform.Find("Level").GetComponent<UILabel>();
        this.elementSpr = transform.Find("Element").GetComponent<UISprite>();
        this.battleStyleSpr = transform.Find("Element/BattleStyle").GetComponent<UISprite>();
        this.leaderObj = transform.Find("Leader").gameObject;
        for (int i = 0; i < 6; i++)
        {
            this.gradeSpr[i] = transform.Find(string.Format("Grade/{0}", i)).GetComponent<UISprite>();
        }
        this.gradeGrid = transform.Find("Grade").GetComponent<UIGrid>();
        this.selectObj = transform.Find("Select").gameObject;
        if (this.iconType == E_UnitIconType.Hero)
        {
            this.transLevelLab = transform.Find("TransLevel").GetComponent<UILabel>();
        }
        if (this.haveDrag)
        {
            this.dropSlot = transform.GetComponent<DropSlot>();
        }
        this.bandLab = transform.Find("Band1/Label").GetComponent<UILabel>();
        if (this.haveNew)
        {
            this.newObj = transform.Find("New").gameObject;
        }
        if (this.isGrayScale)
        {
            this.rockSpr = transform.Find("Rock").GetComponent<UISprite>();
        }
        if (this.haveFightPoint)
        {
            this.fightPointLab = transform.Find("FightPoint/Label").GetComponent<UILabel>();
        }
        if (this.iconType == E_UnitIconType.Pet)
        {
            this.gage = transform.Find("Gage").GetComponent<UISlider>();
        }
        this.localHelper = base.GetComponent<LocalizeHelper>();
        if (this.localHelper != null)
        {
            this.localHelper.Localize();
        }
    }

    /// <summary>
    /// Removing with a new delegate works because delegates compare equal by target and method, so
    /// a disabled slot stops receiving both broadcasts.
    /// </summary>
    private void OnEnable()
    {
        IngredientStateEvent = (Action) Delegate.Combine(IngredientStateEvent, new Action(this.IngredientState));
        SelectStateEvent = (Action<int>) Delegate.Combine(SelectStateEvent, new Action<int>(this.InvalidateSelect));
    }

    private void OnDisable()
    {
        IngredientStateEvent = (Action) Delegate.Remove(IngredientStateEvent, new Action(this.IngredientState));
        SelectStateEvent = (Action<int>) Delegate.Remove(SelectStateEvent, new Action<int>(this.InvalidateSelect));
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Draws one hero card. The back sprite name appends curGrade after "ui_cardbase_grade_00", so
    /// a grade that prints as 3 gives ui_cardbase_grade_003.
    /// </summary>
    public void InvalidateHero(Hero mHero)
    {
        this.Init();
        this.hero = mHero;
        this.iconType = E_UnitIconType.Hero;
        this.backSpr.spriteName = string.Format("ui_cardbase_grade_00{0}", this.hero.curGrade);
        this.iconTex.ItemIcon((int) this.hero.ID);
        string word = LocalizationData.Instance.GetWord(this.hero.Data.nameCode);
        this.nameLab.text = word;
        // With nonzero strength the name moves 10 units left, beside the "+N" label; for example
        // strength 2 shows "+2" with the name at x -10.
        if (((byte) this.hero.curStrength) == 0)
        {
            this.nameLab.transform.localPosition = new Vector3(0f, -70f, 0f);
        }
        else
        {
            this.nameLab.transform.localPosition = new Vector3(-10f, -70f, 0f);
        }
        this.upgradeLab.text = ((byte) this.hero.curStrength) == 0 ? string.Empty : string.Format("+{0}", this.hero.curStrength);
        // Heroes with curLevelTrans above 0 show their level in TransLevel instead of Level;
        // transLevelLab exists only if iconType was Hero at Init. A level of 0 leaves the label
        // empty.
        if (mHero.curLevelTrans > 0)
        {
            this.transLevelLab.enabled = true;
            this.levelLab.enabled = false;
            this.transLevelLab.text = (((byte) mHero.curLevel) == 0) ? string.Empty : string.Format("Lv.{0}", mHero.curLevel.ToString());
        }
        else
        {
            this.transLevelLab.enabled = false;
            this.levelLab.enabled = true;
            this.levelLab.text = (((byte) mHero.curLevel) == 0) ? string.Empty : string.Format("Lv.{0}", mHero.curLevel.ToString());
        }
        this.elementSpr.spriteName = this.hero.Data.elementType.GetElementSpriteName(true);
        this.battleStyleSpr.spriteName = this.hero.Data.eClass.GetBattleStyleSpriteName();
        this.gradeSpr.SetGrade((int) this.hero.curGrade, this.hero.Data.grade, (int) this.hero.curTranscend);
        this.gradeGrid.repositionNow = true;
        this.leaderObj.SetActive(this.hero.isLeaderOn);
        this.selectObj.SetActive(this.hero.isSelect);
        // Band states by adventureType: None keeps drag on and hides Band1. Dispatch turns drag
        // off and shows word 0. Exploration turns drag off unless a TrainingUIManager exists, and
        // shows word 1. Training keeps drag on and hides Band1 while setting word 2. Occupation
        // keeps drag on and shows word 3.
        if (this.haveBand)
        {
            this.equipBandObj.SetActive(this.hero.isEquip);
            if (this.hero.adventureType == AdventureType.None)
            {
                if (this.haveDrag)
                {
                    this.dropSlot.enabled = true;
                }
                this.band1Obj.SetActive(false);
            }
            else if (this.hero.adventureType == AdventureType.Dispatch)
            {
                if (this.haveDrag)
                {
                    this.dropSlot.enabled = false;
                }
                this.band1Obj.SetActive(true);
                this.bandLab.text = this.localHelper.GetWord(0);
            }
            else if (this.hero.adventureType == AdventureType.Exploration)
            {
                if (this.haveDrag && !BaseUIManager<TrainingUIManager>.IsInstance)
                {
                    this.dropSlot.enabled = false;
                }
                this.band1Obj.SetActive(true);
                this.bandLab.text = this.localHelper.GetWord(1);
            }
            else if (this.hero.adventureType == AdventureType.Training)
            {
                if (this.haveDrag)
                {
                    this.dropSlot.enabled = true;
                }
                this.band1Obj.SetActive(false);
                this.bandLab.text = this.localHelper.GetWord(2);
            }
            else if (this.hero.adventureType == AdventureType.Occupation)
            {
                if (this.haveDrag)
                {
                    this.dropSlot.enabled = true;
                }
                this.band1Obj.SetActive(true);
                this.bandLab.text = this.localHelper.GetWord(3);
            }
        }
        // Gray-scale slots hide the leader mark and gray out the icon and back, with the Rock mark
        // showing the same state. Which test applies depends on the open screen: Dispatch uses
        // ImpossibleDispatch, then Training uses ImpossibleTraining. Otherwise the hero is locked
        // when it is equipped, is leader, has IsEquipment set or is on Occupation, the same four
        // cases the Select methods reject with a popup.
        if (this.isGrayScale)
        {
            this.leaderObj.SetActive(false);
            if (BaseUIManager<DispatchUIManager>.IsInstance)
            {
                this.iconTex.GrayScale(mHero.ImpossibleDispatch);
                this.backSpr.GrayScale(mHero.ImpossibleDispatch);
                this.rockSpr.enabled = mHero.ImpossibleDispatch;
            }
            else if (BaseUIManager<TrainingUIManager>.IsInstance)
            {
                this.iconTex.GrayScale(mHero.ImpossibleTraining);
                this.backSpr.GrayScale(mHero.ImpossibleTraining);
                this.rockSpr.enabled = mHero.ImpossibleTraining;
            }
            else
            {
                this.iconTex.GrayScale(((mHero.isEquip || mHero.isLeaderOn) || mHero.IsEquipment) || (mHero.adventureType == AdventureType.Occupation));
                this.backSpr.GrayScale(((mHero.isEquip || mHero.isLeaderOn) || mHero.IsEquipment) || (mHero.adventureType == AdventureType.Occupation));
                this.rockSpr.enabled = ((mHero.isEquip || mHero.isLeaderOn) || mHero.IsEquipment) || (mHero.adventureType == AdventureType.Occupation);
            }
        }
        else
        {
            this.leaderObj.SetActive(this.hero.isLeaderOn);
        }
        if (this.haveFightPoint)
        {
            this.fightPointLab.text = this.hero.FightPoint.ToString();
        }
        if (this.haveNew)
        {
            // The New mark shows if any of the new, evolution, skill level-up or transcend flags
            // is true.
            this.newObj.SetActive(((this.hero.isNew || this.hero.CanEvolution) || this.hero.CanSkillLevelUp1) || this.hero.CanSkillLevelUp2 || (this.hero.CanTrans || this.hero.CanTransLevel));
        }
        // Runs last, so on a hero card the Select marker ends up showing onIngredient, replacing
        // the isSelect value set above.
        this.IngredientState();
    }

    /// <summary>
    /// Toggles isSelect on the slot whose hero NetID equals id and clears it on every other slot
    /// that gets the broadcast, so sending the same id twice deselects it. Needs hero to be set.
    /// </summary>
    private void InvalidateSelect(int id)
    {
        if (this.hero.NetID == id)
        {
            this.hero.isSelect = !this.hero.isSelect;
        }
        else
        {
            this.hero.isSelect = false;
        }
        this.selectObj.SetActive(this.hero.isSelect);
    }

    /// <summary>
    /// Draws one pet card. It uses equipBandObj and band1Obj, which Init finds only with haveBand
    /// set, so pet slots need haveBand.
    /// </summary>
    public void InvalidatePet(Pet mPet)
    {
        this.Init();
        this.pet = mPet;
        this.iconType = E_UnitIconType.Pet;
        this.backSpr.spriteName = "ui_cardbase_grade_00" + this.pet.curGrade;
        this.iconTex.ItemIcon((int) this.pet.ID);
        this.nameLab.text = LocalizationData.Instance.GetWord(this.pet.Data.nameCode);
        this.levelLab.text = string.Empty;
        this.elementSpr.spriteName = this.pet.Data.elementType.GetElementSpriteName(true);
        this.battleStyleSpr.spriteName = this.pet.Data.eBattleStyle.GetBattleStyleSpriteName();
        // Shows the first curGrade pips; for example, grade 4 turns on pips 0 to 3 and hides 4 and
        // 5.
        for (int i = 0; i < 6; i++)
        {
            this.gradeSpr[i].gameObject.SetActive(i < ((int) this.pet.curGrade));
        }
        this.gradeGrid.repositionNow = true;
        this.leaderObj.SetActive(false);
        this.selectObj.SetActive(false);
        if (this.iconType == E_UnitIconType.Pet)
        {
            // The fill is float division of totalExp by MaxExpNomal; for example, 150 / 600 gives
            // 0.25.
            this.gage.value = ((float) this.pet.totalExp) / ((float) this.pet.MaxExpNomal);
        }
        this.equipBandObj.SetActive(this.pet.isEquip);
        this.band1Obj.SetActive(false);
        if (this.haveNew)
        {
            this.newObj.SetActive(this.pet.isNew);
        }
    }

    /// <summary>
    /// Handler for IngredientStateEvent; pet slots ignore it.
    /// </summary>
    private void IngredientState()
    {
        if (this.iconType == E_UnitIconType.Hero)
        {
            this.selectObj.SetActive(this.hero.onIngredient);
        }
    }

    /// <summary>
    /// Ignored while the tutorial click lock is on. Both branches ask for detail info by NetID. In
    /// the callback they reload the unit from the data helper by NetID, so the selection window
    /// gets the current object.
    /// </summary>
    public void SelectButton()
    {
        if (!Globals.isUITutorialClickLock)
        {
            if (this.iconType == E_UnitIconType.Hero)
            {
                HeroDataHelper.Instance.GetHeroDetailInfo((int) this.hero.NetID, delegate {
                    this.hero = HeroDataHelper.Instance.GetHero((int) this.hero.NetID);
                    BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetHeroInfo(this.hero, false);
                    // The hero list handed to the selection window is sorted by GradeUp, with all
                    // class and element filters.
                    List<global::Hero> heroList = HeroDataHelper.Instance.GetHeroFillter(Sort.GradeUp, ClassFillter.All, ElementFillter.All, false);
                    BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetPageList(heroList, 4);
                    NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);
                });
            }
            else if (this.iconType == E_UnitIconType.Pet)
            {
                PetDataHelper.Instance.GetPetDetailInfo((int) this.pet.NetID, delegate {
                    this.pet = PetDataHelper.Instance.GetPet((int) this.pet.NetID);
                    BaseUIManager<PetSelectionUIManager>.Instance.petSelectionWindow.ShowWindow(this.pet);
                    NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);
                });
            }
        }
    }

    /// <summary>
    /// Checks run in order and the first match shows a popup with that message id: equipped,
    /// leader, IsEquipment, then Occupation, which reuses the equipped message. Otherwise the hero
    /// goes to the synthesis slot, and its callback fires IngredientStateEvent so every enabled
    /// slot refreshes its Select marker.
    /// </summary>
    public void SelectUnitSynthesisStuff()
    {
        if (this.iconType == E_UnitIconType.Hero)
        {
            if (this.hero.isEquip)
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85190);
            }
            else if (this.hero.isLeaderOn)
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85187);
            }
            else if (this.hero.IsEquipment)
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85346);
            }
            else if (this.hero.adventureType == AdventureType.Occupation)
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85190);
            }
            else
            {
                BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.synthesisSlot.SelectHeroStuff(this.hero, isUse => IngredientStateEvent());
            }
        }
    }

    /// <summary>
    /// Same checks as SelectUnitSynthesisStuff, but an accepted hero goes to the bust limit slot.
    /// </summary>
    public void SelectHeroBustLimit()
    {
        if (this.iconType == E_UnitIconType.Hero)
        {
            if (this.hero.isEquip)
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85190);
            }
            else if (this.hero.isLeaderOn)
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85187);
            }
            else if (this.hero.IsEquipment)
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85346);
            }
            else if (this.hero.adventureType == AdventureType.Occupation)
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85190);
            }
            else
            {
                BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.bustLimitSlot.SelectHeroStuff(this.hero, isUse => IngredientStateEvent());
            }
        }
    }

    /// <summary>
    /// Same checks without the iconType test, so it expects a hero card; accepted heroes go to the
    /// lotto tab.
    /// </summary>
    public void SelectLottoButton()
    {
        if (this.hero.isEquip)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85190);
        }
        else if (this.hero.isLeaderOn)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85187);
        }
        else if (this.hero.IsEquipment)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85346);
        }
        else if (this.hero.adventureType == AdventureType.Occupation)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85190);
        }
        else
        {
            BaseUIManager<HeroSummonUIManager>.Instance.heroSummonWindow.lottoTab.SelectHeroStuff(this.hero, isUse => IngredientStateEvent());
        }
    }

    /// <summary>
    /// Toggles by onIngredient: adds the hero to the rebirth window when unflagged and releases it
    /// when flagged. Both paths refresh all slots through IngredientStateEvent.
    /// </summary>
    public void SelectRebirthButton()
    {
        if (!this.hero.onIngredient)
        {
            BaseUIManager<HeroSummonUIManager>.Instance.heroSummonWindow.rebirthWindow.AddIngredient(this.hero, () => IngredientStateEvent());
        }
        else
        {
            BaseUIManager<HeroSummonUIManager>.Instance.heroSummonWindow.rebirthWindow.ReleaseIngredient(this.hero, () => IngredientStateEvent());
        }
    }
}
