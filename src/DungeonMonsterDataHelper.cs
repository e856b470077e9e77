/*
 * Loads the dungeon monster table into a dictionary keyed by row id and answers queries over it:
 * monster lists per dungeon or zone, and the daily schedule of the two open-world bosses. Schedule
 * entries give a first start, a cycle and a duration in minutes. Each schedule query expands an
 * entry into start, start + cycle, and so on below 1440, and compares these against the
 * GameKeyManager clock reduced to minutes since midnight. Update_CheckOpenWorldBossAppear
 * throttles repeated calls with timer before it posts a notice for a boss start that is a few
 * minutes away. SetDataLoad must run before any query finds anything, because the constructor
 * leaves the dictionary empty.
 */
using System;
using System.Collections.Generic;
using Script.Data.DNData;
using UnityEngine;

public class DungeonMonsterDataHelper
{
    private static DungeonMonsterDataHelper instance;
    /// <summary>
    /// Row id to schedule record. SetDataLoad rebuilds it wholesale, and every query below scans
    /// all of it linearly.
    /// </summary>
    public Dictionary<int, DungeonMonsterInfoData> dungeonMonsterDic;

    /// <summary>
    /// Time.time threshold for the next open-world boss check. It starts at 0, so the first call in
    /// town after the clock passes 0 runs the check.
    /// </summary>
    private float timer;
    /// <summary>
    /// Minutes. The test is strictly less than this and only future starts count, so a notice
    /// appears only when the next start is 1 to 4 minutes away.
    /// </summary>
    private readonly int OPENWORLD_BOSS_APPEAR_CHECK_OFFSET = 5;
    /// <summary>
    /// Seconds of Time.time added to timer after each check.
    /// </summary>
    private readonly int OPENWORLD_BOSS_APPEAR_CHECK_INTERVAL = 60;

    public DungeonMonsterDataHelper()
    {
        dungeonMonsterDic = new Dictionary<int, DungeonMonsterInfoData>();
    }

