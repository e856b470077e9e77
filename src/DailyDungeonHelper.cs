/*
 * Fills the detail panel of one daily dungeon and handles its buttons. Invaildate(data) keeps the
 * chosen slot's data, and the private Invaildate(info) redraws the panel for one difficulty. The
 * left and right buttons replace only dungeonInfo, so data.level still holds the level in progress
 * and data.flag still holds the dungeon kind. EnterButton runs the client checks, stores the
 * dungeon in GameManager and sends the enter request, and StartGame runs when the server answers.
 */
using Script.Data.Enum;
using UI.Helper;
using UnityEngine;

public class DailyDungeonHelper : MonoBehaviour {
    private DailyDungeonData data;
    private DungeonInfo dungeonInfo;

    private UITexture bossIcon;
    private UILabel bossName;
    private UISlider bossGauge;
    private UILabel bossGaugeLab;

    private UIGrid rewardGrid;
    /// <summary>
    /// Holds four reward slots, found under Reward/Grid/0 to Reward/Grid/3; the reward loop reads
    /// this many entries from the reward data.
    /// </summary>
    private RewardIconHelper[] rewardIconHelper = new RewardIconHelper[4];

    private UILabel difficultLab;

    private UILabel costLab;
    private UITexture ticketIconTex;

    private GameObject maskObj;
    private GameObject repeatMaskObj;
    private UILabel noticeLab;

    private GameObject rightButtonObj;
    private GameObject leftButtonObj;

    private LocalizeHelper localHelper;

    private bool isEquip;
    private bool isInit;
    
    /// <summary>
    /// Runs only once, and each Find path must exist under this object.
    /// </summary>
    private void Init() {
        if (isInit) return;
        isInit = true;

        var trans = transform;
        
        bossIcon = trans.Find("Boss/Icon/Texture").GetComponent<UITexture>();
        bossName = trans.Find("Boss/Title/Name").GetComponent<UILabel>();
        bossGauge = trans.Find("Boss/Gauge").GetComponent<UISlider>();
        bossGaugeLab = trans.Find("Boss/Gauge/Label").GetComponent<UILabel>();
        rewardGrid = trans.Find("Reward/Grid").GetComponent<UIGrid>();
        for (var i = 0; i < 4; i++) {
            rewardIconHelper[i] = trans.Find(string.Format("Reward/Grid/{0}", i)).GetComponent<RewardIconHelper>();
        }
        difficultLab = trans.Find("Difficult/Label").GetComponent<UILabel>();
        costLab = trans.Find("EnterButton/Cost").GetComponent<UILabel>();
        ticketIconTex = trans.Find("EnterButton/Icon").GetComponent<UITexture>();

        maskObj = trans.Find("EnterButton/Mask").gameObject;
        repeatMaskObj = trans.Find("RepeatButton/Mask").gameObject;
        noticeLab = trans.Find("Notice").GetComponent<UILabel>();
        rightButtonObj = trans.Find("Difficult/RightButton").gameObject;
        leftButtonObj = trans.Find("Difficult/LeftButton").gameObject;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void Invaildate(DailyDungeonData _data) {
        Init();

        data = _data;
        Invaildate(data.GetDungeonInfo());
    }

    private void Invaildate(DungeonInfo info) {
        dungeonInfo = info;

        var monster = MonsterDataHelper.Instance.monsterDic[dungeonInfo.bossId];
        bossIcon.ItemIcon(dungeonInfo.bossId);
        bossName.text = LocalizationData.Instance.GetWord(monster.nameCode);

        // A level other than the one in progress shows a full-health boss, so its current HP is
        // reset to the maximum before the gauge reads the ratio.
        if (data.level != info.Level) {
            info.curBossHP = info.BossHp;
        }
        bossGauge.value = info.BossRatio;
        // A ratio of 0.4567, for example, is shown as "45.67%".
        bossGaugeLab.text = string.Format("{0:F2}%", bossGauge.value * 100f);

        var reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.Dungeon, dungeonInfo.ID, 0);
        for (var i = 0; i < 4; i++) {
            // Battle point rewards are scaled by the daily dungeon reward event multiplier and
            // truncated to an int. With a multiplier of 1.5, 150 becomes 225 and 99 becomes 148.
            if(reward.rewardData[i].type == RewardDataType.BattlePoint) {
                var value = (int)(reward.rewardData[i].count * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Daily_Dungeon_Reward));
                rewardIconHelper[i].Invalidate(reward.rewardData[i], value);
            }
            else {
                rewardIconHelper[i].Invalidate(reward.rewardData[i]);
            }
        }
        rewardGrid.repositionNow = true;

        ticketIconTex.ItemIcon(dungeonInfo.ticketIndex);

