using Sfs2X.Entities.Data;

namespace Script.Network.Message
{
    // One saved line-up: "1" int[] hero netIds (3 for teams 0-2, 5 for team 3), "2" int pet netId.
    public class HeroSettingSimpleData
    {
        public int[] heroIds;
        public int petId;

        public HeroSettingSimpleData(ISFSObject obj)
        {
            heroIds = obj.GetIntArray("1");
            petId = obj.GetInt("2");
        }
    }
}
