/*
 * 아이콘 처리
 * 
 */
using UnityEngine;

using Script.Data.Enum;

/// <summary>
/// NGUI card icon that fills a hero or pet card's child widgets. Init looks up child references
/// once, and the have* and isGrayScale flags decide which optional children it looks for, so those
/// flags need their values before the first Invalidate call. RenewHero and SetActiveSelect do not
/// call Init themselves, so an Invalidate call must run before them.
/// </summary>
public class IconHelper : MonoBehaviour 
{
    private static readonly string HERO_SLOT_SPRITENAME = "ui_card_hero_001";
    private static readonly string PET_SLOT_SPRITENAME = "ui_card_pet_001";
	private static readonly string EQUIP_SLOT_SPRITENAME  = "equip_slot";
	private static readonly string LEADER_SPRITENAME = "icon_leader";
	private static readonly string ONEHERO_SPRITENAME = "icon_oneHero";
    /// <summary>
    /// Six star sprites taken from the children "Grade/Grid/0" to "Grade/Grid/5". Init and SetGrade
    /// always loop over all six, so the prefab needs exactly these six children.
    /// </summary>
    private UISprite[] gradeSpr = new UISprite[6];

    #region Get / Set

    public DropType dropType;
    public bool	isGuideBook;
	public bool isList;
    /// <summary>
    /// Each of these flags makes Init look up one optional child, and makes the matching code touch
    /// it. If a flag is set and the child is missing, Find returns null and Init fails.
    /// </summary>
    public bool haveIngredient = false;
    public bool haveAdventure = false;
    public bool haveTransLevel = false;
    public bool haveMask = false;
    public bool haveSelect = false;
    public bool isGrayScale = false;
    #endregion

    #region Member Variable

    //common
    private UITexture iconTex;
    private UISprite backSpr;
    private UISprite slotSpr;
    private UILabel  nameLab;
    private UILabel	upgradeLab;
    public UILabel  levelLab;
    private UISprite elementSpr;
    private UISprite battleStyleSpr;
    private UISprite leaderSpr;
    private UISprite selectSpr;
    private UIGrid grid;

    //hero
    private GameObject newObj;

    //pet,hero 숨겨져 있는 부재료
    protected GameObject ingredientObj;

    //Pet,Hero
    private UILabel adventureLab;
    private UIDragDropItem dragItem;

    //Hero
    private UILabel transLevelLab;

    //마스크
    private GameObject maskObj;
    private UISprite rockSpr;

    /// <summary>
    /// Guards Init so the child lookups run only once per component, however many Invalidate calls
    /// follow.
    /// </summary>
    private bool init = false;

    #endregion

    #region Function

    /// <summary>
    /// Resolves children by fixed paths under this transform. The unconditional paths must exist on
    /// every card, or the chained GetComponent call throws.
    /// </summary>
    protected void Init()
    {
        if (init) return;
        init = true;

        Transform t = transform;
        this.iconTex = t.Find("Icon").GetComponent<UITexture>();
        this.backSpr = t.Find("Back").GetComponent<UISprite>();
        this.slotSpr = t.Find("Slot").GetComponent<UISprite>();
        this.nameLab = t.Find("Name").GetComponent<UILabel>();
        this.upgradeLab = t.Find("Name/Label").GetComponent<UILabel>();
        this.levelLab = t.Find("Level").GetComponent<UILabel>();
        this.elementSpr = t.Find("Element").GetComponent<UISprite>();
        this.battleStyleSpr = t.Find("Element/BattleStyle").GetComponent<UISprite>();
        this.leaderSpr = t.Find("Leader").GetComponent<UISprite>();
        this.grid = t.Find("Grade/Grid").GetComponent<UIGrid>();

        for (int i = 0; i < 6; i++)
        {
            gradeSpr[i] = t.Find(string.Format("Grade/Grid/{0}",i)).GetComponent<UISprite>();
        }

        
        // Optional children are looked up only when their flag is set. Otherwise the fields stay
        // null, and the code that uses them checks the same flag first.
        if (haveIngredient) ingredientObj = t.Find("Ingredient").gameObject;
        if (haveAdventure)
        {
            this.adventureLab = t.Find("Adventure").GetComponent<UILabel>();
            // The drag component sits on this object itself, not on a child. Only the adventure
            // code below enables or disables it.
            this.dragItem = t.GetComponent<UIDragDropItem>();
        }
        if(haveTransLevel)
            this.transLevelLab = t.Find("TransLevel").GetComponent<UILabel>();
        if (haveMask) maskObj = t.Find("Mask").gameObject;
        if (haveSelect)
            this.selectSpr = t.Find("Selected").GetComponent<UISprite>();
        if (isGrayScale)
        {
            rockSpr = t.Find("Rock").GetComponent<UISprite>();
        }
    }

