using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;

/// <summary>
/// Builds DungeonInfo records from three tables: instant dungeons keyed by id, the infinite tower
/// keyed by level, and weekly dungeons in a list.
/// </summary>
public class DungeonDataHelper
{
    private static DungeonDataHelper instance;

    public static DungeonDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new DungeonDataHelper();
            return instance;
        }
    }

    public Dictionary<int, DungeonInfo> dungeonInstantDic = new Dictionary<int, DungeonInfo>();
    public Dictionary<int, DungeonInfo> dungeonInfiniteDic = new Dictionary<int, DungeonInfo>();
    private List<DungeonInfo> dungeonWeekList = new List<DungeonInfo>();

    public void SetDataLoad()
    {
        List<DungeonInstantData> instant = SQLiteManager.Instance.GameDatabase.ReadTable<DungeonInstantData>();
        // Each collection is cleared only when its table was read, so a failed read keeps the
        // earlier data.
        if (instant != null)
        {
            dungeonInstantDic.Clear();
            for (int i = 0; i < instant.Count; i++)
            {
                DungeonInstantData row = instant[i];
                if (row == null) continue;
                DungeonInfo info = new DungeonInfo();
                info.ID = row.id;
                info.NameCode = row.id;
                // A nonzero flag marks a daily dungeon and overrides the open column.
                // GetDailyDungeonInfo finds daily rows only through this.
                info.IngameType = row.flag != 0 ? E_InGameType.Daily : (E_InGameType)row.open;
                info.DungeonType = (E_DungeonType)row.dungeon_type;
                info.Level = row.dungeon_level;
                info.Map = row.map_name;
                info.Group = row.group_no;
                info.flag = row.flag;
                info.Time = row.play_time;
                info.playTime = row.play_time;
                info.ticketType = row.use_reward_type.ToEnum<RewardDataType>();
                info.ticketIndex = row.use_reward_id;
                info.Ticket = row.use_reward_num;
                info.isSkillCamera = row.is_skill_camera == 1;
                info.CameraInit = row.camera_init;
                info.CameraEnding = row.camera_end;
                info.RewardClear = row.clear_reward_id;
                info.RewardFail = row.fail_reward_id;
                info.bossId = row.boss_id;
                info.BossHp = row.boss_hp;
                // The boss starts at full HP. DailyDungeonData.GetDungeonInfo may overwrite this
                // with a saved value.
                info.curBossHP = row.boss_hp;
                info.StageLevelPoint = row.level_point;
                info.recommendFightPoint = row.recommend_fight_point;
                info.recommnedElement = (E_ElementType)row.recommend_element;
                info.bossInfo1 = row.info_id_1;
                info.bossInfo2 = row.info_id_2;
                info.angerInterval = row.anger_time;
                info.angerValue = row.anger_value;
                // Arguments follow SetStat's parameter order, where dex comes before att.
                SetStat(info, row.hp_rate, row.dex_rate, row.att_rate, row.hit_rate, row.avoid_rate, row.speed_rate);
                // Dictionary.Add throws on a duplicate id.
                dungeonInstantDic.Add(info.ID, info);
            }
        }

        List<DungeonInfinityData> infinity = SQLiteManager.Instance.GameDatabase.ReadTable<DungeonInfinityData>();
        if (infinity != null)
        {
            dungeonInfiniteDic.Clear();
            for (int i = 0; i < infinity.Count; i++)
            {
                DungeonInfinityData row = infinity[i];
                if (row == null) continue;
                DungeonInfo info = new DungeonInfo();
                info.ID = row.id;
                info.NameCode = row.id;
                info.IngameType = E_InGameType.InfiniteTower;
                info.DungeonType = E_DungeonType.AttackWave;
                info.Map = SceneName.INFINITY_TOWER;
                info.Level = row.dungeon_level;
                info.Time = row.dungeon_time;
                info.playTime = row.dungeon_time;
                info.Ticket = row.ticket;
                info.limitFightPoint = row.need_fight_point;
                info.CameraInit = row.camera_init;
                info.CameraEnding = row.camera_end;
                info.StageLevelPoint = row.level_point;
                SetStat(info, row.hp_rate, row.dex_rate, row.att_rate, row.hit_rate, row.avoid_rate, row.speed_rate);
                // Keyed by level, not id, so two rows with the same level make Add throw.
                dungeonInfiniteDic.Add(info.Level, info);
            }
        }

        List<DungeonWeekData> week = SQLiteManager.Instance.GameDatabase.ReadTable<DungeonWeekData>();
        if (week != null)
        {
            dungeonWeekList.Clear();
            for (int i = 0; i < week.Count; i++)
            {
                DungeonWeekData row = week[i];
                if (row == null) continue;
                DungeonInfo info = new DungeonInfo();
                info.ID = row.id;
                info.NameCode = row.id;
                info.IngameType = E_InGameType.Weekly;
                info.DungeonType = (E_DungeonType)row.dungeon_type;
                // The map name comes from the enum value's name, so renaming an E_DungeonType
                // member changes the scene name.
                info.Map = "WeeK_" + info.DungeonType;
                info.Level = row.dungeon_level;
                info.Time = row.dungeon_time;
                info.playTime = row.dungeon_time;
                info.CountMonster = row.monster_count;
                info.NPC = row.npc_id;
                info.Group = row.group_no;
                info.Ticket = row.ticket;
                info.isSkillCamera = row.is_skill_camera == 1;
                info.CameraInit = row.camera_init;
                info.CameraEnding = row.camera_end;
                info.RewardClear = row.clear_reward_id;
                info.StageLevelPoint = row.level_point;
                SetStat(info, row.hp_rate, row.dex_rate, row.att_rate, row.hit_rate, row.avoid_rate, row.speed_rate);
                // A list, not a map: GetWeekDungeonData scans it, and with duplicate rows the
                // first match wins.
                dungeonWeekList.Add(info);
            }
        }
    }

    private void SetStat(DungeonInfo info, int hp, int dex, int att, int hit, int avoid, int speed)
    {
        info.stat.hp = hp;
        info.stat.dex = dex;
        info.stat.att = att;
        info.stat.hit = hit;
        info.stat.avoid = avoid;
        info.stat.speed = speed;
    }

    public DungeonInfo GetDailyDungeonInfo(byte flag, int level)
    {
        foreach (DungeonInfo info in dungeonInstantDic.Values)
        {
            // A linear scan over all instant dungeons. The stored instance is returned, not a
            // copy. Past the last level the result is null, which DailyDungeonData.clear reads as
            // cleared.
            if (info.IngameType == E_InGameType.Daily && info.flag == flag && info.Level == level) return info;
        }
        return null;
    }

    public DungeonInfo GetWeekDungeonData(int dayOfWeek, int difficulty)
    {
        for (int i = 0; i < dungeonWeekList.Count; i++)
        {
            // Weekly rows keep the day of week in Group. The result is null when no row matches.
            if (dungeonWeekList[i].Group == dayOfWeek && dungeonWeekList[i].Level == difficulty) return dungeonWeekList[i];
        }
        return null;
    }
}
