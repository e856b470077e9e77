using Sfs2X.Entities.Data;

// A hero as replies send it: "1" int netId, "2" int heroId, "3" short level, "4" byte grade,
// "5" byte strength, "6" byte transcend, "7" byte levelTrans.
public class HeroSimpleData
{
    public int netId;
    public int heroId;
    public int level = 1;
    public int grade;
    public int strength;
    public int transcend;
    public int levelTrans;

    /// <summary>
    /// The short and byte fields are widened to int.
    /// </summary>
    public HeroSimpleData(ISFSObject obj)
    {
        netId = obj.GetInt("1");
        heroId = obj.GetInt("2");
        level = obj.GetShort("3");
        grade = obj.GetByte("4");
        strength = obj.GetByte("5");
        transcend = obj.GetByte("6");
        levelTrans = obj.GetByte("7");
    }

    /// <summary>
    /// This leaves netId 0, strength 0, levelTrans 0 and level 1.
    /// </summary>
    public HeroSimpleData(int heroId, int grade, int transcend)
    {
        this.heroId = heroId;
        this.grade = grade;
        this.transcend = transcend;
    }

    public Hero ToHero()
    {
        Hero hero = new Hero();
        hero.NetID = netId;
        hero.ID = heroId;
        hero.SetHeroData(heroId);
        hero.curLevel = level;
        hero.curGrade = grade;
        hero.curStrength = strength;
        hero.curTranscend = transcend;
        hero.curLevelTrans = levelTrans;
        // This runs after every cur field above is set.
        hero.RenewBasicStat();
        return hero;
    }
}
