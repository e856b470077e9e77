/*
 * Keeps two views of dungeon quests: dungeonQuestDic holds every quest definition from the local
 * table, and curQuestList holds the quests the server reports for the player. curQuestList is
 * built from SmartFox ISFSObject messages keyed "1", "2" and "3". Both collections hold the same
 * DungeonQuestInfo instances, so a state or count written through one is seen by scans of the
 * other. Expected order: SetDataLoad, then InitDungeonQuest, then AddDungeonQuest for each server
 * entry. RenewDungeonQuest and CompleteDungeonQuest update progress afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonQuestDataHelper
{
    private static DungeonQuestDataHelper instance;
    /// <summary>
    /// Quest id to definition; null until SetDataLoad runs.
    /// </summary>
    private Dictionary<int, DungeonQuestInfo> dungeonQuestDic;
    /// <summary>
    /// Null until InitDungeonQuest. The NPC queries below check for null; RenewDungeonQuest and
    /// AddDungeonQuest do not.
    /// </summary>
    public List<DungeonQuestInfo> curQuestList { get; private set; }

    public DungeonQuestDataHelper() { }

    public static DungeonQuestDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DungeonQuestDataHelper();
            }
            return instance;
        }
    }

    /// <summary>
    /// Switches MultiManager's open-world auto-move target to Quest.
    /// </summary>
    public void SetOpenWorldMove(DungeonQuestInfo info)
    {
        NonCreateSingleton<MultiManager>.Instance.openworldAutoMove = OpenWorldAutoMovePoint.Quest;
    }

    /// <summary>
    /// Scans the definitions rather than curQuestList and relies on the shared instances. Returns
    /// the first quest of the current dungeon that is accepted or completed, or null.
    /// </summary>
    public DungeonQuestInfo GetCurrentQuest()
    {
        var e = dungeonQuestDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.dungeonId == Globals.openWorldDungeonIndex)
            {
                if (info.state == DungeonQuestState.WasAccepted || //수락 상태
                    info.state == DungeonQuestState.WasCompleted) //완료 상태
                {
                    return info;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// True if any quest in any dungeon is accepted; completed quests do not count.
    /// </summary>
    public bool HaveQuest()
    {
        var e = dungeonQuestDic.GetEnumerator();
        while (e.MoveNext())
        {
            if (e.Current.Value.state == DungeonQuestState.WasAccepted) //수락 상태
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies a server update of count and state to every curQuestList entry with that id; an id
    /// not in the list is ignored.
    /// </summary>
    public void RenewDungeonQuest(Sfs2X.Entities.Data.ISFSObject obj)
    {
        int id = obj.GetInt("1");
        int curCount = obj.GetInt("2");
        DungeonQuestState state = Constant.ToEnum<DungeonQuestState>(obj.GetByte("3"));
        for (int i = 0; i < curQuestList.Count; i++)
        {
            DungeonQuestInfo info = curQuestList[i];
            if (info.id == id)
            {
                info.curCount = curCount;
                info.state = state;
            }
        }
    }

    /// <summary>
    /// First quest of this NPC in curQuestList, from any dungeon, that is not yet rewarded; null if
    /// there is none or before InitDungeonQuest.
    /// </summary>
    public DungeonQuestInfo GetCurrentQuestFromNpcId(int id)
    {
        if (curQuestList != null)
        {
            for (int i = 0; i < curQuestList.Count; i++)
            {
                DungeonQuestInfo info = curQuestList[i];
                if (info.npcId == id && info.state != DungeonQuestState.WasRewarded)
                {
                    return info;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Counts this NPC's current-dungeon quests in curQuestList that are accepted, completed or
    /// rewarded. GetTotalQuestCountFromNpcId counts the same NPC and dungeon over all definitions.
    /// </summary>
    public int GetProgressedQuestCountFromNpcId(int id)
    {
        int ret = 0;
        if (curQuestList != null)
        {
            for (int i = 0; i < curQuestList.Count; i++)
            {
                DungeonQuestInfo info = curQuestList[i];
                if (info.dungeonId == Globals.openWorldDungeonIndex && info.npcId == id)
                {
                    if (info.state == DungeonQuestState.WasRewarded ||
                    info.state == DungeonQuestState.WasCompleted ||
                    info.state == DungeonQuestState.WasAccepted)
                    {
                        ret++;
                    }
                }
            }
        }

        return ret;
    }

    public int GetTotalQuestCountFromNpcId(int id)
    {
        int ret = 0;
        var e = dungeonQuestDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.dungeonId == Globals.openWorldDungeonIndex && info.npcId == id)
            {
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// Starts a fresh list. State and curCount already written into the shared instances are not
    /// reset.
    /// </summary>
    public void InitDungeonQuest()
    {
        curQuestList = new List<DungeonQuestInfo>();
    }

    /// <summary>
    /// Adds the definition for id to curQuestList. The indexer throws KeyNotFoundException for an
    /// id that SetDataLoad did not load, and adding the same id twice puts the same instance in the
    /// list twice.
    /// </summary>
    public void AddDungeonQuest(Sfs2X.Entities.Data.ISFSObject obj)
    {
        int id = obj.GetInt("1");

        if (obj.ContainsKey("2")) //누군가 클리어한거면 안와도됨
        {
            int curCount = obj.GetInt("2");
            DungeonQuestState state = Constant.ToEnum<DungeonQuestState>(obj.GetByte("3"));

            DungeonQuestInfo info = dungeonQuestDic[id];
            info.curCount = curCount;
            info.state = state;

            curQuestList.Add(info);
        }
        else
        {
            // Without a count in the message, the entry is marked rewarded.
            DungeonQuestInfo info = dungeonQuestDic[id];
            info.state = DungeonQuestState.WasRewarded;
            curQuestList.Add(info);
        }
    }

    /// <summary>
    /// Changes state locally only; the change shows through both collections.
    /// </summary>
    public void CompleteDungeonQuest(DungeonQuestInfo info)
    {
        info.state = DungeonQuestState.WasRewarded;
    }

    public void SetDataLoad()
    {
        var dataList = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.DungeonQuestData>();
        if (dataList == null) return;

        if (dungeonQuestDic == null)
        {
            dungeonQuestDic = new Dictionary<int, DungeonQuestInfo>();
        }
        // A reload replaces all definitions with fresh instances. Entries already in curQuestList
        // then no longer appear in dungeonQuestDic scans.
        dungeonQuestDic.Clear();

        int dataCount = dataList.Count;
        for (int i = 0; i < dataCount; i++)
        {
            if (dataList[i] == null) continue;

            DungeonQuestInfo info = new DungeonQuestInfo(dataList[i]);
            dungeonQuestDic.Add(info.id, info);
        }
    }
}

/// <summary>
/// One quest definition, plus the player's progress in state and curCount.
/// </summary>
public class DungeonQuestInfo
{
    public DungeonQuestInfo(Script.Data.DNData.DungeonQuestData data)
    {
        id = data.id;
        dungeonId = data.dungeon_id;
        npcId = data.npc_id;
        battlePoint = data.battle_point;
        titleId = data.title_id;
        infoId = data.info_id;
        messageId = data.label_id;
        type = Constant.ToEnum<DungeonQuestType>(data.dungeon_quest_type);
        condition1 = data.condition1;
        condition2 = data.condition2;
        // There are always three reward slots, one for each reward column group of the row.
        reward = new RewardSimpleData[3];
        reward[0] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(data.reward_type1), data.reward_id1, data.num1, data.reward_option1, 1);
        reward[1] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(data.reward_type2), data.reward_id2, data.num2, data.reward_option2, 1);
        reward[2] = new RewardSimpleData(Constant.ToEnum<RewardDataType>(data.reward_type3), data.reward_id3, data.num3, data.reward_option3, 1);
    }

    public int id { get; private set; }
    public int dungeonId { get; private set; }
    public int npcId { get; private set; }
    public int battlePoint { get; private set; }

    public int titleId { get; private set; }
    public int infoId { get; private set; }
    public int messageId { get; private set; }

    public DungeonQuestType type { get; private set; }
    public int condition1 { get; private set; }
    public int condition2 { get; private set; }

    public RewardSimpleData[] reward { get; private set; }

    public DungeonQuestState state { get; set; }
    public int curCount { get; set; }

    public string Title
    {
        get { return LocalizationData.Instance.GetString(titleId); }
    }
    public string Info
    {
        // Info and Message insert Word at {0} of their localized format strings.
        get { return string.Format(LocalizationData.Instance.GetString(infoId), this.Word); }
    }
    public string Message
    {
        get { return string.Format(LocalizationData.Instance.GetString(messageId), this.Word); }
    }
    /// <summary>
    /// Name inserted into quest text. It is the monster name when condition1 is a monster id and
    /// the monster type name when condition1 holds a MonsterType value; otherwise it is empty.
    /// </summary>
    public string Word
    {
        get
        {
            if (type == DungeonQuestType.SomeMonsterKill)
            {
                return MonsterDataHelper.Instance.GetMonsterName(condition1);
            }
            else if (type == DungeonQuestType.SomeTypeMonsterKill)
            {
                MonsterType monType = Constant.ToEnum<MonsterType>(condition1);
                return MonsterDataHelper.Instance.GetMonsterTypeName(monType);
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Target for quest auto-move: the position MultiManager finds for the monster or monster type
    /// in condition1, relative to heroPos. For other quest types it is heroPos itself.
    /// </summary>
    public Vector3 AutoPosition(Vector3 heroPos)
    {
        if (type == DungeonQuestType.SomeMonsterKill)
        {
            return NonCreateSingleton<MultiManager>.Instance.GetPositionOfMonster(condition1, heroPos);
        }
        else if (type == DungeonQuestType.SomeTypeMonsterKill)
        {
            return NonCreateSingleton<MultiManager>.Instance.GetPositionOfMonsterType(Constant.ToEnum<MonsterType>(condition1), heroPos);
        }

        return heroPos;
    }
}
