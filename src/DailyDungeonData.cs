using System;
using Script.Data.Enum;

public class DailyDungeonData
{
    public byte flag;
    public int index;
    public int level;
    public int bossHp;
    public DateTime startTime;
    public DateTime endTime;

    // flag is the dungeon's bit (1, 2, 4); index is its place (1, 2, 3) in the settings rows.
    public DailyDungeonData(byte flag, int level, int bossHp)
    {
        this.flag = flag;
        this.level = level;
        this.bossHp = bossHp;
        index = flag == 4 ? 3 : flag;
        startTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime.Date.AddHours(BasisType.DAILY_DUNGEON_START_TIME.GetInt(index));
        endTime = startTime.AddMinutes(BasisType.DAILY_DUNGEON_ENDURE_TIME.GetInt(index));
    }

    public bool open
    {
        get
        {
            DateTime now = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
            return startTime <= now && now < endTime;
        }
    }

    // Every level of this dungeon has been beaten: there is none at the offered level.
    public bool clear
    {
        get { return DungeonDataHelper.Instance.GetDailyDungeonInfo(flag, level) == null; }
    }

    // The saved boss HP carries over; 0 means the boss starts at full HP.
    public DungeonInfo GetDungeonInfo()
    {
        DungeonInfo info = DungeonDataHelper.Instance.GetDailyDungeonInfo(flag, level);
        info.curBossHP = bossHp > 0 ? bossHp : info.BossHp;
        return info;
    }
}
