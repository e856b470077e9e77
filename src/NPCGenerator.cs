using UnityEngine;

// Spawns the NPC the heroes guard in GuardNPC dungeons; the monsters go for it.
public class NPCGenerator : NonCreateSingleton<NPCGenerator>
{
    public BaseController NPC { get; private set; }

    public void CreateNPC(string pointName, int npcId)
    {
        Transform point = GameObject.Find(pointName).transform;
        GameObject prefab = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>("npc.unity3d", npcId.ToString());
        NPC = Instantiate(prefab, point.position, point.rotation).GetComponent<BaseController>();
    }
}
