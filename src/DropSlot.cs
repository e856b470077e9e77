/*
 * A draggable NGUI item for a hero or pet slot, identified by uid and iconType, that also acts as
 * a drop target. Under press-and-hold, Update starts a drag once the hold delay has passed.
 * StartDragging applies tutorial, dispatch and training guards. With cloneOnDrag, it makes a copy
 * from prefab or from this object and hands the live touch to it. A copy dropped on a DropSlot
 * assigns or clears heroes and pets through the HeroUIManager window, and OnDragDropEnd hides the
 * selection highlights. Init finds child objects by fixed paths once, InvaildateInfo fills the
 * info panel from the hero for uid, and SelectButton opens detail windows.
 */
using UnityEngine;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using System;



public class DropSlot : UIDragDropItem
{
    /// <summary>
    /// Seat this slot stands for. It is copied to the clone's UnitIconSlot.seatindex, so a later
    /// drop off the seat knows which seat to clear.
    /// </summary>
    public int seatIndex = -1;
    public E_UnitIconType iconType;

    /// <summary>
    /// Id of the hero or pet shown. 0 counts as empty: it blocks dragging when a prefab is set and
    /// makes SelectButton do nothing.
    /// </summary>
    public int uid;
    public bool isSeat;
    /// <summary>
    /// When set, the drag clone is built from this prefab and filled from uid. When null, the clone
    /// is a copy of this object placed at its own position.
    /// </summary>
    public GameObject prefab;

    /// <summary>
    /// Set by OnDrag and cleared by OnDragEnd, so Update does not call StartDragging again while
    /// drag events are arriving.
    /// </summary>
    private bool mIsDragging = false;

    public bool haveEquipEffect;
    public bool havePickEffect;
    public bool haveInfo;
    private GameObject infoObj;
    private UIGrid gradeGrid;
    /// <summary>
    /// Sized to MAX_GRADE_COUNT; Init fills one sprite for each child Info/GradeGrid/0 to
    /// Info/GradeGrid/5.
    /// </summary>
    private UISprite[] gradeSpr = new UISprite[MAX_GRADE_COUNT];
    private UISprite elementSpr;
    private UISprite battleStyleSpr;
    private UILabel nameLab;
    private UILabel upgradeLab;
    private GameObject equipEffect;
    private GameObject dragEffect;
    private GameObject pickEffect;
    private bool isInit;

    private const int MAX_GRADE_COUNT = 6;


    protected override void Awake()
    {
        // Sets a 0.2 second press-and-hold delay before the base class initializes.
        pressAndHoldDelay = 0.2f;
        base.Awake();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (haveEquipEffect)
        {
            if (equipEffect != null)
                equipEffect.SetActive(false);
        }
        // Only pickEffect is null-checked, because Init finds dragEffect together with it, so
        // after Init both are set, and before Init both are null.
        if (havePickEffect)
        {
            if (pickEffect != null)
            {
                pickEffect.SetActive(false);
                dragEffect.SetActive(false);
            }
        }
    }

    protected override void OnDrag(Vector2 delta)
    {
        base.OnDrag(delta);
        mIsDragging = true;
    }

    protected override void OnDragEnd()
    {
        base.OnDragEnd();
        mIsDragging = false;
    }

    protected override void Update()
    {
        // Replaces the base Update. Under PressAndHold, a press that has not yet become a drag
        // starts one once RealTime.time passes mDragStartTime.
        if (restriction == Restriction.PressAndHold && !mIsDragging && mPressed && !mDragging && mDragStartTime < RealTime.time)
            StartDragging();
    }


    protected override void OnDragDropStart()
    {
        // Init must run first, because the pick and drag effects below are looked up there.
        Init();

        base.OnDragDropStart();

        if (havePickEffect)
        {
            NonCreateSingleton<SoundManager>.Instance.PlayEffect("Effect_HeroClick");

            // Turning the pick effect off first makes it restart even if it is still active from a
            // previous drag.
            pickEffect.SetActive(false);
            pickEffect.SetActive(true);
            dragEffect.SetActive(true);
        }
    }


