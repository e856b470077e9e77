/*
 * Shows six challenge entries and locks or unlocks each one by comparing the player's highest
 * stage with a configured opening stage. ShowWindow runs the one-time lookups in Awake and
 * registers CloseEvent with GameManager. Invalidate then loads the challenge data, and its
 * callback activates the window and refreshes each row through Invalidate_Challenge. The world
 * boss row instead depends on GameManager.OnWorldBoss, and a coroutine updates its countdown text
 * once a second. A click parses the row index, opens the matching window or a popup, and usually
 * hides this window without returning to town.
 */
using Script.Data;
using System;
using System.Collections;
using UnityEngine;
using Script.Data.Enum;

public class ChallengeModeWindow : MonoBehaviour
{
    /// <summary>
    /// Values 0 to 5 match the child names "Grid/0" to "Grid/5", and ints are cast to this enum
    /// when refreshing and on button clicks.
    /// </summary>
    enum ChallengeType
    {
        DailyDungeon,
        WeekDungeon,
        InfinityTower,
        SiegeDungeon,
        WorldBoss,
        Battle3Dungeon,
    }
    /// <summary>
    /// These three arrays have one slot per ChallengeType and are indexed by its int value.
    /// </summary>
    private GameObject[] challengeLockObj = new GameObject[6];
    private UILabel[] challengeLockLab = new UILabel[6];
    private UILabel[] title = new UILabel[6];
	/// <summary>
	/// Index 0 colours the title of an unlocked row and index 1 the title of a locked row.
	/// </summary>
	private Color32[] tilteColor = new Color32[2]
	{
		new Color32(217, 135, 54, 255),
		new Color32(102, 64, 25, 255),
	};

    private UITexture dailyTex;
    private UITexture weekTex;

    private UILabel openTime;
    private UILabel waitTime;

    private LocalizeHelper localHelper;

    /// <summary>
    /// ShowWindow calls Awake directly, so this flag keeps the Find lookups and the first Localize
    /// from running twice.
    /// </summary>
    private bool awake = false;

	public bool show { get; set; }

    void Awake()
    {
        if (awake) return;
        awake = true;
        Transform trans = transform;

        for (int i = 0; i < 6; ++i)
        {
           
			challengeLockObj[i] = trans.Find(string.Format("Grid/{0}/Lock", i)).gameObject;
			challengeLockLab[i] = trans.Find(string.Format("Grid/{0}/Lock/Limit/Label", i)).GetComponent<UILabel>();
			title[i] = trans.Find(string.Format("Grid/{0}/Title", i)).GetComponent<UILabel>();
        }

        // These two textures are filled by challengeModeInfo when their rows are unlocked, and
        // OnDestroy unloads whatever they hold.
        dailyTex = trans.Find("Grid/0/0").GetComponent<UITexture>();
        weekTex = trans.Find("Grid/1/1").GetComponent<UITexture>();

        // Both labels sit under row 4's lock panel (WorldBoss) and are written only by
        // WorldBossOpenCheck.
        openTime = trans.Find("Grid/4/Lock/Sub/OpenTime").GetComponent<UILabel>();
        waitTime = trans.Find("Grid/4/Lock/Sub/WaitTime").GetComponent<UILabel>();


        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    private void OnDestroy()
    {
        Resources.UnloadAsset(dailyTex.mainTexture);
        Resources.UnloadAsset(weekTex.mainTexture);
    }

    public void ShowWindow()
    {
        Awake();
        // CloseEvent is registered here so that GameManager can close this window later through
        // HideWindow.
        GameManager.Instance.AddUI(CloseEvent);
        show = true;

        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        TownUIManager.Instance.townWindow.ShowChallangeMode(false);

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
        Invalidate();
    }

    /// <summary>
    /// goTown is passed to ShowChallangeMode, and ChallengeButtonClick passes false because another
    /// window opens in its place.
    /// </summary>
    public void HideWindow(bool goTown = true)
    {
        gameObject.SetActive(false);
        show = false;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.ChallengeMode);
        TownUIManager.Instance.townWindow.ShowChallangeMode(goTown);
    }

	private void Invalidate()
	{
        // The window only becomes active inside the load callback, so rows are never drawn before
        // challenge data has arrived.
        GameManager.Instance.LoadChallengeData(() =>
            {
                gameObject.SetActive(true);

                for (int i = 0; i < 6; ++i)
                {
                    Invalidate_Challenge((ChallengeType)i);
                }
            });
	}

