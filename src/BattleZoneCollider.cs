/*
 * Keeps the camera turned toward this zone while a player character whose multiCont.IsMine() is
 * true stands inside its trigger, and restores the camera when that character leaves.
 */
using UnityEngine;

public class BattleZoneCollider : MonoBehaviour
{
    PlayerController playcont;
    public Transform exitObj;
    /// <summary>
    /// Set on entry and cleared on exit; while true, Update re-aims the camera every frame at the
    /// player stored in playcont.
    /// </summary>
    bool isUpdate;

    void OnTriggerEnter(Collider c)
    {
        PlayerController pc = c.gameObject.GetComponent<PlayerController>();

        if (pc == null)
            return;

        if(!pc.multiCont.IsMine())
              return;

        playcont = pc;
        isUpdate = true;

        // 카메라 우측 변경
        CameraManager.Instance.RookAtBattleZone(transform, playcont.transform);
    }

    public void OnTriggerExit(Collider c)
    {
        PlayerController pc = c.gameObject.GetComponent<PlayerController>();

        if (pc == null)
            return;

        if (!pc.multiCont.IsMine())
            return;

        playcont = pc;

        isUpdate = false;

        // 카메라 원상복귀
        CameraManager.Instance.BattleZoneOut();
    }

    void Update()
    {
        if (isUpdate)
            CameraManager.Instance.RookAtBattleZone(transform, playcont.transform);
    }
}
