/*
 * Holds one hero's table row and exposes it through the reward and secret-shop interfaces. Names
 * are read from LocalizationData and owned piece counts from ItemDataHelper. DeepCopy gives a
 * caller its own Stat. tempHero and GetGuideBookHero both wrap the row in a Hero at its table
 * grade, but only tempHero also computes stats.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;
using UnityEngine;

[System.Serializable]
public class HeroInfoData : IReward, ISecretShopItem
{
    //table
    public int index;
    public ObscuredInt group_id;
    public int nameCode;
    public int classCode;
    public string Prefab;
    public E_Class eClass;
    public E_BattleStyle eBattleStyle;
    public int grade;
    public int maxUpgrade;
    public int equipNum;
    public int relicNum;
    public int petNum;
    public E_ElementType elementType;
    public ObscuredInt attackDebuff;
    public ObscuredInt firstSkill;
    public ObscuredInt secondSkill;
    public int comboSkill;
    public int firstSkillWord;
    public int secondSKillWord;
    public ObscuredInt fixPassiveSKill;
    public int fixPassiveSKillWord;
    public int mentDie;
    public int mentFirstSkill;
    public int mentSecondSkill;
    public float aggroRatio;
    public int fightPoint;
    public int pieceID;
    public int pieceNum;
    
    public ObscuredInt[] attackIndex = new ObscuredInt[3];
    
    public float scale;
    
    public int GuideBook_Tab;
    public int GuideBook_Num;
    public Vector3 GuideBook_Position;
    public float GuideBook_Offset;

    public Stat stat = new Stat();

    public string[] itemGetPoint;
    
    public E_StatType eLeaderType;
    public int leaderNameIndex;
    public ObscuredFloat[] leaderValue = new ObscuredFloat[4];
    
    public E_ElementType leaderBuffElement;

    public int TranscendPrefab;
    public int bundleID;

    public RewardDataType[] dissolveRewardType = new RewardDataType[2];
    public int[] dissolveRewardId = new int[2];

    public bool IsHuman = false;

    /// <summary>
    /// MemberwiseClone copies fields shallowly, so only stat is replaced with its own copy; the
    /// arrays and other reference fields remain shared with the original.
    /// </summary>
    public HeroInfoData DeepCopy()
    {
        var target = (HeroInfoData)this.MemberwiseClone();
        target.stat = this.stat.DeepCopy();
        return target;
    }
        

    /// <summary>
    /// Builds a throwaway Hero at the table grade and runs RenewBasicStat before RenewFinalStat
    /// with no setting type; GetGuideBookHero builds the same Hero without those two calls.
    /// </summary>
    public Hero tempHero()
    {
        var hero = new Hero
        {
            ID = index,
            Data = this,
            curGrade = grade
        };
        hero.RenewBasicStat();
        hero.RenewFinalStat(HeroSettingType.None);
        return hero;
    }
    
    public Hero GetGuideBookHero()
    {
        return new Hero
        {
            ID = index,
            Data = this,
            curGrade = grade
        };
    }

    public string GetLeaderInfo(int transcend)
    {
        return this.ToStringLeaderBuff(transcend);
    }
    
    /// <summary>
    /// Name keys are consecutive per transcend step: leaderNameIndex 500 with transcend 2 reads
    /// word 502.
    /// </summary>
    public string GetLeaderName(int transcend)
    {
        return LocalizationData.Instance.GetWord(leaderNameIndex + transcend);
    }

    public string Name => LocalizationData.Instance.GetWord(index);
    public RewardSimpleData RewardSimple => new RewardSimpleData(RewardDataType.Hero_Piece, index,0,0,1); // Hero는 1개보상이라서 임시로1
    public string[] GetPoint => itemGetPoint;
    public int Id => index;
    public int Grade => grade;
    public E_ElementType ElementType => elementType;
    public E_Class ClassType => eClass;
    public int MaxPieceCount => pieceNum;
    public int CurPieceCount => ItemDataHelper.Instance.GetItem(index);
    /// <summary>
    /// Orders by tab first, then by number within the tab: tab 2, number 15 gives 2015, which stays
    /// below any tab-3 value while numbers are under 1000.
    /// </summary>
    public int SortValue => GuideBook_Tab * 1000 + GuideBook_Num;
}
