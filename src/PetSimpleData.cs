using Sfs2X.Entities.Data;

// A pet as replies send it: "1" int netId, "2" int petId, "3" int exp, then short stats "4" att,
// "5" hp, "6" hit, "7" dex, "8" speed, "9" avoid.
public class PetSimpleData
{
    public int netId;
    public int petId;
    public int exp;
    public int att;
    public int hp;
    public int hit;
    public int dex;
    public int speed;
    public int avoid;

    public PetSimpleData(ISFSObject obj)
    {
        netId = obj.GetInt("1");
        petId = obj.GetInt("2");
        exp = obj.GetInt("3");
        att = obj.GetShort("4");
        hp = obj.GetShort("5");
        hit = obj.GetShort("6");
        dex = obj.GetShort("7");
        speed = obj.GetShort("8");
        avoid = obj.GetShort("9");
    }
}
