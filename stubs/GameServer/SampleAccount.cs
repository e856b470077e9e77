// Stand-in game server: the one sample account every login gets: a level-10 player named Tester, tutorial done, no heroes, items, guild or buffs yet.
// Its user info follows the keys of the game's LoginUserInfoData.
using System;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

public static class SampleAccount
{
    public const int AccountId = 1001;
    public const string AccountKey = "sample-account-key";
    public const string Name = "Tester";
    public const int AttendanceDay = 1;
    public const int UserId = 1001;
    public const int TutorialDone = 99;
    public const int QuestId = 75001;
    public const int UserStatCount = 28;

    public static SFSObject ServerAccount()
    {
        SFSObject account = new SFSObject();
        account.PutInt("1", Session.ServerNo);
        account.PutInt("2", AccountId);
        account.PutUtfString("3", AccountKey);
        account.PutUtfString("4", Name);
        return account;
    }

    public static SFSObject LoginUserInfo()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        SFSArray heroSettings = new SFSArray();
        for (int i = 0; i < 4; i++) {
            SFSObject setting = new SFSObject();
            setting.PutIntArray("1", new int[i < 3 ? 3 : 5]);
            setting.PutInt("2", 0);
            heroSettings.AddSFSObject(setting);
        }
        SFSObject info = new SFSObject();
        info.PutByte("0", Session.Success);
        info.PutInt("1", UserId);
        info.PutUtfString("2", Name);
        info.PutInt("3", 10);
        info.PutInt("4", 0);
        info.PutInt("5", TutorialDone);
        info.PutLong("6", now);
        info.PutInt("7", 30);
        info.PutLong("8", now);
        info.PutInt("9", 10);
        info.PutLong("10", now);
        info.PutByte("11", 5);
        info.PutByte("12", 1);
        info.PutInt("13", 100);
        info.PutInt("14", 1000);
        info.PutSFSArray("15", new SFSArray());
        info.PutInt("16", 1);
        info.PutByte("17", 0);
        info.PutSFSArray("18", heroSettings);
        info.PutInt("19", 0);
        info.PutInt("20", 0);
        info.PutIntArray("21", new int[] { 0, 0, 0, 50, 50, 100 });
        info.PutSFSArray("22", new SFSArray());
        info.PutInt("23", 0);
        info.PutInt("24", 0);
        info.PutIntArray("25", new int[UserStatCount]);
        info.PutSFSArray("27", new SFSArray());
        info.PutSFSArray("28", new SFSArray());
        info.PutIntArray("29", new int[3]);
        info.PutInt("30", QuestId);
        info.PutInt("31", 0);
        info.PutIntArray("32", new int[3]);
        info.PutInt("33", AccountId);
        info.PutUtfString("34", AccountKey);
        info.PutSFSArray("35", new SFSArray());
        info.PutIntArray("36", new int[0]);
        info.PutByteArray("37", new ByteArray());
        info.PutLong("38", 0);
        info.PutInt("39", 0);
        info.PutIntArray("40", new int[4]);
        return info;
    }

    public static SFSObject EnterTown()
    {
        SFSObject worldBossAndEvents = new SFSObject();
        worldBossAndEvents.PutByte("1", 0);
        worldBossAndEvents.PutSFSArray("2", new SFSArray());
        SFSObject reply = new SFSObject();
        reply.PutByte("0", Session.Success);
        reply.PutInt("5", AttendanceDay);
        reply.PutByte("6", 0);
        reply.PutSFSObject("7", worldBossAndEvents);
        reply.PutByte("8", 0);
        return reply;
    }
}
