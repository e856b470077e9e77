/*
 * Holds references to a set of popup windows, all found as children of this manager's transform,
 * so other code can reach them through one object. Init works in two phases. First it looks up
 * every window by child name and stores the component. Then it calls Init on the windows that need
 * their own setup, so it must run before any of them is shown. InactiveAllPopup deactivates a
 * fixed subset of the windows. The explicit IBaseUI.DestroyForNextScene forwards scene-change
 * teardown to the base class. The manager keeps no other state; it only finds, initializes and
 * hides the windows.
 */
using UnityEngine;

public class PopupUIManager : BaseUIManager<PopupUIManager>, IBaseUI {
	/// <summary>
	/// Public fields can be set in the Inspector, but Init overwrites every one of them with the
	/// result of a lookup by child name.
	/// </summary>
	public DissolveWindow dissolveWindow;
	public EquipSynthesisWindow equipSynthesisWindow;
    public HelpWindow helpWindow;
	public RewardNotificationScrollWindow rewardNotificationScrollWindow;
	public SkipWindow skipWindow;
    public ObtainWindow obtainWindow;
	public SKillInfoWindow skillInfoWindow;
	public TeamBuffLevelUpWindow teamBuffLevelUpWindow;
	public SkillLevelUpWindow skillLevelUpWindow;
	public SetEquipWindow setEquipWindow;
	public AdventureWindow adventureWindow;
	public ZoneSelectWindow zoneSelectWindow;
	public AdventureRewardWindow adventureRewardWindow;
	public TrainingInfoWindow trainingInfoWindow;
	public PassiveWindow passiveWindow;
	public EmoticonWindow emoticonWindow;
	public BedWindow bedWindow;
	public OccupationPopup occupationPopup;
    public OccupationCoolTimePopup occupationCoolTimePopup;
	public BattleConfirmWindow battleConfirmWindow;
	public RewardDescSlot itemDescWindow;

	/// <summary>
	/// These are read-only outside the class and are assigned only in Init, so they stay null until
	/// Init has run.
	/// </summary>
	public QuestPopup questPopup { get; private set; }
	public QuestClearPopup questClearPopup { get; private set; }
	public DissolveResultWindow dissolveResultWindow { get; private set; }
	public DissolveSelectWindow dissolveSelectWindow { get; private set; }
	public SleepWindow sleepWindow { get; private set; }
	public ShortcutWindow shortcutWindow { get; private set; }
	public NPCTalkWindow npcTalkWindow { get; private set; }
	public ContentOpenWindow contentOpenWindow { get; private set; }
	public FightPointChangeWindow fightPointChangePopup { get; private set; }
	public Battle3BattleStartPopup battleStartPopup { get; private set; }
    public Battle3TierChangePopup tierChangePopup { get; private set; }
	public Battle3WinKeepPopup winKeepPopup { get; private set; }
	public DirectBuyWindow directBuyWindow { get; private set; }
	public ComboInfoPopup comboInfoPopup { get; private set; }
	public SpoonLevelPopup spoonLevelPopup { get; private set; }
	public LevelUpNotiPopup levelUpNotiPopup { get; private set; }
	public InvenFullNotiPopup invenFullNotiPopup { get; private set; }