    public override void StartDragging()
    {
        // Slots that are not interactable never drag, and neither do empty prefab-backed slots
        // with uid 0.
        if (!interactable || (uid == 0 && prefab != null))
            return;

        // During a tutorial drag, only the slot named "2" can be dragged in Adventure_Mode_1, and
        // only the slot named "0" in PetEvolution or SkillBuff. Other tutorial parts apply no
        // filter.
        if (Globals.isUITutorialDrag)
        {
            if (Globals.curTutorialPart == UITutorialPart.Adventure_Mode_1)
            {
                if (!name.Equals("2"))
                    return;
            }
            else if (Globals.curTutorialPart == UITutorialPart.PetEvolution || Globals.curTutorialPart == UITutorialPart.SkillBuff)
            {
                if (!name.Equals("0"))
                    return;
            }
        }

        // In the dispatch or training screens, heroes flagged as unavailable can't be picked up.
        // This expects a UnitIconSlot with a hero on this object.
        if (BaseUIManager<DispatchUIManager>.IsInstance)
        {
            if (GetComponent<UnitIconSlot>().hero.ImpossibleDispatch)
                return;
        }
        else if (BaseUIManager<TrainingUIManager>.IsInstance)
        {
            if (GetComponent<UnitIconSlot>().hero.ImpossibleTraining)
                return;
        }

        if (!mDragging)
        {
            if (cloneOnDrag)
            {
                mPressed = false;

                // The touch point is turned from screen to viewport to world coordinates of the UI
                // camera, so the clone appears under the finger.
                var pos = (Vector3)UICamera.lastEventPosition;
                pos = UICamera.currentCamera.ScreenToViewportPoint(pos);
                pos = UICamera.currentCamera.ViewportToWorldPoint(pos);

                if (prefab == null)
                    pos = transform.position;

                // AddChild instantiates the copy, which gives it a name containing "Clone"; OnDrop
                // here and in DropHelper needs that name.
                GameObject drob = NGUITools.AddChild(transform.parent.gameObject, (prefab == null) ? gameObject : prefab);
                drob.transform.position = pos;
                drob.transform.localRotation = transform.localRotation;
                drob.transform.localScale = transform.localScale;

                drob.SetActive(true);
                // A prefab clone starts blank, so it is filled from the hero or pet data for uid
                // and given this slot's seat.
                if (prefab != null)
                {
                    UnitIconSlot icon = drob.GetComponent<UnitIconSlot>();
                    if (iconType == E_UnitIconType.Hero)
                    {
                        if (icon != null)
                        {
                            icon.InvalidateHero(HeroDataHelper.Instance.GetHero(uid));
                            icon.seatindex = seatIndex;
                        }
                    }
                    else if (iconType == E_UnitIconType.Pet)
                    {
                        if (icon != null)
                        {
                            icon.InvalidatePet(PetDataHelper.Instance.GetPet(uid));
                            icon.seatindex = seatIndex;
                        }
                    }
                }

                // Turns on the hero window's selection highlight for the dragged type;
                // OnDragDropEnd turns both highlights off again.
                if (iconType == E_UnitIconType.Hero)
                {
                    if (BaseUIManager<HeroUIManager>.IsInstance)
                        BaseUIManager<HeroUIManager>.Instance.window.SetActiveSelectHero(true);
                }
                else if (iconType == E_UnitIconType.Pet)
                {
                    if (BaseUIManager<HeroUIManager>.IsInstance)
                        BaseUIManager<HeroUIManager>.Instance.window.SetActiveSelectPet(true);
                }

                // Immediately select the new object and activate it
                if (mTouch != null ? mTouch.pressed == gameObject : false)
                {
                    mTouch.current = drob;
                    mTouch.pressed = drob;
                    mTouch.dragged = drob;
                    mTouch.last = drob;
                }

                // The clone must carry a DropSlot. It is put straight into the pressed and
                // dragging state, then Start, OnClone and OnDragDropStart run in that order, so it
                // is set up before the drag begins.
                var dds = drob.GetComponent<DropSlot>();
                dds.mTouch = mTouch;
                dds.mPressed = true;
                dds.mDragging = true;

                dds.Start();
                dds.OnClone((prefab == null) ? gameObject : prefab);
                dds.OnDragDropStart();

                if (UICamera.currentTouch == null)
                {
                    UICamera.currentTouch = mTouch;
                }

                // The original gives up the touch and its hover state, so only the clone responds
                // from here on.
                mTouch = null;
                OnPress(false);

                UICamera.Notify(gameObject, "OnHover", false);
            }
            else
            {
                // Without cloning, this object itself is dragged.
                mDragging = true;
                OnDragDropStart();
            }
        }
    }

