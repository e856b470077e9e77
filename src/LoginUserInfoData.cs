using System;
using System.Collections.Generic;
using Script.Network.Message;
using Sfs2X.Entities.Data;

// The GetLoginUserInfo reply. Values are int unless marked; times are long milliseconds since
// 1970. Keys:
// "1" userId, "2" name (utf), "3" level, "4" exp, "5" tutorialStep, "6" currentTime,
// "7" key, "8" keyTime, "9" honor, "10" honorTime, "11" serverResetHour (byte),
// "12" serverResetDayOfWeek (byte), "13" ruby, "14" segel, "15" items [ItemSimpleData],
// "16" curMaxStage, "17" curHeroSettingId (byte), "18" heroSettings [HeroSettingSimpleData x4],
// "19" leaderHeroIndex, "20" titleId, "21" int[6] hero/pet/equip size then hero/pet/equip max,
// "22" freePicks [{"1" typeId, "2" time}], "23" vipLevel, "24" vipExp, "25" int[] userStat,
// "26" guild {"1" id, "2" level, "3" name (utf)} (absent = none), "27" combiBuffs [{"1" id,
// "2" int[]}], "28" teamBuffs [{"1" buffId, "2" level}], "29" int[3] seven-day count, reward
// taken, ruby, "30" questId, "31" questCount, "32" int[3] summon gauges, "33" serverAccountId,
// "34" serverAccountKey (utf), "35" noticeUrl [{"1" utf}], "36" int[] updateContents, "37" bytes
// of the sponsor levels whose reward was taken, "38" lastNameChangedTime, "39" fishingExp,
// "40" int[4] guild, battle, social, open world point.
public class LoginUserInfoData
{
    public class FreePick
    {
        public int typeId;
        public DateTime time;
    }

    public class TeamBuffLevel
    {
        public int buffId;
        public int buffLevel;
    }

    public int userId;
    public string name;
    public int level;
    public int exp;
    public int tutorialStep;
    public DateTime currentTime;
    public int key;
    public DateTime keyTime;
    public int honor;
    public DateTime honorTime;
    public int serverResetHour;
    public int serverResetDayOfWeek;
    public int ruby;
    public int segel;
    public List<ItemSimpleData> items = new List<ItemSimpleData>();
    public int curMaxStage;
    public int curHeroSettingId;
    public HeroSettingSimpleData[] heroSettings;
    public int leaderHeroIndex;
    public int titleId;
    public int heroSize;
    public int petSize;
    public int equipSize;
    public int maxHero;
    public int maxPet;
    public int maxEquip;
    public List<FreePick> freePicks = new List<FreePick>();
    public int vipLevel;
    public int vipExp;
    public int[] userStat;
    public int guildId;
    public int guildLevel;
    public string guildName = string.Empty;
    public Dictionary<int, List<int>> combiBuffs = new Dictionary<int, List<int>>();
    public List<TeamBuffLevel> teamBuffs = new List<TeamBuffLevel>();
    public int sevenDayCount;
    public int sevenDayCompleteReward;
    public int sevenDayRuby;
    public int questId;
    public int questCount;
    public int summonGauge1;
    public int summonGauge2;
    public int summonGauge3;
    public int serverAccountId;
    public string serverAccountKey;
    public string[] noticeUrl;
    public int[] updateContents;
    public byte[] spoonRewardLevel;
    public DateTime lastNameChangedTime;
    public int fishingExp;
    public int guildPoint;
    public int battlePoint;
    public int socialPoint;
    public int openWorldPoint;