    public void SetActiveMask(bool active)
    {
        // When haveMask is false this does nothing, so it can be called on cards that have no Mask
        // child.
        if (haveMask) maskObj.SetActive(active);
    }

    /// <summary>
    /// Shows the first grade stars, hides the rest, and gives every star the same sprite chosen by
    /// transcendence. Example: grade 3, transcendence 2 shows stars 0–2, and all six use
    /// "ui_star_grade_003". Transcendence 0, or any value above 3, falls back to
    /// "ui_star_grade_001". A grade above 6 shows all six stars, and zero or less shows none.
    /// </summary>
    private void SetGrade(int grade, int baseGrade, int transcendence)
    {
        for (int i = 0; i < 6; i++)
        {
            gradeSpr[i].gameObject.SetActive(i < grade);
        }
        
        // With hideInactive on, Reposition packs only the visible stars together. That is why the
        // active states are set before it runs.
        this.grid.enabled = true;
        this.grid.hideInactive = true;
        this.grid.Reposition();

        for (int i = 0; i < 6; i++)
        {
            switch (transcendence)
            {
                case 1:
                    gradeSpr[i].spriteName = "ui_star_grade_002";
                    break;
                case 2:
                    gradeSpr[i].spriteName = "ui_star_grade_003";
                    break;
                case 3:
                    gradeSpr[i].spriteName = "ui_star_grade_004";
                    break;
                default:
                    gradeSpr[i].spriteName = "ui_star_grade_001";
                    break;
            }
            
        }
    }

    /// <summary>
    /// Redraws the whole card from a hero. It calls Init first, so it can be the first call made on
    /// the card.
    /// </summary>
    protected void InvalidateHero(Hero mHero)
    {
        Init();
        this.slotSpr.spriteName = HERO_SLOT_SPRITENAME;
        this.iconTex.ItemIcon((int)(mHero.ID));
        backSpr.spriteName = Extensions.GetGradeSpriteName((int)(mHero.curGrade));
        string name = LocalizationData.Instance.GetWord(mHero.Data.nameCode);
        nameLab.text = name;
        // The name moves 10 units left when a "+N" strengthen text is shown in its child label.
        // Otherwise it stays centred at x 0.
        if ((int)(mHero.curStrength) == 0)
        {
            nameLab.transform.localPosition = new Vector3(0, -70, 0);
        }
        else
        {
            nameLab.transform.localPosition = new Vector3(-10, -70, 0);
        }
        upgradeLab.text = (int)(mHero.curStrength) == 0 ? string.Empty : string.Format("+{0}", (int)(mHero.curStrength));

        // A level of 0 hides the level label through alpha rather than disabling it. The old text
        // stays but is invisible.
        if ((int)(mHero.curLevel) == 0)
        {
            this.levelLab.alpha = 0;
        }
        else
        {
            this.levelLab.alpha = 1;
            this.levelLab.text = string.Format("Lv.{0}", mHero.curLevel);
        }

        this.elementSpr.spriteName = Extensions.GetElementSpriteName(mHero.Data.elementType, true);
        this.battleStyleSpr.spriteName = Extensions.GetBattleStyleSpriteName(mHero.Data.eClass);
        SetGrade((int)(mHero.curGrade), mHero.Data.grade, (int)(mHero.curTranscend));
        // The leader marker is always cleared here, and RenewHero turns it back on from
        // isLeaderOn. So RenewHero has to run after this method for leaders to show.
        this.leaderSpr.enabled = false;

        // Dispatch and Exploration lock dragging, while None, Training and Occupation allow it.
        // Only None hides the label. Any other adventure type leaves the label and drag state as
        // the previous hero left them.
        if (haveAdventure)
        {
            if (mHero.adventureType == AdventureType.None)
            {
                this.adventureLab.alpha = 0;
                this.dragItem.enabled = true;
            }
            else if (mHero.adventureType == AdventureType.Dispatch)
            {
                this.dragItem.enabled = false;
                this.adventureLab.alpha = 1;
                this.adventureLab.text = "파견";
            }
            else if (mHero.adventureType == AdventureType.Exploration)
            {
                this.dragItem.enabled = false;
                this.adventureLab.alpha = 1;
                this.adventureLab.text = "탐험";
            }
            else if (mHero.adventureType == AdventureType.Training)
            {
                this.dragItem.enabled = true;
                this.adventureLab.alpha = 1;
                this.adventureLab.text = "훈련";
            }
            else if (mHero.adventureType == AdventureType.Occupation)
            {
                this.dragItem.enabled = true;
                this.adventureLab.alpha = 1;
                this.adventureLab.text = "점령중";
            }
        }

        // When the hero has a transcend level, the level text moves to transLevelLab and levelLab
        // is disabled. A level of 0 there gives empty text. The alpha set above still applies once
        // levelLab is re-enabled.
        if (haveTransLevel)
        {
            if (mHero.curLevelTrans > 0)
            {
                transLevelLab.enabled = true;
                levelLab.enabled = false;
                transLevelLab.text = (int)(mHero.curLevel) == 0 ? string.Empty : string.Format("Lv.{0}", mHero.curLevel.ToString());
            }
            else
            {
                transLevelLab.enabled = false;
                levelLab.enabled = true;
            }
        }

        // The card is greyed and the lock sprite shown when the hero is equipped, is leader, or is
        // occupying. All three widgets use the same test, so they always agree.
        if (isGrayScale == true)
        {
            iconTex.GrayScale((mHero.isEquip || mHero.isLeaderOn || mHero.adventureType == AdventureType.Occupation) == true);
            backSpr.GrayScale((mHero.isEquip || mHero.isLeaderOn || mHero.adventureType == AdventureType.Occupation) == true);
            rockSpr.enabled = mHero.isEquip || mHero.isLeaderOn || mHero.adventureType == AdventureType.Occupation;
        }
    }

