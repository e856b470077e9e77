using Sfs2X.Entities.Data;
using SealServerCommon.util;

namespace SealServerCommon.DataWraper.Hero
{
    // A line-up change: "1" byte line-up index, "2" int[6] hero netIds in slots 0-4 and the pet
    // in slot 5 (-1 = empty).
    public class HeroSettingDataObject : DataObjectBase
    {
        public byte SettingIdx;
        public int[] SettingIdxList;

        public override ISFSObject ToSFSObject()
        {
            SFSObject obj = SFSObject.NewInstance();
            obj.PutByte("1", SettingIdx);
            obj.PutIntArray("2", SettingIdxList);
            return obj;
        }

        public override void Parse(ISFSObject obj)
        {
            SettingIdx = obj.GetByte("1");
            SettingIdxList = obj.GetIntArray("2");
        }
    }
}
