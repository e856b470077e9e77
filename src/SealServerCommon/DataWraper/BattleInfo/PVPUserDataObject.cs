using System;
using Sfs2X.Entities.Data;
using SealServerCommon.util;

namespace SealServerCommon.DataWraper.BattleInfo
{
    // A battle opponent: keys "1"-"7" as NetworkUserInfo, then "8" int titleId, "9" int guild buff
    // id (0 = none). The server sends it; the client never does.
    public class PVPUserDataObject : DataObjectBase
    {
        public int userId;
        public string nickname;
        public int fightPoint;
        public int leaderHeroId;
        public int titleId;
        public int guildBuff;
        public global::Hero[] heroList;
        public Pet pet;

        public override ISFSObject ToSFSObject()
        {
            throw new NotSupportedException();
        }

        public override void Parse(ISFSObject obj)
        {
            NetworkUserInfo info = new NetworkUserInfo(obj);
            userId = info.userId;
            nickname = info.nickname;
            fightPoint = info.fightPoint;
            leaderHeroId = info.leaderHeroId;
            heroList = info.heroList;
            pet = info.pet;
            titleId = obj.GetInt("8");
            guildBuff = obj.GetInt("9");
        }
    }
}
