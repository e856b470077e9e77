using Sfs2X.Entities.Data;

// Another player met in a multiplayer room or friendly battle: "1" int uid, "2" utf nickname,
// "3" int fightPoint, "4" int leader hero id, "5" short user dungeon index, "6" heroes
// [{"1" HeroSimpleData, "2" [EquipSimpleData], "3" short network index}], "7" optional pet
// (PetSimpleData).
public class NetworkUserInfo
{
    public int userId;
    public string nickname;
    public int fightPoint;
    public int leaderHeroId;
    public short userDungeonIndex;
    public Hero[] heroList;
    public Pet pet;

    public NetworkUserInfo(ISFSObject obj)
    {
        userId = obj.GetInt("1");
        nickname = obj.GetUtfString("2");
        fightPoint = obj.GetInt("3");
        leaderHeroId = obj.GetInt("4");
        userDungeonIndex = obj.GetShort("5");

        ISFSArray heroes = obj.GetSFSArray("6");
        heroList = new Hero[heroes.Count];
        for (int i = 0; i < heroes.Count; i++)
        {
            ISFSObject heroObj = heroes.GetSFSObject(i);
            ISFSArray equips = heroObj.GetSFSArray("2");
            // A hero without equips gets an empty array.
            EquipSimpleData[] equipDatas = new EquipSimpleData[equips.Count];
            for (int k = 0; k < equips.Count; k++)
                equipDatas[k] = new EquipSimpleData(equips.GetSFSObject(k));

            // The hero is built from its simple data plus its equips.
            Hero hero = HeroDataHelper.Instance.GetHero(new HeroSimpleData(heroObj.GetSFSObject("1")), equipDatas);
            hero.userHeroDungeonIndex = heroObj.GetShort("3");
            hero.uidOfMaster = userId;
            // True only for heroes whose uid matches the local player's.
            hero.isNetworkMine = userId == GameDataManager.Instance.userInfo.ID;
            // Every hero points back to this info, still being filled in.
            hero.networkUserInfo = this;
            heroList[i] = hero;
        }

        // The pet is optional; without "7" it stays null.
        if (obj.ContainsKey("7"))
        {
            PetSimpleData data = new PetSimpleData(obj.GetSFSObject("7"));
            pet = new Pet { NetID = data.netId, ID = data.petId };
            // SetId runs once ID is set by the initializer.
            pet.SetId(pet.ID);
            pet._att = data.att;
            pet._hp = data.hp;
            pet._hit = data.hit;
            pet._dex = data.dex;
            pet._speed = data.speed;
            pet._avoid = data.avoid;
            pet.totalExp = data.exp;
            // Runs last, once every stat and the exp are in place.
            pet.RenewBasicStat();
        }
    }
}