    public static DungeonMonsterDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DungeonMonsterDataHelper();
            }
            return instance;
        }
    }

    public void SetDataLoad()
    {
        var dataList = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.DungeonMonsterData>();
        // A null read returns early, and the earlier contents of dungeonMonsterDic stay in place.
        if (dataList == null) return;

        var dataCount = dataList.Count;
        if (dungeonMonsterDic == null)
        {
            dungeonMonsterDic = new Dictionary<int, DungeonMonsterInfoData>();
        }
        // Clearing before refilling makes a reload replace earlier rows instead of merging with
        // them; Add below throws if two rows share an id.
        dungeonMonsterDic.Clear();
        for (int i = 0; i < dataCount; i++)
        {
            // Null rows are skipped instead of failing the whole load.
            if (dataList[i] == null) continue;

            var dungeonInfo = new DungeonMonsterInfoData();
            dungeonInfo.index = dataList[i].id;
            dungeonInfo.dungeonIndex = dataList[i].dungeon_id;
            dungeonInfo.monsterIndex = dataList[i].monster_id;
            dungeonInfo.zoneId = dataList[i].zone;
            dungeonInfo.waveId = dataList[i].wave;
            dungeonInfo.posId = dataList[i].pos;
            dungeonInfo.spawnDelay = dataList[i].spwan_delay_time_sec;
            dungeonInfo.spawnCooltime = dataList[i].spwan_cooltime_sec;
            dungeonInfo.scheduleStart = dataList[i].schedule_start_min;
            dungeonInfo.scheduleDuration = dataList[i].schedule_duration_min;
            dungeonInfo.scheduleCycle = dataList[i].schedule_cycle_min;
            dungeonMonsterDic.Add(dungeonInfo.index, dungeonInfo);
        }
    }

    /// <summary>
    /// Linear scan that returns a new list of every record for the dungeon, in dictionary
    /// enumeration order; the list is empty when nothing matches.
    /// </summary>
    public List<DungeonMonsterInfoData> GetDungeonMonsterListFromDungeonIndex(int dungeonIndex)
    {
        var infoList = new List<DungeonMonsterInfoData>();
        var e = dungeonMonsterDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.dungeonIndex == dungeonIndex) infoList.Add(info);
        }
        return infoList;
    }

    /// <summary>
    /// Same scan as above, with the zone as an extra filter.
    /// </summary>
    public List<DungeonMonsterInfoData> GetDungeonMonsterListFromDungeonIndexAndZone(int dungeonIndex, int zoneIndex)
    {
        var infoList = new List<DungeonMonsterInfoData>();

        var e = dungeonMonsterDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.dungeonIndex == dungeonIndex && info.zoneId == zoneIndex) infoList.Add(info);
        }
        return infoList;
    }

    /// <summary>
    /// Runs only in town. timer advances from its own previous value rather than from Time.time.
    /// After a long stretch away from town it therefore trails Time.time, and the check runs on
    /// successive calls until timer passes Time.time again.
    /// </summary>
    public void Update_CheckOpenWorldBossAppear()
    {
        if (Globals.isTown && Time.time > timer)
        {
            timer += OPENWORLD_BOSS_APPEAR_CHECK_INTERVAL;
            // Both open-world dungeons are checked, each paired with the two boss monster ids at
            // the same array index, so one pass can show up to two notices.
            CheckOpenWorldBossAppear(Globals.openWorldDungeon[0],
                Globals.openWorldBossIndex1[0], Globals.openWorldBossIndex2[0]);
            CheckOpenWorldBossAppear(Globals.openWorldDungeon[1],
                Globals.openWorldBossIndex1[1], Globals.openWorldBossIndex2[1]);
        }
    }

    /// <summary>
    /// Shows at most one notice per call. The first matching boss entry whose next start today is
    /// less than OPENWORLD_BOSS_APPEAR_CHECK_OFFSET minutes ahead gets localized word 113002,
    /// formatted with the minutes left and the monster name, for 5 seconds; the method then
    /// returns.
    /// </summary>
    private void CheckOpenWorldBossAppear(int dungeonIndex, int monsterIndex1, int monsterIndex2)
    {
        DateTime curTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
        int curHour = curTime.Hour;
        int curMinute = curTime.Minute;
        // Minutes since midnight, ignoring seconds; for example, 10:25 gives 625.
        int nowTime = (curHour * 60) + curMinute;

        var e = dungeonMonsterDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            // Entries with a cycle of zero or less are skipped; for them the start loop below
            // would never advance.
            if (info.dungeonIndex == dungeonIndex && info.scheduleCycle > 0)
            {
                if (info.monsterIndex != monsterIndex1
                    && info.monsterIndex != monsterIndex2)
                {
                    continue;
                }
                int start = info.scheduleStart;
                // Walks today's start times. Example: start 30, cycle 120 and now 627 give 30,
                // 150, ..., 510, then 630. That is 3 minutes ahead, so the notice is shown. At now
                // 625 the gap is 5 and nothing happens.
                while (start < 1440)
                {
                    if (start > nowTime)
                    {
                        int remainTime = start - nowTime;
                        if (remainTime < OPENWORLD_BOSS_APPEAR_CHECK_OFFSET)
                        {
                            string monsterName = LocalizationData.Instance.GetWord(info.monsterIndex);
                            BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(
                                string.Format(LocalizationData.Instance.GetWord(113002), remainTime, monsterName), 5f);
                            return;
                        }
                        // Only the nearest future start of each entry matters, since later ones
                        // are further away.
                        break;
                    }
                    start += info.scheduleCycle;
                }
            }
        }
    }

    /// <summary>
    /// Returns the start minute of the boss appearance in progress. If none is in progress, it
    /// returns the nearest start later today. Once today's starts are all past, it returns the
    /// earliest configured start. duration, curProgress and dmid describe the same choice. When no
    /// entry matches at all, it returns -1 with duration 0 and dmid null.
    /// </summary>
    public int GetIntendedOpenWorldApperTime(out int duration, out bool curProgress,
        out DungeonMonsterInfoData dmid, int dungeonIndex = 58001)
    {
        dmid = null;
        DateTime curTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
        int curHour = curTime.Hour;
        int curMinute = curTime.Minute;
        int nowTime = (curHour * 60) + curMinute;

        int nextStart = -1;
        int nextRemain = int.MaxValue;
        int nextDuration = 0;

        int firstStart = -1;
        int firstDuration = 0;
        DungeonMonsterInfoData firstDmid = null;

        // Any dungeonIndex other than openWorldDungeon[0] uses the second pair of boss ids.
        int bossIndex1 = dungeonIndex == Globals.openWorldDungeon[0]
            ? Globals.openWorldBossIndex1[0] : Globals.openWorldBossIndex1[1];
        int bossIndex2 = dungeonIndex == Globals.openWorldDungeon[0]
            ? Globals.openWorldBossIndex2[0] : Globals.openWorldBossIndex2[1];

        var e = dungeonMonsterDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.dungeonIndex == dungeonIndex && info.scheduleCycle > 0)
            {
                if (info.monsterIndex != bossIndex1
                    && info.monsterIndex != bossIndex2)
                {
                    continue;
                }
                // Earliest scheduleStart across all matching entries, kept for the fallback
                // return.
                if (firstStart == -1 || info.scheduleStart < firstStart)
                {
                    firstStart = info.scheduleStart;
                    firstDuration = info.scheduleDuration;
                    firstDmid = info;
                }
                int start = info.scheduleStart;
                while (start < 1440)
                {
                    int durEnd = start + info.scheduleDuration;
                    // An appearance is in progress when now lies in [start, start + duration).
                    // Only starts within today are generated, so an appearance that began before
                    // midnight is not seen here.
                    if (start <= nowTime && durEnd > nowTime)
                    {
                        duration = info.scheduleDuration;
                        curProgress = true;
                        dmid = info;
                        return start;
                    }
                    if (start > nowTime)
                    {
                        int remainTime = start - nowTime;
                        // Keeps the nearest upcoming start across all entries, and dmid follows
                        // it. Example: now 600, start 0, cycle 180, duration 30. The run at 540
                        // ends at 570, so 720 is next with 120 minutes to go.
                        if (remainTime < nextRemain)
                        {
                            nextStart = start;
                            nextDuration = info.scheduleDuration;
                            nextRemain = remainTime;
                            dmid = info;
                        }
                    }
                    start += info.scheduleCycle;
                }
            }
        }

        if (nextStart != -1) //next
        {
            duration = nextDuration;
            curProgress = false;
            return nextStart;
        }
        //first
        duration = firstDuration;
        // Fallback once every start today has passed. firstStart is still -1 here if no entry
        // matched.
        dmid = firstDmid;
        curProgress = false;
        return firstStart;
    }

    /// <summary>
    /// Returns the time elapsed since the most recent boss start earlier today in
    /// Globals.openWorldDungeonIndex, with seconds taken from the clock. If no start lies before
    /// now, lastStart stays 0 and the result equals the time since midnight.
    /// </summary>
    public TimeSpan GetLastOpenWorldAppearTimeFromNow()
    {
        DateTime curTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
        int curHour = curTime.Hour;
        int curMinute = curTime.Minute;
        int nowTime = (curHour * 60) + curMinute;

        int lastStart = 0;
        int lastRemain = int.MaxValue;

        int bossIndex1 = Globals.openWorldDungeonIndex == Globals.openWorldDungeon[0]
            ? Globals.openWorldBossIndex1[0] : Globals.openWorldBossIndex1[1];
        int bossIndex2 = Globals.openWorldDungeonIndex == Globals.openWorldDungeon[0]
            ? Globals.openWorldBossIndex2[0] : Globals.openWorldBossIndex2[1];

        var e = dungeonMonsterDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.dungeonIndex == Globals.openWorldDungeonIndex && info.scheduleCycle > 0)
            {
                if (info.monsterIndex != bossIndex1
                    && info.monsterIndex != bossIndex2)
                {
                    continue;
                }
                int start = info.scheduleStart;
                while (start < 1440)
                {
                    // Starts rise with each step, so the first start at or after now ends this
                    // entry's walk.
                    if (start < nowTime)
                    {
                        int remainTime = nowTime - start;
                        // The smallest elapsed time across all entries wins, which is the latest
                        // past start.
                        if (remainTime < lastRemain)
                        {
                            lastStart = start;
                            lastRemain = remainTime;
                        }
                    }
                    else
                    {
                        break;
                    }
                    start += info.scheduleCycle;
                }
            }
        }

        // TimeSpan normalises minutes above 59. For example, now 10:25:40 with last start 510
        // gives 115 minutes, which is 1:55:40.
        return new TimeSpan(0, nowTime - lastStart, curTime.Second);
    }
}

