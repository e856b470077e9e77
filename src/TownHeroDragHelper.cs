/*
 * Lets the player spin and tap a hero model in town: a drag turns the hero about its vertical
 * axis, and a short tap plays its clear animation. Both handlers turn the team slot in playerIndex
 * into a position in HeroManager's player list by counting the filled slots before it.
 */
using System.Collections;
using UnityEngine;

public class TownHeroDragHelper : MonoBehaviour
{
	public int playerIndex;

	private float lastPressedTime;

	private float delayTimer;

	private void OnDrag(Vector2 delta)
	{
		int num = 0;
		// Only filled slots count, so if slot 0 is empty, slot 1 is filled and playerIndex is 2,
		// num becomes 1.
		for (int i = 0; i < playerIndex; i++)
		{
			if (GameDataManager.Instance.userInfo.GetTeamInfo().GetHero(i) != null)
			{
				num++;
			}
		}
		Transform cachedTran = NonCreateSingleton<HeroManager>.Instance.playerList[num].cachedTran;
		cachedTran.Rotate(0f, -20f * delta.x * Time.deltaTime, 0f);
	}

	private void OnPress(bool pressed)
	{
		if (pressed)
		{
			lastPressedTime = Time.time;
		}
		else
		{
			// Releases are ignored until the last clear animation has run plus half a second.
			if (Time.time < delayTimer)
			{
				return;
			}
			// A release within 0.5 seconds of the press counts as a tap.
			if (Time.time - lastPressedTime < 0.5f)
			{
				int num = 0;
				for (int i = 0; i < playerIndex; i++)
				{
					if (GameDataManager.Instance.userInfo.GetTeamInfo().GetHero(i) != null)
					{
						num++;
					}
				}
				float clearAnimationDuration = NonCreateSingleton<HeroManager>.Instance.playerList[num].animCont.GetClearAnimationDuration();
				delayTimer = Time.time + clearAnimationDuration + 0.5f;
				NonCreateSingleton<HeroManager>.Instance.playerList[num].animCont.PlayAnimation_Clear(false, true);
			}
		}
	}

	private IEnumerator C_IdleAnim(float duration, int index)
	{
		yield return new WaitForSeconds(duration);
		NonCreateSingleton<HeroManager>.Instance.playerList[index].animCont.PlayAnimation_Idle(true);
	}
}