    private void OnDrop(GameObject go)
    {
        Init();

        // Only dragged copies are accepted, the same name check DropHelper uses.
        if (go.name.Contains("Clone") == false)
            return;

        UnitIconSlot slot = go.GetComponent<UnitIconSlot>();

        if (slot != null)
        {
            // On a seat, a hero goes to seatIndex and a pet to the hero window's pet seat. During
            // a tutorial drag, heroes are accepted only on the slot named "2". The first accepted
            // drop ends the tutorial drag, unlocks clicks and shows the unclick mask.
            if (isSeat)
            {
                if (slot.iconType == E_UnitIconType.Hero)
                {
                    if (Globals.isUITutorialDrag)
                    {
                        if (name.Equals("2"))
                        {
                            Globals.isUITutorialDrag = false;
                            Globals.isUITutorialClickLock = false;

                            BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.SetActiveUnclickMask(true);
                        }
                        else
                            return;
                    }

                    BaseUIManager<HeroUIManager>.Instance.window.SetHero((int)slot.hero.NetID, seatIndex);
                }
                else
                {
                    if (Globals.isUITutorialDrag)
                    {
                        Globals.isUITutorialDrag = false;
                        Globals.isUITutorialClickLock = false;

                        BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.SetActiveUnclickMask(true);
                    }

                    BaseUIManager<HeroUIManager>.Instance.window.SetPet((int)slot.pet.NetID);
                }
            }
            else
            {
                // Dropping onto a non-seat slot removes a seated icon by passing id 0 for its
                // seat. Icons with no seat (seatindex below 0) are ignored.
                if (slot.seatindex < 0)
                    return;

                if (slot.iconType == E_UnitIconType.Hero)
                    BaseUIManager<HeroUIManager>.Instance.window.SetHero(0, slot.seatindex);
                else
                    BaseUIManager<HeroUIManager>.Instance.window.SetPet(0);
            }

            return;
        }

        // A plain UnitIcon drop only gives feedback: a matching type plays the equip sound and
        // restarts the equip effect that Init found when haveEquipEffect is set.
        UnitIcon icon = go.GetComponent<UnitIcon>();
        if (icon != null)
        {
            if (iconType != icon.UnitIconType)
                return;

            if (haveEquipEffect)
            {
                NonCreateSingleton<SoundManager>.Instance.PlayEffect("Effect_HeroEquip");

                equipEffect.SetActive(false);
                equipEffect.SetActive(true);
            }

            return;
        }
    }

    protected override void OnDragDropEnd()
    {
        // Hides both highlights, whichever type was dragged, before the base class ends the drag.
        if (BaseUIManager<HeroUIManager>.IsInstance)
        {
            BaseUIManager<HeroUIManager>.Instance.window.SetActiveSelectHero(false);
            BaseUIManager<HeroUIManager>.Instance.window.SetActiveSelectPet(false);
        }

        base.OnDragDropEnd();
    }


