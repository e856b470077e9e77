using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;
using SealServerCommon.DataWraper.BattleInfo;

// The opponent of a PvP-style battle as the battle code sees it.
public class EnemyBattle
{
    // Order of CollecttionbuffValue, as Hero.GetCollectionBuff reads it.
    static readonly E_StatType[] COLLECTION_STATS = { E_StatType.HP, E_StatType.Att, E_StatType.Dex, E_StatType.Hit, E_StatType.Avoid, E_StatType.Speed };

    public int userId;
    public string target;
    public int fightPoint;
    public int leaderHeroId;
    public int titleId;
    public int guildBuff;
    public Hero[] heroList = new Hero[0];
    public Pet pet;
    /// <summary>
    /// There are two team buff slots, and each slot's level sits at the same index in
    /// teamBuffLevel.
    /// </summary>
    public int[] teamBuff = new int[2];
    public int[] teamBuffLevel = new int[2];
    public int coupleStat;
    public int bestFriendStat;
    public int mentorStat;
    public int rivalStat;
    /// <summary>
    /// Six entries, one for each COLLECTION_STATS stat at the same index.
    /// </summary>
    public ObscuredInt[] CollecttionbuffValue = new ObscuredInt[6];

    public void SetPvPUser(PVPUserDataObject data)
    {
        userId = data.userId;
        target = data.nickname;
        fightPoint = data.fightPoint;
        leaderHeroId = data.leaderHeroId;
        titleId = data.titleId;
        guildBuff = data.guildBuff;
        heroList = data.heroList;
        pet = data.pet;
    }

    // Hero collection buffs whose heroes are all in the opponent's team.
    public void CheckHeroCollection()
    {
        // Values are reset first because they are summed below, and a repeated call would
        // otherwise add twice.
        for (int i = 0; i < CollecttionbuffValue.Length; i++)
            CollecttionbuffValue[i] = 0;

        foreach (CombinationBuff buff in CombinationBuffDataHelper.Instance.combinationBuff.Values)
        {
            int index = Array.IndexOf(COLLECTION_STATS, buff.buffType);
            // Only hero-type buffs for one of the six listed stats count.
            if (buff.combinationType != CombinationType.Hero || index < 0)
                continue;
            // A needId of 0 marks an empty slot and always matches. For example, needs {12, 0}
            // pass when hero 12 is in the team.
            if (Array.TrueForAll(buff.needId, id => id == 0 || Array.Exists(heroList, h => h.Data.index == id)))
                CollecttionbuffValue[index] += buff.buffValue;
        }
    }
}
