/*
 * Two NGUI row components for a PvP screen. CombatSlotHelper shows one ranked player (icon, rank,
 * name, score, grade and hero element) and sends a random or targeted battle request. Before
 * sending, it registers StartGame as the server callback; StartGame tears down the town and battle
 * UIs and loads the dungeon map held by GameManager. CombatHistoryHelper fills one past-battle row
 * with win or loss text and colour, opponent details and battle time. Both cache child components
 * in Awake and call it themselves from their setup method when it has not yet run, and
 * CombatSlotHelper's button handlers are gated by a one-second ClickDelay lock.
 */
using System.Collections;
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;
using UI.Helper;

public class CombatSlotHelper : MonoBehaviour
{
    #region × Fields
    /// <summary>
    /// Indexed by rank minus one, so only ranks 1 to 3 have a medal sprite; Init picks from it.
    /// </summary>
    private static readonly string[] RANKER_SPRITENAME = new string[] { "ui_mark_ranking_1st", "ui_mark_ranking_2nd", "ui_mark_ranking_3rd"};
    
    /// <summary>
    /// Filled in Awake from the children named 0 to 5 under Icon/GradeGrid, then passed to SetGrade
    /// together with the grid.
    /// </summary>
    private UISprite[] gradeSpr = new UISprite[6];
    private UITexture iconTex;
    private UISprite rankSpr;
    private UILabel rankLab;
    private UILabel nameLab;
    private UILabel scoreLab;
    private UISprite backSpr;
    private UIGrid gradeGrid;
    private UISprite elementSpr;
    private UISprite battleStyleSpr;

    /// <summary>
    /// True for one second after a button handler starts ClickDelay; while it is set, every handler
    /// returns without acting.
    /// </summary>
    private bool clicked;

    CombatPlayerInfo info;
    E_InGameType type;

    private LocalizeHelper localHelper;
    #endregion


    #region × Methods
    /// <summary>
    /// Set by Awake so Init can run Awake itself when called first and still find the cached child
    /// references.
    /// </summary>
    private bool awake;
    void Awake()
    {
        awake = true;

        iconTex = transform.Find("Icon/Icon").GetComponent<UITexture>();
        rankSpr = transform.Find("Ranker").GetComponent<UISprite>();
        rankLab = transform.Find("Rank").GetComponent<UILabel>();
        nameLab = transform.Find("Name").GetComponent<UILabel>();
        scoreLab = transform.Find("Score").GetComponent<UILabel>();
        backSpr = transform.Find("Icon/Back").GetComponent<UISprite>();
        gradeGrid = transform.Find("Icon/GradeGrid").GetComponent<UIGrid>();
        for (int i = 0; i < 6; ++i)
            gradeSpr[i] = transform.Find(string.Format("Icon/GradeGrid/{0}", i)).GetComponent<UISprite>();
        elementSpr = transform.Find("Icon/Element").GetComponent<UISprite>();
        battleStyleSpr = transform.Find("Icon/Element/BattleStyle").GetComponent<UISprite>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// Must be called before any button handler, since those read info and type. Rank display
    /// example: rank 0 shows "-", rank 2 shows the sprite at index 1, and rank 7 shows "7" followed
    /// by localized word 0.
    /// </summary>
    public void Init(CombatPlayerInfo _info, E_InGameType _type)
    {
        if (awake == false)
            Awake();
        
        info = _info;
        type = _type;

        iconTex.ItemIcon(info.iconIndex);

        if (info.rank == 0)
        {
            rankSpr.enabled = false;
            rankLab.enabled = true;
            rankLab.text = "-";
        }
        else if (info.rank < 4)
        {
            rankSpr.enabled = true;
            rankLab.enabled = false;
            rankSpr.spriteName = RANKER_SPRITENAME[info.rank - 1];
        }
        else
        {
            rankSpr.enabled = false;
            rankLab.enabled = true;
            rankLab.text = string.Format("{0} {1}", info.rank, localHelper.GetWord(0));
        }
        
        nameLab.text = string.Format("Lv.{0} {1}", info.level, info.nickname);
        scoreLab.text = string.Format("[FFBF80]{0}[-] {1}p", LocalizationData.Instance.GetWord(85232), info.score);

        gradeSpr.SetGrade(gradeGrid, info.heroGrade);

        backSpr.GradeBackIcon(info.heroGrade);

        // iconIndex is also used as the key into heroDic to look up the element and battle style
        // sprites.
        var data = HeroDataHelper.Instance.heroDic[info.iconIndex];
        elementSpr.gameObject.SetActive(true);
        elementSpr.spriteName = data.elementType.GetElementSpriteName(true);
        battleStyleSpr.spriteName = data.eClass.GetBattleStyleSpriteName();
    }

    public void RandomButtonClick()
    {
        // The lock starts before the CheckNobody test, so even a rejected click blocks further
        // clicks for one second.
        if (clicked == false)
            StartCoroutine(ClickDelay());
        else
            return;

        if (type.CheckNobody(0))
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83071);
            return;
        }

