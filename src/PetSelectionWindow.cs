/*
 * Shows one pet's profile with stat and evolution tabs, and lets the player page through pets,
 * equip the shown pet, or open the dissolve and score popups. Init caches the slots and tab
 * helpers and hides whichever combination or occupation window is open; PetSelectionUIManager
 * reopens it later. ShowWindow builds the page list from PetDataHelper sorted by grade with all
 * classes and elements, and finds the shown pet's position. RenewWindow then renders the pet and
 * loads its info before Invalidate redraws.
 */
using UnityEngine;
using System.Collections.Generic;
using UI.Helper;

public class PetSelectionWindow : MonoBehaviour
{
    // ペット オブジェクト
    public Pet pet { get; private set; }

    // 概要情報
    public HeroProfileSlot heroInfoSlot { get; private set; }
    // ペット情報
    public PetStatSlot petStatSlot { get; private set; }
    // 進化
    public PetEvolutionSlot petEvolutionSlot { get; private set; }

    // 装着ボタンマスク
    GameObject equipBtnMaskObj;
    // 解体ボタンマスク
    GameObject dissolveBtnMaskObj;

    LocalizeHelper localHelper;

    // 現在タブタイプ
    TabType curTab;
    // タブヘルパー
    TabButtonHelper[] tabHelper = new TabButtonHelper[2];

    enum TabType
    {
        Stat, Evolution
    }

    public int pageNum;
    List<Pet> pagePet = new List<Pet>();

    // 初期化
    public void Init() {
        Transform tf = transform;
        heroInfoSlot = tf.Find("Profile").GetComponent<HeroProfileSlot>();
        heroInfoSlot.Init();

        petStatSlot = tf.Find("Main/Stat").GetComponent<PetStatSlot>();
        petStatSlot.Init();

        petEvolutionSlot = tf.Find("Main/Evolution").GetComponent<PetEvolutionSlot>();
        petEvolutionSlot.Init();

        equipBtnMaskObj = tf.Find("Button/EquipBtn/Mask").gameObject;
        dissolveBtnMaskObj = tf.Find("Button/DissolveBtn/Mask").gameObject;

        for (int i = 0; i < tabHelper.Length; ++i) {
            tabHelper[i] = tf.Find(string.Format("TabGrid/{0}", i)).GetComponent<TabButtonHelper>();
        }

        localHelper = this.GetComponent<LocalizeHelper>();
        localHelper.Localize();

        if (BaseUIManager<CombiUIManager>.IsInstance) {
            BaseUIManager<CombiUIManager>.Instance.combiWindow.HideWindow();
        }
        else if (BaseUIManager<OccupationUIManager>.IsInstance)
        {
            BaseUIManager<OccupationUIManager>.Instance.window.HideUI();
        }
    }

    // ウィンドウオープン
    public void ShowWindow(Pet pet) {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        this.gameObject.SetActive(true);

        // If the pet is not found in the list, pageNum keeps its previous value.
        pagePet = PetDataHelper.Instance.GetPetFillter(Sort.GradeUp, ClassFillter.All, ElementFillter.All, false);
        for (int p = 0; p < pagePet.Count; p++)
        {
            if (pet == pagePet[p])
            {
                pageNum = p;
            }
        }

        // Each opening starts on the stat tab, whichever tab was used last.
        curTab = TabType.Stat;
        RenewWindow(pet);
    }

    // ウィンドウクローズ
    public void HideWindow() {
        GameManager.Instance.RemoveRenderObj();

        this.gameObject.SetActive(false);

        if (BaseUIManager<HeroUIManager>.IsInstance) {
            BaseUIManager<HeroUIManager>.Instance.window.InvaildatePetRefrash();
        }
    }

    public void RenewWindow(Pet pet)
    {
        this.pet = pet;

        GameManager.Instance.RenderPet(pet);

        // Invalidate runs only from the load callback, so the panels redraw after the pet's info
        // arrives.
        PetDataHelper.Instance.LoadPetInfo(pet, () =>
        {
            Invalidate();
        });
    }

