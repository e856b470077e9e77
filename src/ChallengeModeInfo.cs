using Sfs2X.Entities.Data;
using UnityEngine;

public class ChallengeModeInfo
{
    public int weekDungeonLevel;
    public int infinityDungeonLevel;
    private int weekNum;

    // "1": today's weekly dungeon, 1 (Monday) .. 7 (Sunday). The levels are the user stats.
    public ChallengeModeInfo(ISFSObject obj)
    {
        weekNum = obj.GetByte("1");
        weekDungeonLevel = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_WEEKLY_CLEAR_LEVEL);
        infinityDungeonLevel = GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_INFINITE_CURRENT_LEVEL);
    }

    public int GetWeekNum()
    {
        return weekNum;
    }

    public void SetWeekDungeonTexture(UITexture tex)
    {
        tex.ChallengeIcon(string.Format("ui_bg_challenge_week_00{0}", weekNum));
    }

    // Shows the daily dungeon open now, or the first one while none is.
    public void SetDailyDungeonTexture(UITexture tex)
    {
        int index = 1;
        foreach (byte flag in new byte[] { 4, 2, 1 })
        {
            DailyDungeonData daily = new DailyDungeonData(flag, 0, 0);
            if (daily.open)
                index = daily.index;
        }
        tex.ChallengeIcon(string.Format("ui_bg_challenge_daily_00{0}", index));
    }
}