        int continueCount = type == E_InGameType.PVP_3v3 ? BasisType.MAX_3v3_WINNING_STREAK_POINT.GetInt() :
            BasisType.BASIS_INIT_BATTLE_6.GetInt();
        int count = 0;
        if (count >= continueCount)
        {
            int pmp = type == E_InGameType.PVP_3v3 ? BasisType.PvP_3v3_RUBY_PRICE.GetInt() :
                BasisType.PvP_3v3_CONTINUE_PRICE.GetInt();
        }
        else
        {
            // StartGame is registered before Send so the server reply can trigger scene loading;
            // the payload carries only the game type under key "1". StartGame loads GameManager's
            // dungeonInfo, which this method does not set, so it uses whatever value was assigned
            // earlier.
            Protocol.ServerCallbackEvent = StartGame;

            SFSObject sfsObject = SFSObject.NewInstance();
            sfsObject.PutByte("1", (byte)type);
            Protocol.StartRandomPVPBattle.Send(sfsObject);
        }
    }

    public void VisitButtonClick()
    {
        if (clicked == false)
            StartCoroutine(ClickDelay());
        else
            return;
        
        // Opens the hero-view popup for the player shown in this slot, using the info and type set
        // by Init.
        BaseUIManager<BattleHeroUIManager>.Instance.window.ShowPopup(info.userId, info.nickname, type);
    }

    public void ChallengeButtonClick()
    {
        if (clicked == false)
            StartCoroutine(ClickDelay());
        else
            return;

        // dungeonInfo is set before the checks because the ticket test below reads its Ticket; for
        // types other than PVP_3v3 and PVP_5v5 it keeps its previous value.
        if (type == E_InGameType.PVP_3v3) NonCreateSingleton<GameManager>.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57980];
        else if (type == E_InGameType.PVP_5v5) NonCreateSingleton<GameManager>.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57990];

        if (type.CheckNobody(0))
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83071);
            return;
        }
        // Honor points must be at least the dungeon's Ticket. For example, 4 points against a
        // ticket of 5 shows message 83041 and sends nothing.
        if (NonCreateSingleton<GameKeyManager>.Instance.GetHonorPoint() < NonCreateSingleton<GameManager>.Instance.dungeonInfo.Ticket)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83041);
            return;
        }

        int continueCount = type == E_InGameType.PVP_3v3 ? BasisType.MAX_3v3_WINNING_STREAK_POINT.GetInt() :
            BasisType.BATTLE6_FREE_COUNT.GetInt();
        int count = 0;
        if (count >= continueCount)
        {
            int pmp = type == E_InGameType.PVP_3v3 ? BasisType.PvP_3v3_RUBY_PRICE.GetInt() :
                BasisType.PvP_3v3_CONTINUE_PRICE.GetInt();
        }
        else
        {
            Protocol.ServerCallbackEvent = StartGame;
            SFSObject sfsObject = SFSObject.NewInstance();
            // Unlike RandomButtonClick, the target's userId goes under key "1" and the type moves
            // to key "2", sent on the same StartRandomPVPBattle protocol.
            sfsObject.PutInt("1", info.userId);
            sfsObject.PutByte("2", (byte)type);
            Protocol.StartRandomPVPBattle.Send(sfsObject);
        }
    }

    /// <summary>
    /// Runs as the server callback. It destroys the town UI and the UI of the matching battle mode,
    /// sets the game type to Dungeon, then loads the map from dungeonInfo.
    /// </summary>
    private void StartGame()
    {
        TownUIManager.Instance.DestotryUI();
        NonCreateSingleton<GameManager>.Instance.GameType = E_GameType.Dungeon;

        if (type == E_InGameType.PVP_3v3)
        {
            BaseUIManager<Battle3UIManager>.Instance.DestroyUI();
        }
        else if (type == E_InGameType.PVP_5v5)
        {
            BaseUIManager<Battle6UIManager>.Instance.DestoryUI(false);
        }
            
        LoadingManager.Load(NonCreateSingleton<GameManager>.Instance.dungeonInfo.Map, LoaingType.Basic);
    }
    
    /// <summary>
    /// Same lock as the button handlers in one call: returns false while clicked is set, otherwise
    /// starts ClickDelay and returns true.
    /// </summary>
    private bool ClickProcess()
    {
        if (clicked == true)
            return false;
        StartCoroutine(ClickDelay());
        return true;
    }
    
    /// <summary>
    /// The coroutine runs on this MonoBehaviour, so deactivating or destroying the object stops it
    /// before the reset and clicked stays true.
    /// </summary>
    IEnumerator ClickDelay()
    {
        clicked = true;
        yield return new WaitForSeconds(1);
        clicked = false;
    }
    #endregion
}


