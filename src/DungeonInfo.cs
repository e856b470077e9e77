using Script.Data.Enum;

public class DungeonInfo
{
    public int ID;
    public int NameCode;
    public E_InGameType IngameType;
    public E_DungeonType DungeonType;
    public int Level;
    public string Map;
    public int Group;
    public byte flag;
    public int Time;
    public int playTime;
    public int CountMonster;
    public int NPC;
    public RewardDataType ticketType;
    public int ticketIndex;
    public int Ticket;
    public bool isSkillCamera;
    public int CameraInit;
    public int CameraEnding;
    public int RewardClear;
    public int RewardFail;
    public int bossId;
    public int BossHp;
    public int curBossHP;
    public int StageLevelPoint;
    public int recommendFightPoint;
    public E_ElementType recommnedElement;
    public int limitFightPoint;
    public int bossInfo1;
    public int bossInfo2;
    public float angerInterval;
    public float angerValue;
    public Stat stat = new Stat();

    public string NPCname
    {
        // The word is looked up again on every read.
        get { return LocalizationData.Instance.GetWord(NPC); }
    }

    public float BossRatio
    {
        // The share of boss HP left; for example, 250 of 1000 gives 0.25. When BossHp is 0 this
        // returns 0 rather than NaN or infinity.
        get { return BossHp == 0 ? 0f : (float)curBossHP / BossHp; }
    }
}
