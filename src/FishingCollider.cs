/*
 * Shows the town fishing button while the locally owned player's collider is inside this trigger
 * and hides it on exit; colliders without a PlayerController, or belonging to other players, are
 * ignored.
 */
using UnityEngine;

public class FishingCollider : MonoBehaviour {

    private PlayerController playcont = null;
	void OnTriggerEnter(Collider c)
    {
         playcont = c.gameObject.GetComponent<PlayerController>();
        if (playcont == null) { return; }
        if (!playcont.multiCont.IsMine())
        {
            return; 
        }

        TownUIManager.Instance.townWindow.ShowFishingButton();
    }

    void OnTriggerExit(Collider c) {
        playcont = c.gameObject.GetComponent<PlayerController>();
        if (playcont == null) { return; }
        if (!playcont.multiCont.IsMine())
        { return; }
        TownUIManager.Instance.townWindow.HidefishingButton();

    }
}