/// <summary>
/// Fills one battle-history row; SetSlot may be called repeatedly on the same row, and each call
/// overwrites every field.
/// </summary>
public class CombatHistoryHelper : MonoBehaviour
{
    /// <summary>
    /// Alternating background sprites chosen by SetSlot's isEven flag so neighbouring rows differ.
    /// </summary>
    private readonly string EVEN_SLOT_SPRITE_NAME = "list_guild_1";
    private readonly string ODD_SLOT_SPRITE_NAME = "list_guild_2";
    private readonly Color WIN_LABEL_COLOR = new Color(0.25f, 0.79f, 0.95f, 1f);    // 승리 파
    private readonly Color LOSE_LABEL_COLOR = new Color(1f, 0.39f, 0.39f, 1f);      // 패배 빨

    #region × Fields
    private UISprite slotSpr;
    private UILabel winLab;
    private UITexture profileTex;
    private UILabel nameLab;
    private UILabel fightPointLab;
    private UILabel battleTimeLab;

    private LocalizeHelper localHelper;
    #endregion

    #region × Methods
    private bool awake;
    void Awake()
    {
        awake = true;

        slotSpr = transform.GetComponent<UISprite>();
        winLab = transform.Find("Win").GetComponent<UILabel>();
        profileTex = transform.Find("Slot/Icon").GetComponent<UITexture>();
        nameLab = transform.Find("Name").GetComponent<UILabel>();
        fightPointLab = transform.Find("Fight/Point").GetComponent<UILabel>();
        battleTimeLab = transform.Find("BattleTime").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void SetSlot(CombatHistoryInfo chi, bool isEven)
    {
        if (awake == false)
            Awake();

        slotSpr.spriteName = isEven ? EVEN_SLOT_SPRITE_NAME : ODD_SLOT_SPRITE_NAME;
        // Localized word 0 is the win text and word 1 the loss text, each paired with
        // WIN_LABEL_COLOR or LOSE_LABEL_COLOR below.
        winLab.text = chi.isWin ? localHelper.GetWord(0) : localHelper.GetWord(1);
        winLab.color = chi.isWin ? WIN_LABEL_COLOR : LOSE_LABEL_COLOR;
        profileTex.ItemIcon(chi.profileIndex);
        // For example, level 12 gives "Lv.12 " followed by the title and the name, separated by
        // spaces.
        nameLab.text = string.Format("Lv.{0} {1} {2}", chi.level, chi.title, chi.name);
        fightPointLab.text = chi.fightPoint.ToString();
        battleTimeLab.text = chi.battleTime.GetTimeSpanToString(1);
    }

    public void RefightButtonClick()
    {
        
    }
    #endregion
}
