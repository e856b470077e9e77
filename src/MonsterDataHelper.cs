/*
 * Builds an in-memory monster catalogue from the MonsterData database table and serves lookups
 * from it. SetDataLoad must run before any other member, because it creates and fills both
 * monsterDic (id to Monster) and parsingMonster (lowercased prefab name to BundleID).
 * GetMonsterStat returns a DeepCopy of a catalogue entry and then scales its stats by the current
 * stage or dungeon multipliers. GetBundleID and GetMonsterName read the two dictionaries directly.
 * One shared instance is reached through Instance.
 */
using Script.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterDataHelper
{
    /// <summary>
    /// Created lazily by the Instance getter on first access.
    /// </summary>
    private static MonsterDataHelper instance;
    /// <summary>
    /// Filled only by SetDataLoad and null until then, so GetBundleID throws NullReferenceException
    /// if it is called earlier.
    /// </summary>
    private Dictionary<string, int> parsingMonster;
    private TextAsset table;
    public MonsterDataHelper()
    {
    }

    public static MonsterDataHelper Instance
    {
        get
        {
            if (instance == null)
                instance = new MonsterDataHelper();
            return instance;
        }
    }

    public Dictionary<int, Monster> monsterDic;

    /// <summary>
    /// A null table result returns before anything is cleared, so previously loaded data stays in
    /// place. Otherwise both dictionaries are emptied and refilled, and null rows are skipped.
    /// </summary>
    public void SetDataLoad()
    {
        List<Script.Data.DNData.MonsterData> monsterList = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.MonsterData>();
        if (monsterList == null)
            return;
        int length = monsterList.Count;

        if (monsterDic == null)
            monsterDic = new Dictionary<int, Monster>();

        if (parsingMonster == null)
            parsingMonster = new Dictionary<string, int>();

        monsterDic.Clear();
        parsingMonster.Clear();

        for (int i = 0; i < length; i++)
        {
            if(monsterList[i] != null)
            {
                Monster monster = new Monster();
                monster.index = monsterList[i].id;
                monster.nameCode = monster.index;
                monster.prefabName = monsterList[i].prefab_name;
                monster.GuideBook_Position = new Vector3(monsterList[i].guide_book_vector_x.IntToPermil(), monsterList[i].guide_book_vector_y.IntToPermil(), monsterList[i].guide_book_vector_z.IntToPermil());
                monster.GuideBook_Offset = monsterList[i].guide_book_offset;
                monster.mentDie = monsterList[i].die_msg_id;
                // Writes fixed slots of mentIndexes (0-2), attackIndex (0-2) and
                // specialAttackIndex (0-6), so Monster must supply arrays at least that long.
                monster.mentIndexes[0] = monsterList[i].msg1_id;
                monster.mentIndexes[1] = monsterList[i].msg2_id;
                monster.mentIndexes[2] = monsterList[i].msg3_id;
                monster.mentFirstSkill = monsterList[i].skill1_msg_id;
                monster.mentSecondSkill = monsterList[i].skill2_msg_id;
                monster.type = (MonsterType)monsterList[i].monster_type;
                monster.eBattleStyle = (Script.Data.Enum.E_BattleStyle)monsterList[i].monster_charge;
                monster.grade = monsterList[i].grade;
                monster.level = monsterList[i].level;
                // Stored as thousandths: a table value of 1500 becomes a scale of 1.5f.
                monster.scale = (monsterList[i].scale * 0.001f);
                monster.elementType = (Script.Data.Enum.E_ElementType)monsterList[i].attribute_type;
                monster.stat.hp = monsterList[i].hp;
                monster.stat.dex = monsterList[i].dex;
                monster.stat.att = monsterList[i].attack;
                monster.stat.hit = monsterList[i].hit;
                monster.stat.avoid = monsterList[i].avoid;
                monster.stat.speed = monsterList[i].speed;
                monster.stat.element = monsterList[i].attribute_value;

                monster.attackIndex[0] = monsterList[i].attack1_id;
                monster.attackIndex[1] = monsterList[i].attack2_id;
                monster.attackIndex[2] = monsterList[i].attack3_id;

                monster.specialAttackIndex[0] = monsterList[i].boss_skill_id1;
                monster.specialAttackIndex[1] = monsterList[i].boss_skill_id2;
                monster.specialAttackIndex[2] = monsterList[i].boss_skill_id3;
                monster.specialAttackIndex[3] = monsterList[i].boss_skill_id4;
                monster.specialAttackIndex[4] = monsterList[i].boss_skill_id5;
                monster.specialAttackIndex[5] = monsterList[i].boss_skill_id6;
                monster.specialAttackIndex[6] = monsterList[i].boss_skill_id7;

                monster.BundleID = (int)monsterList[i].is_player_attack;

                // Dictionary.Add throws ArgumentException on a repeated key. Two rows with the
                // same id, or with prefab names that match ignoring case, abort the load and leave
                // both dictionaries partly filled. A null prefab_name throws at ToLower.
                parsingMonster.Add(monster.prefabName.ToLower(), monster.BundleID);
                monsterDic.Add(monster.index, monster);
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id that SetDataLoad did not load. Test maps, Siege and
    /// OpenWorld return the copy unscaled. Adventure scales by GameManager's stage stats and other
    /// modes by its dungeonInfo stats; when that object is null, the copy comes back unscaled.
    /// </summary>
    public Monster GetMonsterStat(int index)
    {
        Monster monster = monsterDic[index].DeepCopy();
        if (Globals.isTestMap == true)
        {
        }
        else if (Extensions.InGameType == E_InGameType.Siege || Extensions.InGameType == E_InGameType.OpenWorld)
        {
        }
        else if (Extensions.InGameType == E_InGameType.Adventure)
        {
            if (NonCreateSingleton<GameManager>.Instance.stage != null)
            {
                Stage stage = NonCreateSingleton<GameManager>.Instance.stage;
                // Each stat is cast to int, multiplied by its IntToPermil factor and truncated
                // toward zero: hp 1001 with a factor of 1.5 gives 1501.5, stored as 1501. The
                // other five stats follow the same pattern, and element is not scaled.
                monster.stat.hp = (int)((int)monster.stat.hp * stage.stat.hp.IntToPermil());
                monster.stat.dex = (int)((int)monster.stat.dex * stage.stat.dex.IntToPermil());
                monster.stat.att = (int)((int)monster.stat.att * stage.stat.att.IntToPermil());
                monster.stat.hit = (int)((int)monster.stat.hit * stage.stat.hit.IntToPermil());
                monster.stat.avoid = (int)((int)monster.stat.avoid * stage.stat.avoid.IntToPermil());
                monster.stat.speed = (int)((int)monster.stat.speed * stage.stat.speed.IntToPermil());
            }
        }
        else if (Extensions.InGameType != E_InGameType.Adventure)
        {
            if (NonCreateSingleton<GameManager>.Instance.dungeonInfo != null)
            {
                DungeonInfo stage = NonCreateSingleton<GameManager>.Instance.dungeonInfo;
                monster.stat.hp = (int)((int)monster.stat.hp * stage.stat.hp.IntToPermil());
                monster.stat.dex = (int)((int)monster.stat.dex * stage.stat.dex.IntToPermil());
                monster.stat.att = (int)((int)monster.stat.att * stage.stat.att.IntToPermil());
                monster.stat.hit = (int)((int)monster.stat.hit * stage.stat.hit.IntToPermil());
                monster.stat.avoid = (int)((int)monster.stat.avoid * stage.stat.avoid.IntToPermil());
                monster.stat.speed = (int)((int)monster.stat.speed * stage.stat.speed.IntToPermil());
            }
        }
        return monster;
    }

    /// <summary>
    /// Matching ignores case because keys were stored lowercased. An unknown name yields 1, and a
    /// null name throws at ToLower.
    /// </summary>
    public int GetBundleID(string name)
    {
        name = name.ToLower();

        if (parsingMonster.ContainsKey(name))
        {
            return parsingMonster[name];
        }

        return 1;
    }

    /// <summary>
    /// nameCode was set equal to the monster id in SetDataLoad, so the id doubles as the
    /// localization key. An unknown id throws KeyNotFoundException.
    /// </summary>
    public string GetMonsterName(int id)
    {
        var monster = monsterDic[id];
        return LocalizationData.Instance.GetWord(monster.nameCode);
    }

    /// <summary>
    /// Returns a fixed label for each listed MonsterType and an empty string for any other value.
    /// </summary>
    public string GetMonsterTypeName(MonsterType type)
    {
        switch(type)
        {
            case MonsterType.Monster:           return "몬스터";
            case MonsterType.EliteMonster:      return "엘리스몬스터";
            case MonsterType.StageBoss:         return "스테이지보스";
            case MonsterType.EliteBoss:         return "엘리트보스";
            case MonsterType.WorldBoss:         return "월드보스";
            case MonsterType.ChapterBoss:       return "챕터보스";
        }
        return string.Empty;
    }
}