	/// <summary>
	/// Transform.Find returns null when no child has that name, and the chained GetComponent then
	/// throws. Renaming a child object in the prefab therefore stops Init at that line. Child names
	/// do not always match field names: QuestWindow feeds questPopup, OccupationWindow feeds
	/// occupationPopup, and BattleTierChangePopup feeds tierChangePopup.
	/// </summary>
	public void Init() {
		this.dissolveWindow = transform.Find("DissolveWindow").GetComponent<DissolveWindow>();
		this.equipSynthesisWindow = transform.Find("EquipSynthesisWindow").GetComponent<EquipSynthesisWindow>();
		this.helpWindow = transform.Find("HelpWindow").GetComponent<HelpWindow>();
		this.rewardNotificationScrollWindow = transform.Find("RewardNotificationScrollWindow").GetComponent<RewardNotificationScrollWindow>();
		this.skipWindow = transform.Find("SkipWindow").GetComponent<SkipWindow>();
        this.obtainWindow = transform.Find("ObtainWindow").GetComponent<ObtainWindow>();
		this.skillInfoWindow = transform.Find("SkillInfoWindow").GetComponent<SKillInfoWindow>();
		this.teamBuffLevelUpWindow = transform.Find("TeamBuffLevelUpWindow").GetComponent<TeamBuffLevelUpWindow>();
		this.skillLevelUpWindow = transform.Find("SkillLevelUpWindow").GetComponent<SkillLevelUpWindow>();
		this.setEquipWindow = transform.Find("SetEquipWindow").GetComponent<SetEquipWindow>();
		this.adventureWindow = transform.Find("AdventureWindow").GetComponent<AdventureWindow>();
		this.zoneSelectWindow = transform.Find("ZoneSelectWindow").GetComponent<ZoneSelectWindow>();
		this.adventureRewardWindow = transform.Find("AdventureRewardWindow").GetComponent<AdventureRewardWindow>();
		this.trainingInfoWindow = transform.Find("TrainingInfoWindow").GetComponent<TrainingInfoWindow>();
		this.passiveWindow = transform.Find("PassiveWindow").GetComponent<PassiveWindow>();
		this.emoticonWindow = transform.Find("EmoticonWindow").GetComponent<EmoticonWindow>();
		this.bedWindow = transform.Find("BedWindow").GetComponent<BedWindow>();
		this.questPopup = this.transform.Find("QuestWindow").GetComponent<QuestPopup>();
		this.questClearPopup = this.transform.Find("QuestClearWindow").GetComponent<QuestClearPopup>();
		this.occupationPopup = this.transform.Find("OccupationWindow").GetComponent<OccupationPopup>();
        this.occupationCoolTimePopup = this.transform.Find("OccupationCoolTimeWindow").GetComponent<OccupationCoolTimePopup>();
        this.dissolveResultWindow = transform.Find("DissolveResultWindow").GetComponent<DissolveResultWindow>();
		this.dissolveSelectWindow = this.transform.Find("DissolveSelectWindow").GetComponent<DissolveSelectWindow>();
		this.battleConfirmWindow = this.transform.Find("BattleConfirmWindow").GetComponent<BattleConfirmWindow>();
        // The item description popup is a RewardDescSlot component rather than a window class of
        // its own.
        this.itemDescWindow = this.transform.Find("ItemDescWindow").GetComponent<RewardDescSlot>();
        this.sleepWindow = this.transform.Find("SleepWindow").GetComponent<SleepWindow>();
        this.shortcutWindow = this.transform.Find("ShortcutWindow").GetComponent<ShortcutWindow>();
        this.npcTalkWindow = this.transform.Find("NPCTalkWindow").GetComponent<NPCTalkWindow>();
        this.contentOpenWindow = this.transform.Find("ContentOpenWindow").GetComponent<ContentOpenWindow>();
        this.fightPointChangePopup = this.transform.Find("FightPointChangeWindow").GetComponent<FightPointChangeWindow>();
        this.battleStartPopup = this.transform.Find("BattleStartPopup").GetComponent<Battle3BattleStartPopup>();
        this.tierChangePopup = this.transform.Find("BattleTierChangePopup").GetComponent<Battle3TierChangePopup>();
		this.winKeepPopup = this.transform.Find("WinKeepPopup").GetComponent<Battle3WinKeepPopup>();
        this.directBuyWindow = this.transform.Find("DirectBuyWindow").GetComponent<DirectBuyWindow>();
		this.comboInfoPopup = this.transform.Find("ComboInfoPopup").GetComponent<ComboInfoPopup>();
		this.spoonLevelPopup = this.transform.Find("SpoonLevelPopup").GetComponent<SpoonLevelPopup>();
		this.levelUpNotiPopup = this.transform.Find("LevelUpNotiPopup").GetComponent<LevelUpNotiPopup>();
		this.invenFullNotiPopup = this.transform.Find("InvenFullNotiPopup").GetComponent<InvenFullNotiPopup>();

        // The second phase starts only after every lookup above has succeeded. Some windows are
        // looked up but get no Init call from this manager, for example helpWindow,
        // skillInfoWindow, adventureWindow, occupationPopup and battleConfirmWindow.
        this.dissolveWindow.Init();
        this.obtainWindow.Init();
        this.setEquipWindow.Init();
        this.questPopup.Init();
        this.questClearPopup.Init();
        this.dissolveResultWindow.Init();
		this.dissolveSelectWindow.Init();
        this.bedWindow.Init();
        this.sleepWindow.Init();
        this.shortcutWindow.Init();
        // NPCTalkWindow.Init also finds its button widgets and initializes its own guide popup, so
        // the NPC panel can be shown only after this line.
        this.npcTalkWindow.Init();
        this.contentOpenWindow.Init();
        this.fightPointChangePopup.Init();
        this.battleStartPopup.Init();
        this.tierChangePopup.Init();
        this.winKeepPopup.Init();
        this.directBuyWindow.Init();
        this.comboInfoPopup.Init();
		this.spoonLevelPopup.Init();
		this.levelUpNotiPopup.Init();
		this.invenFullNotiPopup.Init();
	}

