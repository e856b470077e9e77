/*
 * Runs a scripted tutorial overlay. A list of actions is fetched for a tutorial part, and a
 * coroutine executes them in order. Most actions show a highlighted area, hint, tooltip or mask,
 * then poll a shared flag in Globals every frame until it turns false. Init must run first,
 * because every other member uses the child objects it caches. RenewClickArea moves anchor
 * transforms that the viewport, select frame and hand follow, and it also publishes the resolved
 * click rectangle to Globals. Click sends input either to a guided hero move or to advancing the
 * tooltip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SealManager;
using Sfs2X.Entities.Data;

public class TutorialWindow : MonoBehaviour
{
	private UISprite maskSpr = null;
    private GameObject unclickMaskObj = null;
	private GameObject tooltipObj = null;
	private UILabel tooltipLab = null;
	private TypewriterEffect tooltipEffect = null;
	private GameObject areaObj = null;
	private UIViewport areaCameraView = null;
	private UISprite selectSpr = null;
	private UIWidget handWid = null;

	/// <summary>
	/// Four hint bubbles around the hand, in the order top-left, top-right, bottom-left,
	/// bottom-right. The apply methods index them with the action's hintAnchor cast to int.
	/// </summary>
	private HintSlot[] hintSlots = new HintSlot[4];
	/// <summary>
	/// areaAnchor positions the camera viewport; clickAnchor positions the select frame, the hand
	/// and the click rectangle stored in Globals.
	/// </summary>
	private TutorialAnchor areaAnchor = null;
	private TutorialAnchor clickAnchor = null;
    /// <summary>
    /// Tooltip icons Icon0 and Icon1. ApplySetActiveToolTip alternates which one is visible through
    /// isProfile.
    /// </summary>
    private GameObject[] profileObj = new GameObject[2];

	/// <summary>
	/// ApplyIndicate converts IngameTutorialAction.customInt to this enum with Constant.ToEnum.
	/// Value 1 targets hero grid slot Hero0 and value 2 targets Hero1.
	/// </summary>
	public enum IndicateType
	{
		SelectedHero = 1,
		SelectedHero2 = 2,
	}

    private Camera uiCamera = null;
    private MiniTooltipSlot miniToolTip = null;
	/// <summary>
	/// Replaced as a whole by either StartUITutorial overload and read only by C_UITutorial.
	/// </summary>
	private List<UITutorialAction> curTutorialList = new List<UITutorialAction>();

	private Transform indicateTran0 = null;
	private Transform indicateTran1 = null;
	private TweenScale indicateScale0 = null;
	private TweenScale indicateScale1 = null;
    /// <summary>
    /// Flipped on every shown tooltip, so consecutive tooltips alternate icons. It keeps its value
    /// between tutorial sequences for as long as this component lives.
    /// </summary>
    private bool isProfile = false;

    /// <summary>
    /// Set true when a tooltip appears; ApplySetActiveToolTip waits until ToolTipButtonClick sets
    /// it back to false.
    /// </summary>
    public bool tooltipClickEvent = false;

	/// <summary>
	/// Wraps one hint bubble and its child "Label". Invalidate activates the bubble and fills it
	/// with the localized string for the given index.
	/// </summary>
	public class HintSlot
	{
		public GameObject cachedObj = null;
		public UILabel hintLab = null;
		public HintSlot(Transform t)
		{
			this.cachedObj = t.gameObject;
			this.hintLab = t.Find("Label").GetComponent<UILabel>();
		}

		public void Invalidate(int idx)
		{
			this.cachedObj.SetActive(true);
			this.hintLab.text = LocalizationData.Instance.GetString(idx);
		}
	}

	/// <summary>
	/// Holds a top-left/bottom-right transform pair for each of the Center, Top and Bottom layouts.
	/// Only the pair matching an action's anchor type is moved and used.
	/// </summary>
	public class TutorialAnchor
	{
		public Transform centerTopLeft = null;
		public Transform centerBottomRight = null;

		public Transform topTopLeft = null;
		public Transform topBottomRight = null;

		public Transform bottomTopLeft = null;
		public Transform bottomBottomRight = null;

		public TutorialAnchor(Transform t)
		{
			this.centerTopLeft = t.Find("Center/TopLeft");
			this.centerBottomRight = t.Find("Center/BottomRight");

			this.topTopLeft = t.Find("Top/TopLeft");
			this.topBottomRight = t.Find("Top/BottomRight");

			this.bottomTopLeft = t.Find("Bottom/TopLeft");
			this.bottomBottomRight = t.Find("Bottom/BottomRight");
		}
	}

    private LocalizeHelper localHelper = null;

	#region Init

    /// <summary>
    /// Caches all child objects by path and builds the hint slots and both anchor sets. It then
    /// initialises the mini tooltip and localizes the window's labels.
    /// </summary>
    public void Init()
	{
		Transform t = this.transform;
		this.maskSpr = t.Find("Mask").GetComponent<UISprite>();
        this.unclickMaskObj = t.Find("UnclickMask").gameObject;
		this.tooltipObj = t.Find("Bottom/Tooltip").gameObject;
		this.tooltipLab = t.Find("Bottom/Tooltip/Label").GetComponent<UILabel>();
		this.tooltipEffect = this.tooltipLab.GetComponent<TypewriterEffect>();

		this.areaObj = t.Find("Area").gameObject;
		this.areaCameraView = t.Find("Area/Camera").GetComponent<UIViewport>();
		this.selectSpr = t.Find("Area/Select").GetComponent<UISprite>();
		this.handWid = t.Find("Area/Hand").GetComponent<UIWidget>();
		
		this.hintSlots[0] = new HintSlot(t.Find("Area/Hand/Hint/TopLeft"));
		this.hintSlots[1] = new HintSlot(t.Find("Area/Hand/Hint/TopRight"));
		this.hintSlots[2] = new HintSlot(t.Find("Area/Hand/Hint/BottomLeft"));
		this.hintSlots[3] = new HintSlot(t.Find("Area/Hand/Hint/BottomRight"));

		this.areaAnchor = new TutorialAnchor(t.Find("Area/AreaAnchor"));
		this.clickAnchor = new TutorialAnchor(t.Find("Area/ClickAnchor"));

        // The UI camera is looked up under UIBase.UIROOT, which creates the root from Resources if
        // none has been assigned yet.
        this.uiCamera = UIBase.UIROOT.transform.Find("Camera").GetComponent<Camera>();

        this.miniToolTip = t.Find("Bottom/MiniTooltip").GetComponent<MiniTooltipSlot>();
        this.miniToolTip.Init();

		this.indicateTran0 = t.Find("Indicate/0");
		this.indicateTran1 = t.Find("Indicate/1");
		this.indicateScale0 = this.indicateTran0.GetComponent<TweenScale>();
		this.indicateScale1 = this.indicateTran1.GetComponent<TweenScale>();

        for (int i = 0; i < this.profileObj.Length; i++)
        {
            this.profileObj[i] = t.Find(string.Format("Bottom/Tooltip/Icon{0}", i)).gameObject;
        }

        this.localHelper = GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

    public void ShowWindow()
    {
        this.gameObject.SetActive(true);
    }

	#endregion

	/// <summary>
	/// Local tooltip positions, one per pivot type; only the y coordinate differs between them.
	/// </summary>
	private readonly Vector3 TOOLTIP_NONE_PIVOT_POS = new Vector3(0.0f, 89.0f, 0.0f);
	private readonly Vector3 TOOLTIP_MIDDLE_PIVOT_POS = new Vector3(0.0f, 185.0f, 0.0f);
	private readonly Vector3 TOOLTIP_TOP_PIVOT_POS = new Vector3(0.0f, 310.0f, 0.0f);
	private readonly Vector3 TOOLTIP_NPCTALK_PIVOT_POS = new Vector3(0.0f, 233.0f, 0.0f);
	private readonly Vector3 TOOLTIP_UP_PIVOT_POS = new Vector3(0.0f, 360.0f, 0.0f);

	#region UITutorial
	public void OnCompleteType()
	{

	}

	/// <summary>
	/// Passes the restart flag to TutorialData to pick the action list. Unlike the other overload
	/// it leaves Globals.curTutorialPart unchanged. The battle button slot is refreshed after
	/// isUITutorial is set, so it sees the tutorial as running.
	/// </summary>
	public void StartUITutorial(bool restart)
	{
		this.curTutorialList.Clear();
		this.curTutorialList = TutorialData.Instance.GetUITutorialListFromPart(restart);
		Globals.isUITutorial = true;
		
		if (BattleUIManager.IsInatance)
		{
			BattleUIManager.Instance.battleWindow.buttonSlot.Invalidate();
		}
		
		this.ApplyInit();
		StartCoroutine(C_UITutorial());
	}

	/// <summary>
	/// Sets Globals.curTutorialPart, which the progress report in C_UITutorial and the next/end
	/// actions read. The first-completion part also fires a first-time-experience event.
	/// </summary>
	public void StartUITutorial(UITutorialPart part)
	{
		this.curTutorialList.Clear();
		this.curTutorialList = TutorialData.Instance.GetUITutorialListFromPart(part);
		Globals.isUITutorial = true;
		Globals.curTutorialPart = part;

        if (part == UITutorialPart.Tutorial_Complete_1)
        {
            NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("TutorialStart");
        }

		this.ApplyInit();
		StartCoroutine(C_UITutorial());
	}

	/// <summary>
	/// Executes the actions in list order. Waiting actions are wrapped in a nested StartCoroutine
	/// and yielded, so the next action starts only after they finish. Instant actions run and fall
	/// straight through to the progress check.
	/// </summary>
	private IEnumerator C_UITutorial()
	{
		for (int i=0; i<this.curTutorialList.Count; i++)
		{
			UITutorialAction action = this.curTutorialList[i];

			switch (action.type)
			{
				case UITutorialActionType.SetActiveToolTip:		yield return StartCoroutine(this.ApplySetActiveToolTip(action)); break;
			case UITutorialActionType.ClickArea:			yield return StartCoroutine(this.ApplyClickArea(action)); break;
				// yield break ends this sequence at once. The sendServer check is skipped for this
				// action and any later actions are never run, because ApplyNextTutorial starts a
				// fresh sequence.
				case UITutorialActionType.NextTutorial:			ApplyNextTutorial(action); yield break;
                case UITutorialActionType.DragHero:                 yield return StartCoroutine(this.ApplyDragHero(action)); break;
                case UITutorialActionType.DragPet:                  yield return StartCoroutine(this.ApplyDragPet(action)); break;
                case UITutorialActionType.WaitClear:                yield return StartCoroutine(this.ApplyWaitClear(action)); break;
                case UITutorialActionType.WaitObtain:               yield return StartCoroutine(this.ApplyWaitObtain(action)); break;
                case UITutorialActionType.ShowArea:                 ApplyShowArea(action); break;
                case UITutorialActionType.HideArea:                 ApplyHideArea(action); break;
                case UITutorialActionType.EndTutorial:              ApplyEndTutorial(action); break;
				case UITutorialActionType.HoldTime:					yield return StartCoroutine(ApplyHoldTime(action)); break;
                case UITutorialActionType.ShortcutHold:             yield return StartCoroutine(this.ApplyShortcutHold(action)); break;
                case UITutorialActionType.SetActiveMask:            ApplySetActiveMask(action); break;
			}
			
			// Reports progress with key "1" set to the current part plus one as a byte. For
			// example, part value 3 sends 4. Two adventure-mode parts also fire a
			// first-time-experience event before sending.
			if (action.sendServer)
			{
                SFSObject obj = SFSObject.NewInstance();
                obj.PutByte("1", (byte)(Globals.curTutorialPart + 1));

				if (Globals.curTutorialPart == UITutorialPart.Adventure_Mode_1)
                {
                    NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("EkaPlacementComplete");
                } 
                else if (Globals.curTutorialPart == UITutorialPart.Adventure_Mode_2)
                {
                    NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("SilonForest1-1StartComplete");
                }

				Protocol.TutorialProgress.Send(obj);
			}
		}
	}

	/// <summary>
	/// Resets the overlay before a sequence by hiding the tooltip, area and every hint. It points
	/// the viewport at the UI camera, so the highlighted region shows the UI.
	/// </summary>
	public void ApplyInit()
	{
		this.tooltipObj.SetActive(false);
		this.areaObj.SetActive(false);

		this.AllDeactiveHintObj();
		this.areaCameraView.sourceCamera = this.uiCamera;
	}

	/// <summary>
	/// Disables the mask so the whole screen can be used, waits until
	/// Globals.isTutorialShortcutHold turns false, then restores the mask.
	/// </summary>
	private IEnumerator ApplyShortcutHold(UITutorialAction action)
	{
		this.SetActiveMask(false);
		Globals.isTutorialShortcutHold = true;

		while (Globals.isTutorialShortcutHold)
		{
			yield return null;
		}

		this.SetActiveMask(true);
	}

	/// <summary>
	/// Earliest Time.time at which a tooltip click counts, set half a second after a tooltip
	/// appears.
	/// </summary>
	private float toolTipClickTimer = 0.0f;
	/// <summary>
	/// When tooltipActive is set, places the tooltip by pivot, restarts the typewriter and sets the
	/// localized text. It then plays the cut-scene sound keyed by the same string index and waits
	/// for tooltipClickEvent to become false. Hiding returns immediately and stops that sound.
	/// </summary>
	private IEnumerator ApplySetActiveToolTip(UITutorialAction action)
	{
		if (action.tooltipActive)
		{
			this.toolTipClickTimer = Time.time + 0.5f;

			this.tooltipObj.SetActive(true);
			switch (action.tooltipPivot)
			{
				case UITutorialToolTipPivotType.None:		tooltipObj.transform.localPosition = this.TOOLTIP_NONE_PIVOT_POS; break;
				case UITutorialToolTipPivotType.Middle:		tooltipObj.transform.localPosition = this.TOOLTIP_MIDDLE_PIVOT_POS; break;
				case UITutorialToolTipPivotType.Top:		tooltipObj.transform.localPosition = this.TOOLTIP_TOP_PIVOT_POS; break;
				case UITutorialToolTipPivotType.NPCTalk:	tooltipObj.transform.localPosition = this.TOOLTIP_NPCTALK_PIVOT_POS; break;
				case UITutorialToolTipPivotType.Up:			tooltipObj.transform.localPosition = this.TOOLTIP_UP_PIVOT_POS; break;
			}

			this.tooltipEffect.ResetToBeginning();
			this.tooltipLab.text = LocalizationData.Instance.GetString(action.tooltipStrIdx);
			NonCreateSingleton<SoundManager>.Instance.PlayCutSceneSound(action.tooltipStrIdx.ToString());
            // isProfile starts false, so the first tooltip shows Icon0, the second Icon1, and so
            // on.
            this.isProfile = !this.isProfile;
            this.profileObj[0].SetActive(this.isProfile);
            this.profileObj[1].SetActive(!this.isProfile);
			this.tooltipClickEvent = true;
            while (this.tooltipClickEvent)
			{
				yield return null;
			}
		}
		else
		{
			this.tooltipObj.SetActive(false);
			NonCreateSingleton<SoundManager>.Instance.StopCutSceneSound();
		}
	}

	private void ApplySetActiveMask(UITutorialAction action)
	{
		// The action's tooltipActive field is reused here as the on/off switch for the mask.
		this.SetActiveMask(action.tooltipActive);
	}

	private IEnumerator ApplyHoldTime(UITutorialAction action)
	{
		// The hint string index field is used as the wait length in seconds; a value of 2 holds
		// for two seconds.
		yield return new WaitForSeconds(action.hintStrIdx);
	}

	/// <summary>
	/// Shows the area, hides the unclickable mask and shows at most one hint. It sets
	/// Globals.isUITutorialClick, lays out the highlight, then waits until that flag is false
	/// before hiding the area.
	/// </summary>
	private IEnumerator ApplyClickArea(UITutorialAction action)
	{
		this.areaObj.SetActive(true);
		this.SetActiveUnclickMask(false);
		this.AllDeactiveHintObj();

		// hintAnchor is cast straight to an index into hintSlots, so its value must be 0 to 3.
		if (action.hintActive)
			this.hintSlots[(int)action.hintAnchor].Invalidate(action.hintStrIdx);

		Globals.isUITutorialClick = true;
		RenewClickArea(action.areaAnchor, action.areaTopLeft, action.areaBottomRight,
					   action.clickTopLeft, action.clickBottomRight, action.hideFrame);

		while (Globals.isUITutorialClick)
		{
			yield return null;
		}

		this.areaObj.SetActive(false);
	}

	/// <summary>
	/// Ingame variant of the click step; it always shows the select frame, because hideSelect is
	/// passed as false.
	/// </summary>
	public IEnumerator ApplyClickArea(IngameTutorialAction action)
	{
		this.areaObj.SetActive(true);
		this.SetActiveUnclickMask(false);
		this.AllDeactiveHintObj();

		if (action.hintActive)
			this.hintSlots[(int)action.hintAnchor].Invalidate(action.hintStrIdx);

		Globals.isUITutorialClick = true;
		RenewClickArea(action.areaAnchor, action.areaTopLeft, action.areaBottomRight,
					   action.clickTopLeft, action.clickBottomRight, false);

		while (Globals.isUITutorialClick)
		{
			yield return null;
		}

		this.areaObj.SetActive(false);
	}

	/// <summary>
	/// Same flow as a click step, but hides the select frame and waits on
	/// Globals.tutorialSelectMoveEvent instead.
	/// </summary>
	public IEnumerator ApplySelectMove(IngameTutorialAction action)
	{
		this.areaObj.SetActive(true);
		this.SetActiveUnclickMask(false);
		this.AllDeactiveHintObj();

		if (action.hintActive)
			this.hintSlots[(int)action.hintAnchor].Invalidate(action.hintStrIdx);

		Globals.tutorialSelectMoveEvent = true;
		RenewClickArea(action.areaAnchor, action.areaTopLeft, action.areaBottomRight,
					   action.clickTopLeft, action.clickBottomRight, true);

		while (Globals.tutorialSelectMoveEvent)
		{
			yield return null;
		}

		this.areaObj.SetActive(false);
	}

	/// <summary>
	/// Same as ApplySelectMove, but waits on Globals.tutorialSelectMoveAllEvent.
	/// </summary>
	public IEnumerator ApplySelectMoveAll(IngameTutorialAction action)
	{
		this.areaObj.SetActive(true);
		this.SetActiveUnclickMask(false);
		this.AllDeactiveHintObj();

		if (action.hintActive)
			this.hintSlots[(int)action.hintAnchor].Invalidate(action.hintStrIdx);

		Globals.tutorialSelectMoveAllEvent = true;
		RenewClickArea(action.areaAnchor, action.areaTopLeft, action.areaBottomRight,
					   action.clickTopLeft, action.clickBottomRight, true);

		while (Globals.tutorialSelectMoveAllEvent)
		{
			yield return null;
		}

		this.areaObj.SetActive(false);
	}

	/// <summary>
	/// Shows a card with the icon and name of the third entry in the hero window's HeroList, so
	/// that list needs at least three heroes. It sets the drag and click-lock flags and waits for
	/// isUITutorialDrag to turn false. It then hides the area and the card but leaves the
	/// click-lock flag as it is.
	/// </summary>
	private IEnumerator ApplyDragHero(UITutorialAction action)
	{
		this.areaObj.SetActive(true);
        this.SetActiveUnclickMask(false);

		Hero hero = BaseUIManager<HeroUIManager>.Instance.window.HeroList[2];
		this.transform.Find("Obj/Bottom/0").gameObject.SetActive(true);
        this.transform.Find("Obj/Bottom/0/1/Icon").GetComponent<UITexture>().ItemIcon((int)hero.ID);
		this.transform.Find("Obj/Bottom/0/1/Name").GetComponent<UILabel>().text = hero.Name;

		this.AllDeactiveHintObj();

		if (action.hintActive)
			this.hintSlots[(int)action.hintAnchor].Invalidate(action.hintStrIdx);

		Globals.isUITutorialDrag = true;
		Globals.isUITutorialClickLock = true;
		RenewClickArea(action.areaAnchor, action.areaTopLeft, action.areaBottomRight, action.clickTopLeft, action.clickBottomRight, false);

		while (Globals.isUITutorialDrag)
		{
			yield return null;
		}

		this.areaObj.SetActive(false);
		this.transform.Find("Obj/Bottom/0").gameObject.SetActive(false);
	}

	/// <summary>
	/// Pet counterpart of ApplyDragHero. It uses the first entry of PetList and the card under
	/// Obj/Bottom/1.
	/// </summary>
	private IEnumerator ApplyDragPet(UITutorialAction action)
	{
		this.areaObj.SetActive(true);
        this.SetActiveUnclickMask(false);

		Pet pet = BaseUIManager<HeroUIManager>.Instance.window.PetList[0];
		this.transform.Find("Obj/Bottom/1").gameObject.SetActive(true);
		this.transform.Find("Obj/Bottom/1/1/Icon").GetComponent<UITexture>().ItemIcon((int)pet.ID);
        this.transform.Find("Obj/Bottom/1/1/Name").GetComponent<UILabel>().text = pet.Name;

		this.AllDeactiveHintObj();

		if (action.hintActive)
			this.hintSlots[(int)action.hintAnchor].Invalidate(action.hintStrIdx);

		Globals.isUITutorialDrag = true;
		Globals.isUITutorialClickLock = true;
		RenewClickArea(action.areaAnchor, action.areaTopLeft, action.areaBottomRight, action.clickTopLeft, action.clickBottomRight, false);

		while (Globals.isUITutorialDrag)
		{
			yield return null;
		}
		
		this.areaObj.SetActive(false);
		this.transform.Find("Obj/Bottom/1").gameObject.SetActive(false);
	}

    /// <summary>
    /// Lifts both masks while waiting for Globals.isUITutorialWaitClear to turn false, then turns
    /// both on again regardless of their earlier state.
    /// </summary>
    private IEnumerator ApplyWaitClear(UITutorialAction action)
    {
        this.SetActiveMask(false);
        this.SetActiveUnclickMask(false);
        Globals.isUITutorialWaitClear = true;

        while (Globals.isUITutorialWaitClear)
        {
            yield return null;
        }

        this.SetActiveMask(true);
        this.SetActiveUnclickMask(true);
    }

    /// <summary>
    /// Same as ApplyWaitClear, keyed on Globals.isUITutorialWaitObtain.
    /// </summary>
    private IEnumerator ApplyWaitObtain(UITutorialAction action)
    {
        this.SetActiveMask(false);
        this.SetActiveUnclickMask(false);
        Globals.isUITutorialWaitObtain = true;

        while (Globals.isUITutorialWaitObtain)
        {
            yield return null;
        }

        this.SetActiveMask(true);
        this.SetActiveUnclickMask(true);
    }

	private void AllDeactiveHintObj()
	{
		for (int i=0; i<this.hintSlots.Length; i++)
		{
			this.hintSlots[i].cachedObj.SetActive(false);
		}
	}

	/// <summary>
	/// hideSelect only disables the frame sprite, while hideHand deactivates the hand object. For a
	/// known anchor type, InitAnchor first moves that layout's transforms, and the viewport, frame
	/// and hand are then bound to those same transforms. For any other anchor value, only the two
	/// visibility changes happen.
	/// </summary>
	public void RenewClickArea(UITutorialAnchorType anchor, Vector2 areaTopLeft, Vector2 areaBottomRight,
		                       Vector2 clickTopLeft, Vector2 clickBottomRight, bool hideSelect = false, bool hideHand = false)
	{
		this.selectSpr.enabled = !hideSelect;
		this.handWid.gameObject.SetActive(!hideHand);

		if (anchor == UITutorialAnchorType.Center)
		{
			this.InitAnchor(anchor, areaTopLeft, areaBottomRight, clickTopLeft, clickBottomRight);

			this.SetViewport(this.areaAnchor.centerTopLeft, this.areaAnchor.centerBottomRight);
			this.SetSelectAnchor(this.clickAnchor.centerTopLeft, this.clickAnchor.centerBottomRight);
			this.SetHandAnchor(this.clickAnchor.centerBottomRight);
		}
		else if (anchor == UITutorialAnchorType.Top)
		{
			this.InitAnchor(anchor, areaTopLeft, areaBottomRight, clickTopLeft, clickBottomRight);

			this.SetViewport(this.areaAnchor.topTopLeft, this.areaAnchor.topBottomRight);
			this.SetSelectAnchor(this.clickAnchor.topTopLeft, this.clickAnchor.topBottomRight);
			this.SetHandAnchor(this.clickAnchor.topBottomRight);
		}
		else if (anchor == UITutorialAnchorType.Bottom)
		{
			this.InitAnchor(anchor, areaTopLeft, areaBottomRight, clickTopLeft, clickBottomRight);
			
			this.SetViewport(this.areaAnchor.bottomTopLeft, this.areaAnchor.bottomBottomRight);
			this.SetSelectAnchor(this.clickAnchor.bottomTopLeft, this.clickAnchor.bottomBottomRight);
			this.SetHandAnchor(this.clickAnchor.bottomBottomRight);
		}
	}

	/// <summary>
	/// Advances the part by one, then asks GameManager to start the UI tutorial again with restart
	/// false. The current sequence stops through the yield break in C_UITutorial.
	/// </summary>
	private void ApplyNextTutorial(UITutorialAction action)
	{
		Globals.curTutorialPart += 1;
		NonCreateSingleton<GameManager>.Instance.StartUITutorial(false);
	}

	/// <summary>
	/// For the Mail_1 part, first opens the level popup with argument 1. It then clears
	/// isUITutorial and destroys the tutorial UI through its manager.
	/// </summary>
	private void ApplyEndTutorial(UITutorialAction action)
	{
		if (Globals.curTutorialPart == UITutorialPart.Mail_1)
		{
			BaseUIManager<PopupUIManager>.Instance.spoonLevelPopup.ShowWindow(1);
		}

		Globals.isUITutorial = false;
		BaseUIManager<TutorialUIManager>.Instance.DestroyUI();
	}

	/// <summary>
	/// Shows and lays out the area without waiting and always hides the hand, so the sequence moves
	/// on immediately.
	/// </summary>
	private void ApplyShowArea(UITutorialAction action)
	{
		this.areaObj.SetActive(true);
		RenewClickArea(action.areaAnchor, action.areaTopLeft, action.areaBottomRight,
					   action.clickTopLeft, action.clickBottomRight, action.hideFrame, true);
	}

	private void ApplyHideArea(UITutorialAction action)
	{
		this.areaObj.SetActive(false);
	}

	#endregion

	#region Event
	/// <summary>
	/// With customBool set, shows indicator 0 over hero grid slot Hero0 or Hero1. An unmatched type
	/// leaves the indicator at its previous position. With customBool clear, both indicators are
	/// hidden.
	/// </summary>
	public void ApplyIndicate(IngameTutorialAction action)
	{
		if (action.customBool)
		{
			IndicateType type = Constant.ToEnum<IndicateType>(action.customInt);
			this.indicateTran0.gameObject.SetActive(true);

			switch (type)
			{
				case IndicateType.SelectedHero:
				{
					this.indicateTran0.position = BattleUIManager.Instance.battleWindow.transform.Find("0_Hero/Grid/Hero0").position;
				}
				break;
				case IndicateType.SelectedHero2:
				{
					this.indicateTran0.position = BattleUIManager.Instance.battleWindow.transform.Find("0_Hero/Grid/Hero1").position;
				}
				break;
			}
		}
		else
		{
			this.indicateTran0.gameObject.SetActive(false);
			this.indicateTran1.gameObject.SetActive(false);
		}
	}
	#endregion

	#region positioning

	/// <summary>
	/// In select-move mode, casts a ray from the mouse through the main camera. If the hit lies
	/// close enough to selectMoveTran, it moves the main hero there, spawns a click effect and
	/// starts MoveCheck. Otherwise a click advances the tooltip if it is visible.
	/// </summary>
	public void Click()
	{
		if (this.selectMove)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// The ignoreLayer index is turned into an inverted mask, so the ray skips that layer.
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity, ~(1 << this.ignoreLayer)))
			{
				// Compares squared distance, so the limit of 8 means about 2.83 units from the
				// target.
				float whereTarget = (hit.point - this.selectMoveTran.position).sqrMagnitude;      
				if (whereTarget < 8.0f)
				{
					PlayerController hero = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
					// The click effect is lifted 0.01 on y above the hit point.
					TouchManager.Instance.InstantiateClickEffect(hit.point + this.Y_EIPSILON_VECTOR);
					hero.MoveDestination(hit.point);
					StartCoroutine(this.MoveCheck(hit.point));
				}
			}
		}
		else if (this.tooltipObj.activeSelf)
		{
			this.ToolTipButtonClick();
		}
	}

	/// <summary>
	/// Clicks before toolTipClickTimer are ignored. For a tooltip shown at t=10, nothing happens
	/// until after 10.5. After that, a click while typing completes the text, and a click once
	/// typing is finished releases the wait in ApplySetActiveToolTip.
	/// </summary>
	public void ToolTipButtonClick()
	{
		if (Time.time > this.toolTipClickTimer)
		{
			if (this.tooltipEffect.IsFinish)
			{
				this.tooltipClickEvent = false;
			}
			else
			{
				this.tooltipEffect.Finish();
			}
		}
	}

	/// <summary>
	/// Writes the four corners as local positions of the chosen layout's area and click transforms,
	/// with z set to 0. It converts the click corners through HUDManager.ChangeResolvedPos and
	/// stores them in Globals. An unknown anchor stores zero vectors.
	/// </summary>
	private void InitAnchor(UITutorialAnchorType anchor, Vector2 areaTopLeft, Vector2 areaBottomRight,
		                    Vector2 clickTopLeft, Vector2 clickBottomRight)
	{		
		Vector3 toplefto = Vector3.zero;
		Vector3 bottomrighto = Vector3.zero;
		
		if (anchor == UITutorialAnchorType.Center)
		{
			this.areaAnchor.centerTopLeft.localPosition = areaTopLeft;
			this.areaAnchor.centerBottomRight.localPosition = areaBottomRight;
			this.clickAnchor.centerTopLeft.localPosition = clickTopLeft;
			this.clickAnchor.centerBottomRight.localPosition = clickBottomRight;
			
			toplefto = HUDManager.instance.ChangeResolvedPos(anchor, this.clickAnchor.centerTopLeft.localPosition);
			bottomrighto = HUDManager.instance.ChangeResolvedPos(anchor, this.clickAnchor.centerBottomRight.localPosition);
		}
		else if (anchor == UITutorialAnchorType.Top)
		{
			this.areaAnchor.topTopLeft.localPosition = areaTopLeft;
			this.areaAnchor.topBottomRight.localPosition = areaBottomRight;
			this.clickAnchor.topTopLeft.localPosition = clickTopLeft;
			this.clickAnchor.topBottomRight.localPosition = clickBottomRight;

			toplefto = HUDManager.instance.ChangeResolvedPos(anchor, this.clickAnchor.topTopLeft.localPosition);
			bottomrighto = HUDManager.instance.ChangeResolvedPos(anchor, this.clickAnchor.topBottomRight.localPosition);
		}
		else if (anchor == UITutorialAnchorType.Bottom)
		{
			this.areaAnchor.bottomTopLeft.localPosition = areaTopLeft;
			this.areaAnchor.bottomBottomRight.localPosition = areaBottomRight;
			this.clickAnchor.bottomTopLeft.localPosition = clickTopLeft;
			this.clickAnchor.bottomBottomRight.localPosition = clickBottomRight;

			toplefto = HUDManager.instance.ChangeResolvedPos(anchor, this.clickAnchor.bottomTopLeft.localPosition);
			bottomrighto = HUDManager.instance.ChangeResolvedPos(anchor, this.clickAnchor.bottomBottomRight.localPosition);
		}
		
		Globals.uiTutorialClickTopLeft = toplefto;
		Globals.uiTutorialClickBottomRight = bottomrighto;
	}

	private void SetViewport(Transform topLeft, Transform bottomRight)
	{
		this.areaCameraView.topLeft = topLeft;
		this.areaCameraView.bottomRight = bottomRight;
	}

	/// <summary>
	/// Anchors the frame to the click corners with a 12-unit margin. Left −12, top +12, right +12
	/// and bottom −12 make the frame extend 12 units beyond the rectangle on every side.
	/// </summary>
	private void SetSelectAnchor(Transform topLeft, Transform bottomRight)
	{
		this.selectSpr.leftAnchor.target = topLeft;
		this.selectSpr.leftAnchor.absolute = -12;

		this.selectSpr.topAnchor.target = topLeft;
		this.selectSpr.topAnchor.absolute = 12;

		this.selectSpr.rightAnchor.target = bottomRight;
		this.selectSpr.rightAnchor.absolute = 12;

		this.selectSpr.bottomAnchor.target = bottomRight;
		this.selectSpr.bottomAnchor.absolute = -12;

		this.selectSpr.UpdateAnchors();
	}

	/// <summary>
	/// The hand follows only the bottom-right click corner.
	/// </summary>
	private void SetHandAnchor(Transform bottomRight)
	{
		this.handWid.SetAnchor(bottomRight);
		this.handWid.UpdateAnchors();
	}

	/// <summary>
	/// Toggles only the mask sprite's rendering, leaving its GameObject active.
	/// </summary>
	public void SetActiveMask(bool active)
	{
		this.maskSpr.enabled = active;
	}

    public void SetActiveUnclickMask(bool active)
    {
        this.unclickMaskObj.SetActive(active);
    }

    /// <summary>
    /// With customBool set, shows the mini tooltip at the given position and size, passing
    /// customInt2; otherwise hides it.
    /// </summary>
    public void SetActiveToolTip(IngameTutorialAction ita)
    {
        if (ita.customBool)
        {
            this.miniToolTip.ShowSlot(ita.tooltipX, ita.tooltipY, ita.tooltipWidth, ita.tooltipHeight, ita.customInt2);
        }
        else
        {
            this.miniToolTip.HideSlot();
        }
    }

	public void SelectIcon(string icon)
	{
	}

	public void HideIcon()
	{
	}

	public bool selectMove = false;
	public Transform selectMoveTran = null;
	int ignoreLayer = 5;
	/// <summary>
	/// Arms Click's select-move mode with the target that a click must land near.
	/// </summary>
	public void SeletMove(Transform moveTran)
	{
		this.selectMoveTran = moveTran;
		this.selectMove = true;
	}

	readonly Vector3 Y_EIPSILON_VECTOR = new Vector3(0.0f, 0.01f, 0.0f);
	/// <summary>
	/// Polls from the next frame onward. Once the main hero is within sqrt(0.6), about 0.77 units,
	/// of the destination, it clears Globals.tutorialClickEvent and stops. Each accepted Click
	/// starts its own instance.
	/// </summary>
	IEnumerator MoveCheck(Vector3 dest)
	{
		PlayerController pc = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
		while (true)
		{
			yield return null;
			
			float dist = (dest - pc.cachedTran.position).sqrMagnitude;
			if (dist < 0.6f)
			{
				Globals.tutorialClickEvent = false;
				break;
			}
		}
	}

    /// <summary>
    /// Clears Globals.minichatClickEvent if it is set.
    /// </summary>
    public void MiniTooltipClick()
    {
        if (Globals.minichatClickEvent)
        {
            Globals.minichatClickEvent = false;
        }
    }

	#endregion
}
