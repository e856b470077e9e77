using Sfs2X.Core;
using Sfs2X.Entities.Data;
using UnityEngine;

// A player came into this open-world scene: "1" the player [NetworkUserInfo], "2" position in cm.
public class DungeonRoomSceneMoveHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomSceneMove; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        NetworkUserInfo info = new NetworkUserInfo(sfsParams.GetSFSObject("1"));
        short[] pos = sfsParams.GetShortArray("2");
        // Each axis arrives as a short in cm, so 150 becomes 1.5 units. Only the first hero is
        // placed.
        info.heroList[0].lastSendPos = new Vector3(pos[0] * 0.01f, pos[1] * 0.01f, pos[2] * 0.01f);

        GameManager game = NonCreateSingleton<GameManager>.Instance;
        // Any existing entry for this user is removed first, so a re-entry replaces the old info.
        if (game.multiUsersDic.ContainsKey(info.userId))
            game.RemoveMultiUserDic(info.userId);
        game.AddMultiUserDic(info.userId, info);
        NonCreateSingleton<HeroManager>.Instance.CreateHeroInOpenWorld(info.heroList[0]);

        return true;
    }
}