	/// <summary>
	/// Deactivates only the windows listed here. setEquipWindow, bedWindow, sleepWindow,
	/// skillInfoWindow, the occupation popups, the dissolve result and select windows,
	/// battleConfirmWindow, contentOpenWindow, fightPointChangePopup and the Battle3 popups keep
	/// their current state. The method calls SetActive directly and does not go through
	/// GameManager.BackUI.
	/// </summary>
	public void InactiveAllPopup() {
		this.dissolveWindow.gameObject.SetActive(false);
		this.equipSynthesisWindow.gameObject.SetActive(false);
		this.helpWindow.gameObject.SetActive(false);
        this.rewardNotificationScrollWindow.gameObject.SetActive(false);
        this.skipWindow.gameObject.SetActive(false);
		this.obtainWindow.gameObject.SetActive(false);
		this.adventureWindow.gameObject.SetActive(false);
        this.zoneSelectWindow.gameObject.SetActive(false);
        this.adventureRewardWindow.gameObject.SetActive(false);
		this.trainingInfoWindow.gameObject.SetActive(false);
		this.passiveWindow.gameObject.SetActive(false);
		this.emoticonWindow.gameObject.SetActive(false);
		this.questPopup.gameObject.SetActive(false);
		this.questClearPopup.gameObject.SetActive(false);
		this.itemDescWindow.gameObject.SetActive(false);
		this.npcTalkWindow.gameObject.SetActive(false);
		this.shortcutWindow.gameObject.SetActive(false);
		this.skillLevelUpWindow.gameObject.SetActive(false);
		this.teamBuffLevelUpWindow.gameObject.SetActive(false);
        this.directBuyWindow.gameObject.SetActive(false);
        this.comboInfoPopup.gameObject.SetActive(false);
		this.spoonLevelPopup.gameObject.SetActive(false);
		this.levelUpNotiPopup.gameObject.SetActive(false);
		this.invenFullNotiPopup.gameObject.SetActive(false);
	}

    /// <summary>
    /// An explicit interface implementation cannot be called without an IBaseUI reference. The
    /// unqualified call here therefore binds to the DestroyForNextScene inherited from
    /// BaseUIManager&lt;PopupUIManager&gt;, and it does not recurse.
    /// </summary>
    void IBaseUI.DestroyForNextScene() {
        DestroyForNextScene();
    }
}