    /// <summary>
    /// Only "26" is optional here, and every other key is read unconditionally.
    /// </summary>
    public LoginUserInfoData(SFSObject obj)
    {
        userId = obj.GetInt("1");
        name = obj.GetUtfString("2");
        level = obj.GetInt("3");
        exp = obj.GetInt("4");
        tutorialStep = obj.GetInt("5");
        // Every time field comes from a long in milliseconds through ToDateTime.
        currentTime = obj.GetLong("6").ToDateTime();
        key = obj.GetInt("7");
        keyTime = obj.GetLong("8").ToDateTime();
        honor = obj.GetInt("9");
        honorTime = obj.GetLong("10").ToDateTime();
        serverResetHour = obj.GetByte("11");
        serverResetDayOfWeek = obj.GetByte("12");
        ruby = obj.GetInt("13");
        segel = obj.GetInt("14");
        ISFSArray arr = obj.GetSFSArray("15");
        for (int i = 0; i < arr.Count; i++)
            items.Add(new ItemSimpleData(arr.GetSFSObject(i)));
        curMaxStage = obj.GetInt("16");
        curHeroSettingId = obj.GetByte("17");
        arr = obj.GetSFSArray("18");
        // The array is sized by the reply, not fixed at four.
        heroSettings = new HeroSettingSimpleData[arr.Count];
        for (int i = 0; i < arr.Count; i++)
            heroSettings[i] = new HeroSettingSimpleData(arr.GetSFSObject(i));
        leaderHeroIndex = obj.GetInt("19");
        titleId = obj.GetInt("20");
        // This needs six entries, current sizes then maxima. For example, {40, 10, 100, 200, 50,
        // 300} gives heroSize 40 and maxHero 200.
        int[] sizes = obj.GetIntArray("21");
        heroSize = sizes[0];
        petSize = sizes[1];
        equipSize = sizes[2];
        maxHero = sizes[3];
        maxPet = sizes[4];
        maxEquip = sizes[5];
        arr = obj.GetSFSArray("22");
        for (int i = 0; i < arr.Count; i++)
            freePicks.Add(new FreePick { typeId = arr.GetSFSObject(i).GetInt("1"), time = arr.GetSFSObject(i).GetLong("2").ToDateTime() });
        vipLevel = obj.GetInt("23");
        vipExp = obj.GetInt("24");
        userStat = obj.GetIntArray("25");
        // Without "26", guildId stays 0 and guildName stays an empty string, not null.
        if (obj.ContainsKey("26"))
        {
            ISFSObject guild = obj.GetSFSObject("26");
            guildId = guild.GetInt("1");
            guildLevel = guild.GetInt("2");
            guildName = guild.GetUtfString("3");
        }
        arr = obj.GetSFSArray("27");
        for (int i = 0; i < arr.Count; i++)
            combiBuffs[arr.GetSFSObject(i).GetInt("1")] = new List<int>(arr.GetSFSObject(i).GetIntArray("2"));
        arr = obj.GetSFSArray("28");
        for (int i = 0; i < arr.Count; i++)
            teamBuffs.Add(new TeamBuffLevel { buffId = arr.GetSFSObject(i).GetInt("1"), buffLevel = arr.GetSFSObject(i).GetInt("2") });
        // This needs three entries: count, reward taken, ruby.
        int[] sevenDay = obj.GetIntArray("29");
        sevenDayCount = sevenDay[0];
        sevenDayCompleteReward = sevenDay[1];
        sevenDayRuby = sevenDay[2];
        questId = obj.GetInt("30");
        questCount = obj.GetInt("31");
        // This needs three entries, one per summon gauge.
        int[] gauges = obj.GetIntArray("32");
        summonGauge1 = gauges[0];
        summonGauge2 = gauges[1];
        summonGauge3 = gauges[2];
        serverAccountId = obj.GetInt("33");
        serverAccountKey = obj.GetUtfString("34");
        arr = obj.GetSFSArray("35");
        noticeUrl = new string[arr.Count];
        for (int i = 0; i < arr.Count; i++)
            noticeUrl[i] = arr.GetSFSObject(i).GetUtfString("1");
        updateContents = obj.GetIntArray("36");
        // This is kept as raw bytes, one per sponsor level whose reward was taken.
        spoonRewardLevel = obj.GetByteArray("37").Bytes;
        lastNameChangedTime = obj.GetLong("38").ToDateTime();
        fishingExp = obj.GetInt("39");
        // This needs four entries in the order guild, battle, social, open world.
        int[] points = obj.GetIntArray("40");
        guildPoint = points[0];
        battlePoint = points[1];
        socialPoint = points[2];
        openWorldPoint = points[3];
    }

    public void Renew()
    {
        // The stat list is replaced with an empty one before SetGameUserDada reads this reply.
        GameDataManager.Instance.StatDataList = new List<int>();
        GameDataManager.Instance.userInfo.SetGameUserDada(this);
    }
}