	/// <summary>
	/// The switch sets openStage for the row, and the last line shows the lock when curStage &lt;
	/// openStage. For example, with curStage 12 and openStage 15, the lock is shown and its label
	/// reads stage 15's name followed by word 0.
	/// </summary>
	private void Invalidate_Challenge(ChallengeType ct)
	{
        int row = (int)ct;
        int curStage = GameDataManager.Instance.userInfo.CurrentMaxStage;
        int openStage = 0;

        switch (ct)
        {
            case ChallengeType.InfinityTower:
                openStage = BasisType.CONTENTS_OPEN_LEVEL.GetInt(3);
                if (curStage < openStage)
                {
                    // openStage is used as the key into stageDic, and chapterNum - 1 is passed to
                    // GetStageName.
                    Stage stage = StageDataHelper.Instance.stageDic[openStage];
                    challengeLockLab[row].text = string.Format("{0}{1}", Extensions.GetStageName(stage.chapterNum - 1, (int)stage.stageNum), localHelper.GetWord(0));
                    title[row].color = tilteColor[1];
                }
                else
                {
                    title[row].color = tilteColor[0];
                }

                break;
            case ChallengeType.WeekDungeon:
                openStage = BasisType.CONTENTS_OPEN_LEVEL.GetInt(2);
                if (curStage < openStage)
                {
                    Stage stage = StageDataHelper.Instance.stageDic[openStage];
                    challengeLockLab[row].text = string.Format("{0}{1}", Extensions.GetStageName(stage.chapterNum - 1, (int)stage.stageNum), localHelper.GetWord(0));
                    title[row].color = tilteColor[1];
                }
                else
                {
                    title[row].color = tilteColor[0];
                    GameManager.Instance.challengeModeInfo.SetWeekDungeonTexture(weekTex);
                }

                break;
            case ChallengeType.DailyDungeon:
                openStage = BasisType.CONTENTS_OPEN_LEVEL.GetInt(1);
                if (curStage < openStage)
                {
                    Stage stage = StageDataHelper.Instance.stageDic[openStage];
                    challengeLockLab[row].text = string.Format("{0}{1}", Extensions.GetStageName(stage.chapterNum - 1, (int)stage.stageNum), localHelper.GetWord(0));
                    title[row].color = tilteColor[1];
                }
                else
                {
                    title[row].color = tilteColor[0];
                    GameManager.Instance.challengeModeInfo.SetDailyDungeonTexture(dailyTex);
                }

                break;
            case ChallengeType.Battle3Dungeon:
                openStage = BasisType.CONTENTS_OPEN_LEVEL.GetInt(4);

                if (curStage < openStage)
                {
                    Stage stage = StageDataHelper.Instance.stageDic[openStage];
                    challengeLockLab[row].text = string.Format("{0}{1}", Extensions.GetStageName(stage.chapterNum - 1, (int)stage.stageNum), localHelper.GetWord(0));
                    title[row].color = tilteColor[1];
                }
                else
                {
                    title[row].color = tilteColor[0];
                }

                break;
            // openStage 1 unlocks the row for any curStage of at least 1. Otherwise Count() + 1
            // keeps it locked for every curStage up to the stage count.
            case ChallengeType.WorldBoss:
                // 내 스테이지에따라 변하면 안되는 부분
                if (GameManager.Instance.OnWorldBoss) openStage = 1;
                else
                {
                    openStage = StageDataHelper.Instance.Count() + 1;

                    // A new coroutine starts on every refresh while the boss is closed, and each
                    // one ends only once OnWorldBoss becomes true.
                    StartCoroutine(WorldBossOpenCheck());
                }
                break;
            case ChallengeType.SiegeDungeon:              
				// When the siege content is closed, the row shows word 1 in place of a stage name
				// and stays locked through the Count() + 1 value.
				if (!GameManager.Instance.IsOpenContent(GameManager.ContentsType.Siege)) {
					openStage = StageDataHelper.Instance.Count() + 1;
					challengeLockLab [row].text = localHelper.GetWord(1);
					title [row].color = tilteColor [1];
				}
				else 
				{
					openStage = BasisType.CONTENTS_OPEN_LEVEL.GetInt (57901);
					if (curStage < openStage) {
						Stage stage = StageDataHelper.Instance.stageDic [openStage];
						challengeLockLab [row].text = string.Format ("{0}{1}", Extensions.GetStageName (stage.chapterNum - 1, (int)stage.stageNum), localHelper.GetWord (0));
						title [row].color = tilteColor [1];
					} else {
						title [row].color = tilteColor [0];
					}
				}

                break;
        }

        // This is the only place where a row's lock is toggled during a refresh.
        challengeLockObj[row].SetActive(curStage < openStage);
    }

