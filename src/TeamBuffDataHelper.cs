using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;

public class TeamBuffDataHelper
{
    private static TeamBuffDataHelper instance;

    public static TeamBuffDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new TeamBuffDataHelper();
            return instance;
        }
    }

    public Dictionary<int, TeamBuff> teamBuffDic = new Dictionary<int, TeamBuff>();
    public int classBuff;
    public int atrributeBuff;

    public void SetDataLoad()
    {
        List<TeamBuffData> list = SQLiteManager.Instance.GameDatabase.ReadTable<TeamBuffData>();
        // A null table keeps the buffs loaded before.
        if (list == null) return;

        teamBuffDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            TeamBuff buff = new TeamBuff();
            buff.id = list[i].id;
            buff.teamType = list[i].team_buff_type;
            buff.needId = new int[] { list[i].need_obj_id_1, list[i].need_obj_id_2, list[i].need_obj_id_3, list[i].need_obj_id_4 };
            buff.buffType = (E_StatType)list[i].buff_type;
            buff.buffValue = list[i].buff_value;
            // Every buff starts at level 1 until SetTeamBuffLevel applies a stored level.
            buff.buffLevel = 1;
            // Add throws if the table holds the same id twice.
            teamBuffDic.Add(buff.id, buff);
        }
    }

    public void SetTeamBuffLevel(int buffId, int buffLevel)
    {
        // An unknown buff id is ignored.
        if (teamBuffDic.ContainsKey(buffId)) teamBuffDic[buffId].buffLevel = buffLevel;
    }

    public void CheckTeamBuff(int teamIndex)
    {
        // -1 selects the team that GetTeamInfo returns without an index.
        TeamInfo teamInfo = teamIndex == -1 ? GameDataManager.Instance.userInfo.GetTeamInfo() : GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex);
        // Only the first three seats are read.
        Hero[] heroes = new Hero[3];
        for (int i = 0; i < heroes.Length; i++)
            heroes[i] = HeroDataHelper.Instance.GetHero(teamInfo.EquipHeroList[i]);
        CheckTeamBuff(heroes);
    }

    public void CheckTeamBuff(BalanceType balance, byte chapterNum)
    {
        UnitSetData set = HeroOccupationDataHelper.Instance.GetHeroOccupationSet(balance, chapterNum);
        Hero[] heroes = new Hero[3];
        for (int i = 0; i < heroes.Length; i++)
            heroes[i] = HeroDataHelper.Instance.GetHero(set.heros[i]);
        CheckTeamBuff(heroes);
    }

    /// <summary>
    /// Picks at most one class buff (teamType 1) and one attribute buff (any other teamType); 0
    /// means none matched.
    /// </summary>
    public void CheckTeamBuff(Hero[] heroes)
    {
        classBuff = 0;
        atrributeBuff = 0;
        List<int> classes = new List<int>();
        List<int> elements = new List<int>();
        for (int i = 0; i < heroes.Length; i++)
        {
            // Empty seats add no class or element.
            if (heroes[i] == null) continue;
            classes.Add((int)heroes[i].Data.eClass);
            elements.Add((int)heroes[i].Data.elementType);
        }
        foreach (TeamBuff buff in teamBuffDic.Values)
        {
            if (buff.teamType == 1)
            {
                // Once a buff is set, later matches are skipped, so the first match met while
                // iterating wins.
                if (classBuff == 0 && IsMatch(buff.needId, classes)) classBuff = buff.id;
            }
            else if (atrributeBuff == 0 && IsMatch(buff.needId, elements))
            {
                atrributeBuff = buff.id;
            }
        }
    }

    /// <summary>
    /// Each non-zero required id uses up one hero entry, so {3, 3, 0, 0} needs two heroes of kind
    /// 3; a list of only zeros always matches.
    /// </summary>
    private bool IsMatch(int[] needId, List<int> have)
    {
        // Works on a copy so the caller's list keeps its entries.
        List<int> rest = new List<int>(have);
        for (int i = 0; i < needId.Length; i++)
        {
            if (needId[i] == 0) continue;
            if (!rest.Remove(needId[i])) return false;
        }
        return true;
    }
}