        var count = 0;
        // The ticket is either an inventory item or a goods point, so the owned count is read from
        // the matching store. The label shows owned over required, for example "3/1".
        if (dungeonInfo.ticketType == RewardDataType.Item) {
             count = ItemDataHelper.Instance.GetItem(dungeonInfo.ticketIndex);
        }
        else {
            count = GameDataManager.Instance.GetGoodsPoint(dungeonInfo.ticketIndex);
        }
        costLab.text = string.Format("{0}/{1}", count, dungeonInfo.Ticket);

        var curIndex = 0;
        // Flags 1, 2 and 4 select the highest-cleared-level stat for the first, second and third
        // daily dungeon. Any other flag leaves curIndex at 0, which opens only level 1.
        switch (data.flag) {
            case 1 :
                curIndex = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_MAX_LEVEL_1);
                break;
            case 2 :
                curIndex = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_MAX_LEVEL_2);
                break;
            case 4 :
                curIndex = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_MAX_LEVEL_3);
                break;
        }

        if (data.level != dungeonInfo.Level) {
            dungeonInfo.curBossHP = dungeonInfo.BossHp;
        }

        // 다음 난이도 입장 가능
        if (dungeonInfo.Level > (curIndex + 1)) {
            // A level is open if it is at most one above the highest cleared level. With curIndex
            // 3, levels 1 to 4 can be entered, and level 5 gets both masks and the locked notice
            // text.
            maskObj.SetActive(true);
            repeatMaskObj.SetActive(true);
            difficultLab.text = string.Format(localHelper.GetWord(1), dungeonInfo.Level);
            noticeLab.text = localHelper.GetWord(2);
        }
        else {
            maskObj.SetActive(false);
            repeatMaskObj.SetActive(false);
            difficultLab.text = string.Format(localHelper.GetWord(0), dungeonInfo.Level);
            noticeLab.text = string.Empty;
        }
    }

    /// <summary>
    /// Steps down one level by scanning dungeonInstantDic for a daily dungeon with the same flag.
    /// At level 1, or when no entry matches, the view stays as it is.
    /// </summary>
    public void LeftButtonClick() {
        if (dungeonInfo.Level <= 1) return;
        foreach (var kv in DungeonDataHelper.Instance.dungeonInstantDic) {
            if (kv.Value.IngameType == E_InGameType.Daily && kv.Value.Level == dungeonInfo.Level - 1 && kv.Value.flag == data.flag) {
                Invaildate(kv.Value);
                break;
            }
        }
    }

    public void RightButtonClick() {
        // Level 20 is the upper bound here. The scan mirrors LeftButtonClick, looking for the
        // level plus one.
        if (dungeonInfo.Level >= 20) return;
        foreach (var kv in DungeonDataHelper.Instance.dungeonInstantDic) {
            if (kv.Value.IngameType == E_InGameType.Daily && kv.Value.Level == dungeonInfo.Level + 1 && kv.Value.flag == data.flag) {
                Invaildate(kv.Value);
                break;
            }
        }
    }

    public void EnterButton(bool isRepeat = false) {
        // The chosen difficulty is stored in GameManager before any check is made; StartGame later
        // reads Group and Map back from it.
        GameManager.Instance.dungeonInfo = dungeonInfo;

        // When Extensions.CheckNobody returns true for the daily type, message 83054 is shown and
        // no request is sent.
        if (Extensions.CheckNobody(E_InGameType.Daily, 0)) {
            BasisPopupUIManager.Instance.ShowMessagePopup(83054);
            return;
        }

        // Stops when HaveItemCountAndShowPopup returns false for the ticket and its required
        // count.
        if (!GameDataManager.Instance.HaveItemCountAndShowPopup(dungeonInfo.ticketIndex, dungeonInfo.Ticket)) return;

        var reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.Dungeon, dungeonInfo.ID, 0);
        // Stops when CheckInvenSpace returns false for this dungeon's reward.
        if (!reward.CheckInvenSpace()) return;

        if(isRepeat) {
            GameManager.Instance.StartStageRepeat(AutoRepeatType.Infinite);
        }

        // The callback is set before the request goes out, so the server response can run
        // StartGame.
        Protocol.ServerCallbackEvent = StartGame;
        GameManager.Instance.SendEnterDungeon(E_InGameType.Daily, dungeonInfo.ID);
    }

    private void StartGame() {
        GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX1, dungeonInfo.ID);
        // Converts the 1-based group number to a 0-based index, so group 1 maps to index 0.
        MonsterGroupType.index = GameManager.Instance.dungeonInfo.Group - 1;
        TownUIManager.Instance.DestotryUI();
        LoadingManager.Load(GameManager.Instance.dungeonInfo.Map, LoaingType.Basic);
    }

    /// <summary>
    /// A repeat entry runs the same checks as a single entry, then switches GameManager to infinite
    /// auto-repeat before the request is sent.
    /// </summary>
    public void RepeatButtonClick() {
        EnterButton(true);
    }
}
