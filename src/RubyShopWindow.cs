/*
 * Drives the shop window's six tabs and its spoon level panel. ShowWindow or TabButtonClick picks
 * a tab and a ShopType, then Invalidate shows one of three content panels and InvaileateSpoon
 * redraws the level gauge. On the Sponser tab the gauge compares against the level selected in
 * SponserSlot, so that panel must be invalidated before the gauge. Tab indices and TabType values
 * are used interchangeably, so the enum order must match the TabGrid children 0 to 5.
 */
using UnityEngine;
using UI.Helper;
using UI.Shop;
using Script.Data.Enum;

public class RubyShopWindow : MonoBehaviour
{
    //==================================================
	// const & readonly

    //==================================================
	// enum, struct

    enum TabType
    {
        RubyShop,
        ActingPower,
        Shekel,
        Upgrade,
        Etc,
        Sponser,
    }
    
    //==================================================
	// delegate, event

    //==================================================
	// public

    public bool show;
	
    //==================================================
	// private

    RubyShopSlot rubyShop;
    ItemShopSlot itemShop;
    SponserSlot sponser;

    LocalizeHelper localHelper;

    #region spoon
    UILabel spoonLab;
    UISliderExtention spoonGaugeSli;
    UILabel spoonProgressLab;
    /// <summary>
    /// Five icon sprites, set together by SetSpoonSprite from the player's current level.
    /// </summary>
    UISprite[] spoonSpr = new UISprite[5];
    UILabel nextSpoonLab;
    UILabel nextInfoLab;
    #endregion

    #region TabButton
    TabButtonHelper[] tabButton = new TabButtonHelper[6];
    #endregion

    bool isHonor;

    /// <summary>
    /// _tabType chooses the visible panel, while _goodsType is what the item shop panel is filled
    /// with, so Energy and Honor share a tab but differ here.
    /// </summary>
    TabType _tabType;
    ShopType _goodsType;
    //==================================================
	// MonoBehaviour Event

    //==================================================
	// as member func

    public void Init()
    {
        var tr = transform;
        rubyShop = tr.Find("RubyShop").GetComponent<RubyShopSlot>();
        itemShop = tr.Find("ItemShop").GetComponent<ItemShopSlot>();
        sponser = tr.Find("Sponser").GetComponent<SponserSlot>();

        spoonLab = tr.Find("Spoon/Label").GetComponent<UILabel>();
        spoonGaugeSli = tr.Find("Spoon/Gage").GetComponent<UISliderExtention>();
        spoonProgressLab = tr.Find("Spoon/Gage/Label").GetComponent<UILabel>();
        for (int i = 0; i < 5; i++)
        {
            spoonSpr[i] = tr.Find(string.Format("Spoon/Icon/{0}",i)).GetComponent<UISprite>();
        }

        nextSpoonLab = tr.Find("Spoon/Next").GetComponent<UILabel>();
        nextInfoLab = tr.Find("Spoon/Gage/Next").GetComponent<UILabel>();

        for (int i = 0; i < 6; i++)
        {
            tabButton[i] = tr.Find(string.Format("TabGrid/{0}", i)).GetComponent<TabButtonHelper>();
        }
        localHelper = GetComponent<LocalizeHelper>();
        // Localize runs once here; GetWord(0) supplies the prefix shown before every "Lv." label
        // below.
        localHelper.Localize();
    }
    
