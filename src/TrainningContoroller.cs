using System;
using UnityEngine;

// Training dummy in the town. The index of the dummy being hit goes with each attack packet.
public class TrainningContoroller : MonoBehaviour
{
    public void StartAttack()
    {
        NonCreateSingleton<MultiManager>.Instance.attackIndex = (byte)Array.IndexOf(SceneManager.Instance.trainningCont, this);
        GuildTownInit.Instance.myHeroCont.playerAi.target = GetComponent<BaseController>();
    }

    public void StopAttack()
    {
        PlayerAI ai = GuildTownInit.Instance.myHeroCont.playerAi;
        if (ai.target == GetComponent<BaseController>())
            ai.target = null;
    }
}
