/*
 * Trigger zone that buffs only the locally owned player. Entering stores that player, copies
 * buffId into it as a byte and starts the buff. Exiting stops it only for that same stored player.
 */
using UnityEngine;
using Script.Data.Enum;
public class GuildBuffCollider : MonoBehaviour
{
	PlayerController playcont;
	public E_StatType buffId = 0;
	void OnTriggerEnter(Collider c)
	{
		
		PlayerController pc = c.gameObject.GetComponent<PlayerController>();
		if(pc == null)
		{
			return;
		}
		if(!pc.multiCont.IsMine())
		{
			return;
		}
		playcont = pc;
		
		playcont.buffId = (byte)buffId;
		playcont.StartBuff();
	}

	void OnTriggerExit(Collider c)
	{
		if(playcont == null || c.gameObject.GetComponent<PlayerController>() != playcont)
		{
			return;
		}
		if(!playcont.multiCont.IsMine())
		{
			return;
		}
		
		playcont.StopBuff();
	}

}