    public void ShowWindow(ShopType gt)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        _goodsType = gt;
        gameObject.SetActive(true);
        // Honor opens the same tab as Energy; the flag makes the next Invalidate call SetFocus on
        // the item list once and then clears itself.
        isHonor = _goodsType == ShopType.Honor;
        // Any ShopType not listed here, RubyShop included, lands on the RubyShop tab.
        switch (_goodsType)
        {
            case ShopType.Energy :
            case ShopType.Honor :
                _tabType = TabType.ActingPower;
                break;

            case ShopType.Shekel :
                _tabType = TabType.Shekel;
                break;

            case ShopType.Upgrade :
                _tabType = TabType.Upgrade;
                break;

            case ShopType.Pet :
                _tabType = TabType.Etc;
                break;
            case ShopType.Sponser :
                _tabType = TabType.Sponser;
                break;
            default :
                _tabType = TabType.RubyShop;
                break;
        }
        // Invalidate must run before InvaileateSpoon because on the Sponser tab it sets
        // sponser._selectedLevel to the player's level, which the gauge then reads.
        Invalidate();
        InvaileateSpoon();
        if (TownUIManager.IsInatance) { TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None); }
        NonCreateSingleton<IAPManager>.Instance.requestProductData();
    }

    public void InvaileateSpoon()
    {
        // On the Sponser tab the gauge measures against the level selected in SponserSlot; on
        // every other tab it measures against the next level.
        var myVip = VIPDataHelper.Instance.myVip;
        var vip = VIPDataHelper.Instance.GetVIP(myVip.curLevel);
        if (_tabType == TabType.Sponser)
        {
            var selectVip = VIPDataHelper.Instance.GetVIP(sponser._selectedLevel);
            spoonLab.text = string.Format("{0} Lv.{1}", localHelper.GetWord(0), myVip.curLevel);
            // Past the selected level the gauge is pinned full; otherwise it is the exp ratio,
            // e.g. curExp 150 against a target of 300 gives 0.5.
            if (myVip.curLevel > selectVip.level)
            {
                spoonGaugeSli.value = 1;
            }
            else
            {
                spoonGaugeSli.value = (float)myVip.curExp / (float)selectVip.exp;
            }

            // Once the target exp is reached the text is plain, and at max level the numerator
            // becomes the current level's exp instead of curExp; short of the target, the current
            // value is wrapped in its own colour markup.
            if (myVip.curExp >= selectVip.exp)
            {
                if (myVip.isMaxLevel)
                {
                    spoonProgressLab.text = string.Format("{0}/{1}", vip.exp, selectVip.exp);
                }
                else
                {
                    spoonProgressLab.text = string.Format("{0}/{1}", myVip.curExp, selectVip.exp);
                }
            }
            else
            {
                spoonProgressLab.text = string.Format("[FF2A00]{0}[-][FFFFFF]/{1}[-]", myVip.curExp, selectVip.exp);
            }
            nextSpoonLab.text = string.Format("{0} Lv.{1}", localHelper.GetWord(0), sponser._selectedLevel);
        }
        else
        {
            // At max level the target is fixed at level 20 and the gauge is full; otherwise it is
            // the next level, e.g. level 3 aims at level 4 and the next label reads Lv.4.
            int level = myVip.isMaxLevel ? 20 : myVip.curLevel + 1;
            var nextVip = VIPDataHelper.Instance.GetVIP(level);
            spoonLab.text = string.Format("{0} Lv.{1}", localHelper.GetWord(0), myVip.curLevel);
            if (myVip.isMaxLevel)
            {
                spoonGaugeSli.value = 1;
            }
            else
            {
                spoonGaugeSli.value = (float)myVip.curExp / (float)nextVip.exp;
            }

            if (myVip.curExp >= nextVip.exp)
            {
                if (myVip.isMaxLevel)
                {
                    spoonProgressLab.text = string.Format("{0}/{1}", vip.exp, nextVip.exp);
                }
                else
                {
                    spoonProgressLab.text = string.Format("{0}/{1}", myVip.curExp, nextVip.exp);
                }
            }
            else
            {
                spoonProgressLab.text = string.Format("[FF2A00]{0}[-][FFFFFF]/{1}[-]", myVip.curExp, nextVip.exp);
            }
            nextSpoonLab.text = string.Format("{0} Lv.{1}", localHelper.GetWord(0), level);
        }
        // The icons follow the player's own level even while another level is selected on the
        // Sponser tab.
        spoonSpr.SetSpoonSprite(myVip.curLevel);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    void Invalidate()
    {
        // Only the button whose index equals the current TabType value is enabled.
        for (int i = 0; i < 6; i++)
        {
            tabButton[i].Enable(i == (int)_tabType);
        }

        // All three panels are hidden first so that only the matching one ends up active.
        rubyShop.gameObject.SetActive(false);
        itemShop.gameObject.SetActive(false);
        sponser.gameObject.SetActive(false);

        switch (_tabType)
        {
            case TabType.RubyShop :
                rubyShop.gameObject.SetActive(true);
                rubyShop.Invalidate();
                break;
            case TabType.Sponser :
                sponser.gameObject.SetActive(true);
                sponser.Invalidate(VIPDataHelper.Instance.myVip.curLevel);
                break;
            // ActingPower, Shekel, Upgrade and Etc share the item shop panel, which _goodsType
            // fills.
            default :
                itemShop.gameObject.SetActive(true);
                itemShop.Invalidate(_goodsType);
                if (isHonor)
                {
                    isHonor = false;
                    itemShop.SetFocus();
                }
                break;
        }
    }
	
    /// <summary>
    /// Close Button
    /// </summary>
    public void CloseButtonClick()
    {
        // Goes through the manager so GameManager's UI stack handles the teardown.
        BaseUIManager<RubyShopUIManager>.Instance.DestroyUI();
    }

    /// <summary>
    /// Help Button
    /// </summary>
    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73027);
    }

    /// <summary>
    /// Tab Button event
    /// </summary>
    /// <param name="_index">Index.</param>
    public void TabButtonClick(string _index)
    {
        // The index string must parse to 0 to 5; clicking the tab that is already enabled does
        // nothing.
        var type = int.Parse(_index);
        if (tabButton[type].IsActive()) { return; }
        _tabType = type.ToEnum<TabType>();
        // Maps the tab back to a ShopType; ActingPower always becomes Energy, so Honor can only be
        // reached through ShowWindow.
        switch (_tabType)
        {
            case TabType.RubyShop :
                _goodsType = ShopType.RubyShop;
                break;
            case TabType.ActingPower :
                _goodsType = ShopType.Energy;
                break;
            case TabType.Shekel :
                _goodsType = ShopType.Shekel;
                break;
            case TabType.Upgrade :
                _goodsType = ShopType.Upgrade;
                break;
            case TabType.Etc:
                _goodsType = ShopType.Pet;
                break;
            case TabType.Sponser:
                _goodsType = ShopType.Sponser;
                break;
        }
        Invalidate();
        InvaileateSpoon();
    }
}
