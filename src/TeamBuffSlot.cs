/*
 * Shows the three heroes of a team as class and element icons, plus the two team buffs they earn.
 * Each Invalidate overload takes its three heroes from a different source: a saved team, a balance
 * and chapter preset, or an array. Each overload draws the heroes, calls
 * TeamBuffDataHelper.CheckTeamBuff, then reads that helper's classBuff and atrributeBuff fields.
 * That order matters, because the fields are read right after the check. curBattleStyle and
 * curElement keep the class and element last drawn at each position.
 */
using UnityEngine;

using Script.Data.Enum;


public class TeamBuffSlot : MonoBehaviour
{
    public bool twoLine;

    #region Link
    UILabel battleStyleStatLab;             
    UILabel elementStatLab;              

    bool init;

    /// <summary>
    /// Class and element last drawn per position; an empty position holds None.
    /// </summary>
    E_Class[] curBattleStyle = new E_Class[3];
    E_ElementType[] curElement = new E_ElementType[3];

    UISprite[] battleStyleIcon = new UISprite[3];
    UISprite[] battleStyleBack = new UISprite[3];
    UISprite[] elementIcon = new UISprite[3];
    #endregion

    /// <summary>
    /// Children are named by index 0 to 2 under BattleStyle and Element, one per team position.
    /// </summary>
    void Init()
    {
        if (init)
            return;

        init = true;

        Transform tr = transform;

        for(int i = 0; i < 3; i++)
        {
            battleStyleBack[i] = tr.Find(string.Format("BattleStyle/{0}", i)).GetComponent<UISprite>();
            battleStyleIcon[i] = tr.Find(string.Format("BattleStyle/{0}/Icon", i)).GetComponent<UISprite>();
            elementIcon[i] = tr.Find(string.Format("Element/{0}", i)).GetComponent<UISprite>();
        }
        battleStyleStatLab = tr.Find("BattleStyle/Stat").GetComponent<UILabel>();
        elementStatLab = tr.Find("Element/Stat").GetComponent<UILabel>();
    }

    public void Invalidate(int teamIndex)
    {
        Init();
        
        TeamInfo teamInfo = GameDataManager.Instance.userInfo.GetTeamInfo(teamIndex);
        
        Hero hero;
        for (int i = 0; i < 3; i++)
        {
            // The team's EquipHeroList needs at least three entries; a null hero is drawn as an
            // empty position.
            hero = HeroDataHelper.Instance.GetHero(teamInfo.EquipHeroList[i]);
            Invalidate_Hero(i, hero);
        }

        TeamBuffDataHelper.Instance.CheckTeamBuff(teamIndex);
        
        int id = TeamBuffDataHelper.Instance.classBuff;
        Invalidate_Buff(id, false);
        id = TeamBuffDataHelper.Instance.atrributeBuff;
        Invalidate_Buff(id, true);
    }

    public void Invalidate(BalanceType balace, byte chapterNum)
    {
        Init();

        UnitSetData heroOccu = HeroOccupationDataHelper.Instance.GetHeroOccupationSet(balace, chapterNum);
        
        Hero hero;
        for (int i = 0; i < 3; i++)
        {
            hero = HeroDataHelper.Instance.GetHero(heroOccu.heros[i]);
            Invalidate_Hero(i, hero);
        }

        TeamBuffDataHelper.Instance.CheckTeamBuff(balace, chapterNum);

        int id = TeamBuffDataHelper.Instance.classBuff;
        Invalidate_Buff(id, false);
        id = TeamBuffDataHelper.Instance.atrributeBuff;
        Invalidate_Buff(id, true);
    }
    
    public void Invalidate(Hero[] hero)
    {
        Init();

        // The array needs at least three entries; null entries are drawn as empty positions.
        for (int i = 0; i < 3; i++)
            Invalidate_Hero(i, hero[i]);

        TeamBuffDataHelper.Instance.CheckTeamBuff(hero);
        int id = TeamBuffDataHelper.Instance.classBuff;
        Invalidate_Buff(id, false);
        id = TeamBuffDataHelper.Instance.atrributeBuff;
        Invalidate_Buff(id, true);
    }

    /// <summary>
    /// Buff index 0 means no buff and shows a localized fallback word, different for element and
    /// class. Any other index must be a key of teamBuffDic; its buff type formats the current value
    /// with twoLine passed through.
    /// </summary>
    void Invalidate_Buff(int buffIndex, bool isElement)
    {
        if (buffIndex == 0)
        {
            if (isElement)
                elementStatLab.text = LocalizationData.Instance.GetWord(17059);
            else
                battleStyleStatLab.text = LocalizationData.Instance.GetWord(17058);
        }
        else
        {
            TeamBuff data = TeamBuffDataHelper.Instance.teamBuffDic[buffIndex];
            if (isElement)
                elementStatLab.text = data.buffType.ToStringWithUpMark(data.curBuffValue, twoLine);
            else
                battleStyleStatLab.text = data.buffType.ToStringWithUpMark(data.curBuffValue, twoLine);
        }
    }

    void Invalidate_Hero(int index, Hero hero)
    {
        // For an empty position the class back and icon are hidden, but the element icon stays
        // enabled and gets the sprite name for E_ElementType.None.
        if(hero == null)
        {
            curBattleStyle[index] = E_Class.None;
            curElement[index] = E_ElementType.None;

            battleStyleBack[index].enabled = false;
            battleStyleIcon[index].enabled = false;
        }
        else
        {
            curBattleStyle[index] = hero.Data.eClass;
            curElement[index] = hero.Data.elementType;

            battleStyleBack[index].enabled = true;
            // The class back is drawn from the hero's element, using the true variant of the
            // element sprite name, while elementIcon below uses the false one.
            battleStyleBack[index].spriteName = curElement[index].GetElementSpriteName(true);

            battleStyleIcon[index].enabled = true;
            battleStyleIcon[index].spriteName = curBattleStyle[index].GetBattleStyleSpriteName();
        }

        elementIcon[index].spriteName = curElement[index].GetElementSpriteName(false);
    }
}