	/// <summary>
	/// Pet version of the redraw. The level is always hidden, the name is always centred, the
	/// adventure label is hidden, dragging is always allowed, and the card greys only when the pet
	/// is equipped.
	/// </summary>
	protected void InvalidatePet(Pet mPet)
	{
        Init();

        this.slotSpr.spriteName = PET_SLOT_SPRITENAME;
        this.iconTex.ItemIcon(mPet.GetNameCode());
        backSpr.spriteName = Extensions.GetGradeSpriteName((int)mPet.curGrade);
        string name = LocalizationData.Instance.GetWord(mPet.GetNameCode());
        nameLab.transform.localPosition = new Vector3(0, -70, 0);
        nameLab.text = name;
        this.levelLab.alpha = 0;
        this.elementSpr.spriteName = Extensions.GetElementSpriteName(mPet.Data.elementType, true);
        this.battleStyleSpr.spriteName = Extensions.GetBattleStyleSpriteName(mPet.Data.eBattleStyle);
        SetGrade((int)mPet.curGrade, mPet.Data.grade, (int)mPet.curTranscend);
        this.leaderSpr.enabled = false;

        if (haveAdventure)
        {
            this.adventureLab.alpha = 0;
            this.dragItem.enabled = true;
        }

        if(isGrayScale == true)
        {
            iconTex.GrayScale((mPet.isEquip) == true);
            backSpr.GrayScale((mPet.isEquip) == true);
            rockSpr.enabled = mPet.isEquip;
        }
	}

    protected void InvalidateEquipment(Equipment mEquipment)
    {
        Init();
    }

    protected void InvalidateSystemItem(ItemInfoData mSystemItem)
    {
        Init();
    }

    /// <summary>
    /// Shows the leader marker from isLeaderOn. It relies on leaderSpr having been resolved by an
    /// earlier Invalidate call.
    /// </summary>
    protected void RenewHero(Hero hero)
    {
        bool battle = false;
        if (Seat3UIManeger.IsInstance == true && hero.isSeat3 == true)
            battle = true;
        else if (Seat6UIManager.IsInstance == true && hero.isSeat6 == true)
            battle = true;
        else if (CombiUIManager.IsInstance == true && hero.isEquip == true)
            battle = true;

        bool leader = (hero.isLeaderOn);
        this.leaderSpr.enabled = leader;
    }

    protected void RenewPet(Pet pet)
    {
        if (isList == false) return;
        bool battle = false;
        if (Seat3UIManeger.IsInstance == true && pet.isSeat3 == true)
        {
            battle = true;
        }
        else if (Seat6UIManager.IsInstance == true && pet.isSeat6 == true)
        {
            battle = true;
        }
    }

    /// <summary>
    /// Needs haveSelect set and a prior Init; otherwise selectSpr is null.
    /// </summary>
    public void SetActiveSelect(bool active)
    {
        this.selectSpr.enabled = active;
    }

    #endregion
}