/// <summary>
/// One schedule record, copied field by field from a DungeonMonsterData row by SetDataLoad.
/// </summary>
[Serializable]
public class DungeonMonsterInfoData
{
    public int index;
    public int dungeonIndex;
    public int monsterIndex;
    public short zoneId;
    public short waveId;
    public short posId;
    public int spawnDelay;      // 차례로 스폰되는 경우에, 필드에 입장하자 마자 바로 나오지 않도록 딜레이 주기 : 단위는 sec
    public int spawnCooltime;   // 차례로 스폰되는 몬스터D를 위한 스폰쿨타임 : 몬스터가 모두 죽지 않아도 아래에 설정된 스폰delay 만큼 지나면 계속 나오도록 : 단위는 sec
    public int scheduleStart;       // 스케줄 타입으로 나오는 몬스터들을 위한 시작시간 : 단위는 min
    public int scheduleDuration;    // 스케줄 타입으로 나오는 몬스터들을 위한 Uptime 지속시간 : 단위는 min
    public int scheduleCycle;       // 스케줄 타입으로 나오는 몬스터들을 위한 Cycle 시간 : 단위는 min

    public DungeonMonsterInfoData() { }

    /// <summary>
    /// True only for entries with scheduleDuration above zero whose monster has type OpenWorldBoss.
    /// The monsterDic indexer throws KeyNotFoundException when monsterIndex is not loaded, so
    /// MonsterDataHelper must be loaded first.
    /// </summary>
    public bool IsBoss
    {
        get
        {
            var md = MonsterDataHelper.Instance.monsterDic[this.monsterIndex];
            return scheduleDuration > 0 && md.type == MonsterType.OpenWorldBoss;
        }
    }
}