    void Invalidate() {
        // Tab i is enabled only when i equals the current tab's int value, so the child order must
        // match the TabType order.
        int tabInt = Constant.ToInt(curTab);
        for (int i = 0; i < tabHelper.Length; ++i) {
            tabHelper[i].Enable(i == tabInt);
        }

        Pet _pet = null;

        // The equip mask is off only when the hero window is open and this pet differs from the
        // team's pet for its seat type. Seat5 reads GetTeamInfo, and any other seat type reads
        // teamSixInfo. Without the hero window the equip button is always masked.
        if (BaseUIManager<HeroUIManager>.IsInstance) {
            if (BaseUIManager<HeroUIManager>.Instance.window.seatType == HeroWindow.SeatType.Seat5) {
                _pet = GameDataManager.Instance.userInfo.GetTeamInfo().pet;
            }
            else {
                _pet = GameDataManager.Instance.userInfo.teamSixInfo.GetPet();
            }

            equipBtnMaskObj.SetActive(_pet == pet);
        }
        else {
            equipBtnMaskObj.SetActive(true);
        }

        // 概要情報
        heroInfoSlot.Invalidate(pet);
        // The dissolve button is masked while the pet is equipped.
        dissolveBtnMaskObj.SetActive(pet.isEquip);

        // Both panels are hidden first, then only the current tab's panel is shown and filled.
        petStatSlot.gameObject.SetActive(false);
        petEvolutionSlot.gameObject.SetActive(false);

        // ステータスに
        if (curTab == TabType.Stat)
        {
            petStatSlot.gameObject.SetActive(true);

            petStatSlot.Invalidate(pet);
            
        }
        // 進化に
        else if (curTab == TabType.Evolution)
        {
            petEvolutionSlot.gameObject.SetActive(true);

            petEvolutionSlot.Invalidate(pet);
        }
    }

    /// <summary>
    /// 閉じるボタンクリック
    /// </summary>
    public void CloseButtonClick()
    {
        // HideWindow runs first, so the rendered pet is removed and any open hero window refreshes
        // its pet display before BackUI.
        HideWindow();
        GameManager.Instance.BackUI();
    }

    // ヘルプボタンクリック
    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73017);
    }

    /// <summary>
    /// タブボタンクリック
    /// </summary>
    public void TabButtonClick(string _index)
    {
        // Clicking the tab that is already shown does nothing.
        TabType tabType = Constant.ToEnum<TabType>(int.Parse(_index));

        if (tabType == curTab) {
            return;
        }

        curTab = tabType;

        Invalidate();
    }

    public void LeftButtonClick()
    {
        // Paging wraps at both ends. For example, with 8 pets, left from 0 goes to 7 and right
        // from 7 goes back to 0.
        if (pageNum == 0)
        {
            pageNum = pagePet.Count - 1;
        }
        else
        {
            pageNum--;
        }

        // Detailed info for the target pet is fetched by NetID, and the window renews only in the
        // callback.
        PetDataHelper.Instance.GetPetDetailInfo((int)pagePet[pageNum].NetID, () =>
        {
            RenewWindow(pagePet[pageNum]);
        });
    }

    public void RightButtonClick()
    {
        if (pageNum == pagePet.Count - 1)
        {
            pageNum = 0;
        }
        else
        {
            pageNum++;
        }

        PetDataHelper.Instance.GetPetDetailInfo((int)pagePet[pageNum].NetID, () =>
        {
            RenewWindow(pagePet[pageNum]);
        });
    }

    /// <summary>
    /// 評価ボタンクリック
    /// </summary>
    public void EvaluationButtonClick()
    {
        BaseUIManager<HeroScoreUIManager>.Instance.heroScoreWindow.ShowWindow((int)pet.ID);
    }

    /// <summary>
    /// 装備ボタンクリック
    /// </summary>
    public void EquipButtonClick()
    {
        // The pet's NetID goes to the hero window's SetPet, and its callback closes this window
        // through CloseButtonClick.
        BaseUIManager<HeroUIManager>.Instance.window.SetPet((int)pet.NetID, () =>
        {
            CloseButtonClick();
        });
    }

    /// <summary>
    /// 解体ボタンクリック
    /// </summary>
    public void DissolveButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.dissolveWindow.ShowPopup(pet);
    }
}