	/// <summary>
	/// Builds today's two boss times from the configured hours. Every second it shows the countdown
	/// to the first time if that time is still ahead, otherwise to the second. Once both times have
	/// passed, it moves both to the next day. For example, with hours 12 and 20 and a current time
	/// of 10:30, waitTime reads 01:30:00.
	/// </summary>
	IEnumerator WorldBossOpenCheck()
	{
        DateTime[] worldBossOpenTime = new DateTime[2];
        DateTime curTime = GameKeyManager.Instance.CurTime;
        worldBossOpenTime[0] = new DateTime(curTime.Year, curTime.Month, curTime.Day,
            BasisType.WORLD_BOSS_OPEN_TIME.GetInt(0), 0, 0);
        worldBossOpenTime[1] = new DateTime(curTime.Year, curTime.Month, curTime.Day,
            BasisType.WORLD_BOSS_OPEN_TIME.GetInt(1), 0, 0);

        // Only the hour is shown, so the label always ends in ":00".
        openTime.text = string.Format("{0}:00/{1}:00", worldBossOpenTime[0].ToLocal().Hour, worldBossOpenTime[1].ToLocal().Hour);

		while (!GameManager.Instance.OnWorldBoss)
		{
            //오픈전
            if (GameKeyManager.Instance.CurTime.Ticks < worldBossOpenTime[0].Ticks)
            {
                var span = worldBossOpenTime[0] - GameKeyManager.Instance.CurTime;

                waitTime.text = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
            }
            //오픈후
            else if (GameKeyManager.Instance.CurTime.Ticks < worldBossOpenTime[1].Ticks)
            {
                var span = worldBossOpenTime[1] - GameKeyManager.Instance.CurTime;

                waitTime.text = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
            }
            else
            {
                // No text is written in this pass, and the next pass after the one-second wait
                // counts down to tomorrow's first time.
                worldBossOpenTime[0] = worldBossOpenTime[0].AddDays(1d);
                worldBossOpenTime[1] = worldBossOpenTime[1].AddDays(1d);
            }

			yield return new WaitForSeconds(1f);
		}
			
		// The lock on row 4 is hidden directly because no refresh runs when the boss opens.
		challengeLockObj[4].SetActive(false);
	}

	/// <summary>
	/// index comes from the button as a string, and int.Parse throws if it is not a number.
	/// </summary>
	public void ChallengeButtonClick(string index)
	{
        Extensions.CheckTutorialClick();

		switch((ChallengeType)int.Parse(index))
		{
            case ChallengeType.Battle3Dungeon:
                // If CheckNobody returns true, a yes/no popup is shown, and yes opens the hero
                // window with 2. The return leaves this window open.
                if (!Extensions.CheckNobody(E_InGameType.PVP_3v3))
                    GoBattle3Dungeon();
                else
                {
                    BasisPopupUIManager.Instance.selectWindow.ShowPopup(84929,
                    (isYes) =>
                    {
                        if (isYes)
                        {
                            BaseUIManager<HeroUIManager>.Instance.window.ShowUI(2);
                        }
                    });
                    return;
                }
                break;
            case ChallengeType.WorldBoss:
                BaseUIManager<WorldBossUIManager>.Instance.worldBossWindow.ShowWindow();
                break;
		    case ChallengeType.DailyDungeon:
                // Same check as the 3v3 row, except that the popup's yes opens the hero window
                // with 3.
                if (!Extensions.CheckNobody(E_InGameType.Daily))
                    GoDailyDungeon();
                else
                {
                    BasisPopupUIManager.Instance.selectWindow.ShowPopup(84930,
                    (isYes) =>
                    {
                        if (isYes)
                        {
                            BaseUIManager<HeroUIManager>.Instance.window.ShowUI(3);
                        }
                    });
                    return;
                }               
                break;
            case ChallengeType.InfinityTower:
                GoInfinityTower();
                break;
            case ChallengeType.SiegeDungeon:
                GoSiegeDungeon();
                break;
            case ChallengeType.WeekDungeon:
                GoWeekDungeon();
                break;
		}

        // This is reached only after a destination window has been opened, so the town view is not
        // restored.
        HideWindow(false);
    }

    /// <summary>
    /// Closing goes through GameManager.BackUI and does not call HideWindow here.
    /// </summary>
    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI();
    }

	/// <summary>
	/// This is the callback registered in ShowWindow, and it hides the window with goTown left at
	/// true.
	/// </summary>
	private void CloseEvent()
	{
        HideWindow();
	}

    public void HelpButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73002);
    }
    #region 미니 게임 로딩
    /// <summary>
    /// Each Go method below opens one challenge's window through its BaseUIManager singleton.
    /// </summary>
    private void GoInfinityTower()
	{
        BaseUIManager<InfinityUIManager>.Instance.infinityWindow.InfinityTowerInit();
	}

    private void GoDailyDungeon()
    {
        BaseUIManager<DailyDungeonUIManager>.Instance.dailyDungeonWindow.ShowUI();
    }

    private void GoWeekDungeon()
    {
        BaseUIManager<WeekDungeonUIManager>.Instance.weekDungeonWindow.ShowUI();
    }

	private void GoSiegeDungeon()
	{
		BaseUIManager<SiegeUIManager>.Instance.siegeWindow.ShowWindow();
	}

	private void GoBattle3Dungeon()
	{
        BaseUIManager<Battle3UIManager>.Instance.battl3Window.ShowUI();
	}

	private void GoBattle5Dungeon()
	{
        BaseUIManager<Battle6UIManager>.Instance.battl6Window.ShowUI();
	}
    #endregion

    /// <summary>
    /// Opens the point shop filtered to ShopType.Dungeon.
    /// </summary>
    public void ShopButton()
    {
        BaseUIManager<PointShopUIManager>.Instance.specialShopWindow.ShowWindow(ShopType.Dungeon);
    }
}
