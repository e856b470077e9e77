/*
 * Loads hero occupation slot tables and reward tables from the game database, and keeps the
 * player's occupation team choices in PlayerPrefs. On load, HeroOccupationDataHelper sorts each
 * table row into one of 21 lists, one per difficulty and chapter 1–7. It also holds two
 * HeroOccupationSet objects, which are read from PlayerPrefs the first time a team is asked for.
 * The normal set holds 14 UnitSetData slots for Normal and Hard. The hell set holds the Hell teams
 * in its first seven slots. HeroOccupationRewardDataHelper groups reward rows under a
 * "BalanceChapter" string key, and each key holds an ordered list of timed rewards.
 */
using UnityEngine;
using Script.Data.DNData;
using Script.Data.Enum;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Lazy singleton created on first access to Instance; the occupation lists, both team sets and the
/// load flag live on that one object.
/// </summary>
public class HeroOccupationDataHelper
{
    /// <summary>
    /// One list per difficulty and chapter. SetDataLoad clears and refills these same objects, so a
    /// reference returned earlier by GetHeroOccupationList still sees the data after a reload.
    /// </summary>
    private List<HeroOccupation> chaterNomal01 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterNomal02 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterNomal03 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterNomal04 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterNomal05 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterNomal06 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterNomal07 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHard01 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHard02 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHard03 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHard04 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHard05 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHard06 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHard07 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHell01 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHell02 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHell03 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHell04 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHell05 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHell06 = new List<HeroOccupation>();
    private List<HeroOccupation> chaterHell07 = new List<HeroOccupation>();

    /// <summary>
    /// Normal uses data[0..6] and Hard uses data[7..13]. Both sets start with 14 empty slots from
    /// the HeroOccupationSet constructor.
    /// </summary>
    private HeroOccupationSet heroOccupationSet = new HeroOccupationSet();
    /// <summary>
    /// Only data[0..6] is read, and they hold Hell chapters 1–7.
    /// </summary>
    private HeroOccupationSet heroOccupationSetHell = new HeroOccupationSet();

    private static HeroOccupationDataHelper instance;