    public void SelectButton()
    {
        // Empty slots, and any slot while the tutorial click lock is on, do nothing.
        if (uid == 0)
            return;

        if (Globals.isUITutorialClickLock)
            return;

        if (iconType == E_UnitIconType.Hero)
        {
            // The detail request finishes asynchronously; the window is filled in the callback
            // from the hero cached for uid.
            HeroDataHelper.Instance.GetHeroDetailInfo(uid, () => {
                Hero hero = HeroDataHelper.Instance.GetHero(uid);

                BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetHeroInfo(hero, false);

                System.Collections.Generic.List<Hero> list = new System.Collections.Generic.List<Hero>();
                list.Clear();
                int teamindex = BaseUIManager<HeroUIManager>.Instance.window.teamIndex;

                // Team index 3 reads the five entries of teamSixInfo; any other index reads the
                // first three entries of that team. Zero entries are empty and skipped, so team 0
                // holding [12, 0, 7] gives a list of two heroes.
                if (teamindex != 3)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (GameDataManager.Instance.userInfo.GetTeamInfo(teamindex).EquipHeroList[i] != 0)
                            list.Add(HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.GetTeamInfo(teamindex).EquipHeroList[i]));
                    }
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        if (GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i] != 0)
                            list.Add(HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.teamSixInfo.EquipHeroList[i]));
                    }
                }

                BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetPageList(list, teamindex);
            });
        }
        else if (iconType == E_UnitIconType.Pet)
        {
            PetDataHelper.Instance.GetPetDetailInfo(uid, () => {
                Pet pet = PetDataHelper.Instance.GetPet(uid);

                BaseUIManager<PetSelectionUIManager>.Instance.petSelectionWindow.ShowWindow(pet);
            });
        }
    }

    private void Init()
    {
        // Runs once per component. Child lookups use fixed paths under this transform and throw if
        // a flagged child is missing.
        if (isInit)
            return;

        isInit = true;

        Transform thisTrans = this.transform;

        if (haveInfo)
        {
            infoObj = thisTrans.Find("Info").gameObject;
            gradeGrid = thisTrans.Find("Info/GradeGrid").GetComponent<UIGrid>();
            for (int i = 0; i < MAX_GRADE_COUNT; i++)
                gradeSpr[i] = thisTrans.Find(string.Format("Info/GradeGrid/{0}", i)).GetComponent<UISprite>();
            elementSpr = thisTrans.Find("Info/Element").GetComponent<UISprite>();
            battleStyleSpr = thisTrans.Find("Info/Element/BattleStyle").GetComponent<UISprite>();
            nameLab = thisTrans.Find("Info/Name").GetComponent<UILabel>();
            upgradeLab = thisTrans.Find("Info/Name/Label").GetComponent<UILabel>();
        }
        if (haveEquipEffect)
            equipEffect = thisTrans.Find("Effect").gameObject;
        if (havePickEffect)
        {
            dragEffect = thisTrans.Find("DragEffect").gameObject;
            pickEffect = thisTrans.Find("PickEffect").gameObject;
        }
    }

    /// <summary>
    /// Refreshes the info panel for uid; does nothing unless haveInfo is set.
    /// </summary>
    public void InvaildateInfo()
    {
        if (!haveInfo)
            return;

        Init();

        Hero hero = HeroDataHelper.Instance.GetHero(uid);

        // When no hero is cached for uid, the panel is hidden rather than left with old values.
        if (hero == null)
        {
            infoObj.SetActive(false);
            return;
        }
        else
            infoObj.SetActive(true);

        Extensions.SetGrade(gradeSpr, gradeGrid, hero.curGrade, hero.curTranscend);

        elementSpr.spriteName = hero.Data.elementType.GetElementSpriteName();
        battleStyleSpr.spriteName = hero.Data.eClass.GetBattleStyleSpriteName();
        // A hero at level 12 with curStrength 3 gives "Lv.12 " plus the localized name, and "+3";
        // strength 0 leaves the upgrade label empty.
        nameLab.text = string.Format("Lv.{0} {1}", hero.curLevel, LocalizationData.Instance.GetWord((int)hero.ID));
        upgradeLab.text = hero.curStrength == 0 ? string.Empty : string.Format("+{0}", hero.curStrength);
    }
}