    public static HeroOccupationDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HeroOccupationDataHelper();
            }

            return instance;
        }
    }

    public OccupationUserInfo occupationUserData;
    public string occupationResultMsg = string.Empty;

    /// <summary>
    /// Set on the first LoadHeroOccupationSet call, so PlayerPrefs is read at most once per
    /// instance.
    /// </summary>
    private bool isLoad = false;

    public DateTime? lastOccupationDate;

    public void SetDataLoad()
    {
        // If the table read returns null, the method returns before clearing anything, so the
        // lists loaded earlier stay in place.
        List<HeroOccupationData> occupationData = SQLiteManager.Instance.GameDatabase.ReadTable<HeroOccupationData>();
        if (occupationData == null) return;

        int count = occupationData.Count;

        // Cleared in place rather than replaced, which keeps outside references to these lists
        // valid.
        chaterNomal01.Clear();
        chaterNomal02.Clear();
        chaterNomal03.Clear();
        chaterNomal04.Clear();
        chaterNomal05.Clear();
        chaterNomal06.Clear();
        chaterNomal07.Clear();
        chaterHard01.Clear();
        chaterHard02.Clear();
        chaterHard03.Clear();
        chaterHard04.Clear();
        chaterHard05.Clear();
        chaterHard06.Clear();
        chaterHard07.Clear();
        chaterHell01.Clear();
        chaterHell02.Clear();
        chaterHell03.Clear();
        chaterHell04.Clear();
        chaterHell05.Clear();
        chaterHell06.Clear();
        chaterHell07.Clear();

        for (int i = 0; i < count; i++)
        {
            HeroOccupation heroOccupation = new HeroOccupation();
            heroOccupation.id = occupationData[i].id;
            heroOccupation.balance = Constant.ToEnum<BalanceType>(occupationData[i].balance_type);
            heroOccupation.chapterNum = occupationData[i].chapter_no;
            heroOccupation.heroGroupId = occupationData[i].hero_group_id;

            // A row is kept only if its balance is Normal, Hard or Hell and its chapter is 1–7.
            // Any other row is dropped without notice.
            if (heroOccupation.balance == BalanceType.Normal)
            {
                switch (heroOccupation.chapterNum)
                {
                    case 1: chaterNomal01.Add(heroOccupation); break;
                    case 2: chaterNomal02.Add(heroOccupation); break;
                    case 3: chaterNomal03.Add(heroOccupation); break;
                    case 4: chaterNomal04.Add(heroOccupation); break;
                    case 5: chaterNomal05.Add(heroOccupation); break;
                    case 6: chaterNomal06.Add(heroOccupation); break;
                    case 7: chaterNomal07.Add(heroOccupation); break;
                }
            }
            else if (heroOccupation.balance == BalanceType.Hard)
            {
                switch (heroOccupation.chapterNum)
                {
                    case 1: chaterHard01.Add(heroOccupation); break;
                    case 2: chaterHard02.Add(heroOccupation); break;
                    case 3: chaterHard03.Add(heroOccupation); break;
                    case 4: chaterHard04.Add(heroOccupation); break;
                    case 5: chaterHard05.Add(heroOccupation); break;
                    case 6: chaterHard06.Add(heroOccupation); break;
                    case 7: chaterHard07.Add(heroOccupation); break;
                }
            }
            else if (heroOccupation.balance == BalanceType.Hell)
            {
                switch (heroOccupation.chapterNum)
                {
                    case 1: chaterHell01.Add(heroOccupation); break;
                    case 2: chaterHell02.Add(heroOccupation); break;
                    case 3: chaterHell03.Add(heroOccupation); break;
                    case 4: chaterHell04.Add(heroOccupation); break;
                    case 5: chaterHell05.Add(heroOccupation); break;
                    case 6: chaterHell06.Add(heroOccupation); break;
                    case 7: chaterHell07.Add(heroOccupation); break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the live internal list, not a copy. For a balance or chapter outside the known cases
    /// (for example Hard chapter 8), it falls back to the Normal chapter 1 list.
    /// </summary>
    public List<HeroOccupation> GetHeroOccupationList(BalanceType balace, byte chapterNum)
    {
        if (balace == BalanceType.Normal)
        {
            switch (chapterNum)
            {
                case 1: return chaterNomal01;
                case 2: return chaterNomal02;
                case 3: return chaterNomal03;
                case 4: return chaterNomal04;
                case 5: return chaterNomal05;
                case 6: return chaterNomal06;
                case 7: return chaterNomal07;
            }
        }
        else if (balace == BalanceType.Hard)
        {
            switch (chapterNum)
            {
                case 1: return chaterHard01;
                case 2: return chaterHard02;
                case 3: return chaterHard03;
                case 4: return chaterHard04;
                case 5: return chaterHard05;
                case 6: return chaterHard06;
                case 7: return chaterHard07;
            }
        }
        else if (balace == BalanceType.Hell)
        {
            switch (chapterNum)
            {
                case 1: return chaterHell01;
                case 2: return chaterHell02;
                case 3: return chaterHell03;
                case 4: return chaterHell04;
                case 5: return chaterHell05;
                case 6: return chaterHell06;
                case 7: return chaterHell07;
            }
        }

        return chaterNomal01;
    }

    /// <summary>
    /// Serializes both sets with JsonUtility under two separate keys. It writes whatever the fields
    /// hold when called.
    /// </summary>
    public void SaveHeroOccupationSet()
    {
        PlayerPrefs.SetString("OccupationHeroSet", JsonUtility.ToJson(heroOccupationSet));
        PlayerPrefs.SetString("OccupationHeroSetHell", JsonUtility.ToJson(heroOccupationSetHell));
    }

    /// <summary>
    /// When a key is missing, PlayerPrefs.GetString returns an empty string, so the default empty
    /// set is kept. A stored value that fails to parse also leaves the default in place.
    /// </summary>
    public void LoadHeroOccupationSet()
    {
        if (isLoad)
        {
            return;
        }

        // The flag is set before reading, so a failed parse is not retried on later calls.
        isLoad = true;

        string temp = PlayerPrefs.GetString("OccupationHeroSet");
        if (!string.IsNullOrEmpty(temp))
        {
            HeroOccupationSet loaded = ReadHeroOccupationSet(temp);
            if (loaded != null) heroOccupationSet = loaded;
        }

        temp = PlayerPrefs.GetString("OccupationHeroSetHell");
        if (!string.IsNullOrEmpty(temp))
        {
            HeroOccupationSet loaded = ReadHeroOccupationSet(temp);
            if (loaded != null) heroOccupationSetHell = loaded;
        }
    }

    /// <summary>
    /// Returns null for malformed JSON, which makes JsonUtility throw ArgumentException. It also
    /// returns null for a set with fewer than 14 slots, since GetHeroOccupationSet indexes up to
    /// data[13]. Both cases make the caller keep its current set.
    /// </summary>
    private HeroOccupationSet ReadHeroOccupationSet(string json)
    {
        try
        {
            HeroOccupationSet result = JsonUtility.FromJson<HeroOccupationSet>(json);
            if (result == null || result.data == null || result.data.Count < 14) return null;
            return result;
        }
        catch (ArgumentException)
        {
            return null;
        }
    }

    /// <summary>
    /// Adds the pet's power and the power of three hero slots in the current team.
    /// occupationUserData must be set first. The pet is renewed with HeroSettingType.None, and each
    /// hero is force-renewed with HeroSettingType.Occupation before its FightPoint is read. Slots
    /// whose lookup returns null add nothing.
    /// </summary>
    public int GetOccupationFightPoint()
    {
        int result = 0;

        var data = HeroOccupationDataHelper.Instance.GetCurHeroOccupationSet();

        Pet pet = PetDataHelper.Instance.GetPet(data.pet);
        if (pet != null)
        {
            pet.RenewFinalStat(HeroSettingType.None);
            result += pet.PetFightPoint;
        }

        for (int i = 0; i < 3; i++)
        {
            Hero hero = HeroDataHelper.Instance.GetHero(data.heros[i]);
            if (hero == null) continue;

            hero.ForceRenewFinalStat(HeroSettingType.Occupation);
            result += hero.FightPoint;
        }

        return result;
    }

    /// <summary>
    /// Passes the current occupation's difficulty and chapter to the team buff check, so
    /// occupationUserData must be assigned.
    /// </summary>
    public void CheckCurTeamBuff()
    {
        TeamBuffDataHelper.Instance.CheckTeamBuff(occupationUserData.balanceType, occupationUserData.chapterNum);
    }

    public UnitSetData GetCurHeroOccupationSet()
    {
        return GetHeroOccupationSet(occupationUserData.balanceType, occupationUserData.chapterNum);
    }

    /// <summary>
    /// Loads the saved sets on first use, then maps the difficulty and chapter to a slot. For
    /// example, Hard chapter 3 gives heroOccupationSet.data[9], and Hell chapter 3 gives
    /// heroOccupationSetHell.data[2]. Both known ranges return the stored object, so callers that
    /// change it change the saved team. An unknown pair gets a new, unstored UnitSetData, and edits
    /// to it are lost.
    /// </summary>
    public UnitSetData GetHeroOccupationSet(BalanceType balace, byte chapterNum)
    {
        LoadHeroOccupationSet();

        if (balace == BalanceType.Normal)
        {
            switch (chapterNum)
            {
                case 1: return heroOccupationSet.data[0];
                case 2: return heroOccupationSet.data[1];
                case 3: return heroOccupationSet.data[2];
                case 4: return heroOccupationSet.data[3];
                case 5: return heroOccupationSet.data[4];
                case 6: return heroOccupationSet.data[5];
                case 7: return heroOccupationSet.data[6];
            }
        }
        else if (balace == BalanceType.Hard)
        {
            switch (chapterNum)
            {
                case 1: return heroOccupationSet.data[7];
                case 2: return heroOccupationSet.data[8];
                case 3: return heroOccupationSet.data[9];
                case 4: return heroOccupationSet.data[10];
                case 5: return heroOccupationSet.data[11];
                case 6: return heroOccupationSet.data[12];
                case 7: return heroOccupationSet.data[13];
            }
        }
        else if (balace == BalanceType.Hell)
        {
            switch (chapterNum)
            {
                case 1: return heroOccupationSetHell.data[0];
                case 2: return heroOccupationSetHell.data[1];
                case 3: return heroOccupationSetHell.data[2];
                case 4: return heroOccupationSetHell.data[3];
                case 5: return heroOccupationSetHell.data[4];
                case 6: return heroOccupationSetHell.data[5];
                case 7: return heroOccupationSetHell.data[6];
            }
        }

        return new UnitSetData();
    }
}

/// <summary>
/// One occupation table row after its balance text has been converted to BalanceType.
/// </summary>
public class HeroOccupation
{
    public int id;
    public BalanceType balance;
    public byte chapterNum;
    public ObscuredInt heroGroupId;
}

#region OccupationSet
/// <summary>
/// Serializable description of the occupation the player holds. CheckCurTeamBuff and
/// GetCurHeroOccupationSet read its balanceType and chapterNum.
/// </summary>
[System.Serializable]
public class OccupationUserInfo
{
    public byte chapterNum;
    public BalanceType balanceType;
    public int id;
    public int level;
    public string name;
    public string guildName;
    public int iconId;
    public DateTime time;

    public OccupationUserInfo()
    {
        // Each new instance is stamped with local time at construction.
        time = DateTime.Now;
    }
}

/// <summary>
/// Serializable wrapper so JsonUtility can store the slot list. The constructor fills 14 empty
/// slots, seven Normal then seven Hard.
/// </summary>
[System.Serializable]
public class HeroOccupationSet
{
    public List<UnitSetData> data = new List<UnitSetData>();

    public HeroOccupationSet()
    {
        data.Clear();

        for (int i = 0; i < 14; i++)
        {
            UnitSetData tempData = new UnitSetData();
            data.Add(tempData);
        }
    }
}

/// <summary>
/// One team: three hero ids and a pet id. The value -1 marks an empty slot.
/// </summary>
[System.Serializable]
public class UnitSetData
{
    public int[] heros;
    public int pet;

    public UnitSetData()
    {
        heros = new int[3] { -1, -1, -1 };
        pet = -1;
    }
}
#endregion
/// <summary>
/// Lazy singleton holding the occupation rewards, grouped by difficulty and chapter.
/// </summary>
public class HeroOccupationRewardDataHelper
{
    /// <summary>
    /// The key is the BalanceType name followed by the chapter number, for example Hard and 3 give
    /// "Hard3".
    /// </summary>
    public Dictionary<string, HeroOccuaptionReward> data;

    private static HeroOccupationRewardDataHelper instance;

    public static HeroOccupationRewardDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HeroOccupationRewardDataHelper();
            }

            return instance;
        }
    }

    public void SetDataLoad()
    {
        // A null table read leaves the current dictionary untouched. Otherwise the dictionary is
        // cleared and rebuilt.
        List<HeroOccupationRewardData> rewardData = SQLiteManager.Instance.GameDatabase.ReadTable<HeroOccupationRewardData>();
        if (rewardData == null) return;

        int count = rewardData.Count;

        if (data == null)
        {
            data = new Dictionary<string, HeroOccuaptionReward>();
        }

        data.Clear();

        for (int i = 0; i < count; i++)
        {
            var key = string.Format("{0}{1}", Constant.ToEnum<BalanceType>(rewardData[i].balance_type), rewardData[i].chapter_no);
            // The first row for a key sets id, balance and chapter. Every later row with the same
            // key only adds a reward. Rewards are kept in table row order.
            if (!data.ContainsKey(key))
            {
                HeroOccuaptionReward temp = new HeroOccuaptionReward();
                temp.id = rewardData[i].id;
                temp.balance_type = Constant.ToEnum<BalanceType>(rewardData[i].balance_type);
                temp.chapter_no = rewardData[i].chapter_no;
                OccuaptionReward rewardInfo = new OccuaptionReward();
                rewardInfo.time = rewardData[i].reward_min;
                rewardInfo.reward = new RewardSimpleData(Constant.ToEnum<RewardDataType>(rewardData[i].occupation_reward_type), rewardData[i].occupation_reward, rewardData[i].occupation_reward_count, (int)rewardData[i].occupation_reward_option, 1);
                temp.rewards.Add(rewardInfo);

                data.Add(key, temp);
            }
            else
            {
                OccuaptionReward rewardInfo = new OccuaptionReward();
                rewardInfo.time = rewardData[i].reward_min;
                rewardInfo.reward = new RewardSimpleData(Constant.ToEnum<RewardDataType>(rewardData[i].occupation_reward_type), rewardData[i].occupation_reward, rewardData[i].occupation_reward_count, (int)rewardData[i].occupation_reward_option, 1);
                data[key].rewards.Add(rewardInfo);
            }
        }
    }

    /// <summary>
    /// Builds the same "Hard3"-style key as the loader. The dictionary indexer throws if no row was
    /// loaded for that pair.
    /// </summary>
    public HeroOccuaptionReward GetHeroOccupationReward(BalanceType balanceType, byte chapterNo)
    {
        return data[string.Format("{0}{1}", balanceType, chapterNo)];
    }
}

/// <summary>
/// Rewards for one difficulty and chapter. The list is created in the constructor so the loader can
/// add to it straight away.
/// </summary>
public class HeroOccuaptionReward
{
    public int id;
    public BalanceType balance_type;
    public byte chapter_no;
    public List<OccuaptionReward> rewards;
    public int occupation_reward;
    public int occupation_reward_count;
    public int occupation_time_reward;
    public int occupation_time_reward_count;

    public HeroOccuaptionReward()
    {
        rewards = new List<OccuaptionReward>();
    }
}

/// <summary>
/// reward_min from the table paired with the reward granted for it.
/// </summary>
public class OccuaptionReward
{
    public int time;
    public RewardSimpleData reward;
}
