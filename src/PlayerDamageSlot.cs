/*
 * Drives one player's row in the in-battle damage meter. Invalidate caches the child widgets once,
 * colors the gauge by element, sets the icon and subscribes to the total damage stream for this
 * component's lifetime. On each positive total, it sets the gauge to the player's share, shows
 * damage divided by elapsed game time, and renames the GameObject so that sorting rows by name
 * puts the largest share first.
 */
using System;
using UnityEngine;
using UniRx.Triggers;
using UniRx;
using Script.Data.Enum;

public class PlayerDamageSlot : MonoBehaviour
{
	UITexture iconTex;
	UISlider gauge;
	UILabel scoreLab;
	UISprite dieSpr;
	bool init = false;

	void Init()
	{
		if (init) return;

		init = true;
		var t = transform;
		iconTex = t.Find("Icon").GetComponent<UITexture>();
		gauge = t.Find("Gauge").GetComponent<UISlider>();
		scoreLab = t.Find("Score").GetComponent<UILabel>();
		dieSpr = t.Find("Die").GetComponent<UISprite>();
	}

	public void Invalidate(int iconId, int playerId, int index, E_ElementType elementType)
	{
		Init();

		SetGageColor(elementType);
		iconTex.ItemIcon(iconId);
		
		SceneManager.Instance.damageRecord.totalDamage.Subscribe(a =>
		{
			if (a > 0)
			{
				// For example, 300 of a 1200 total gives a gauge value of 0.25.
				gauge.value = (float)SceneManager.Instance.damageRecord.playerDamageList[playerId] / (float)a;
				if(!GameManager.Instance.isTimerCompleted)
				{
					// While the timer runs, damage is divided by the current game time; once it
					// has completed, by the total play time.
					scoreLab.text = string.Format("{0:n0}", SceneManager.Instance.damageRecord.playerDamageList[playerId] / GameManager.Instance.GetGameCurTime());
				}
				else
				{
					scoreLab.text = string.Format("{0:n0}", SceneManager.Instance.damageRecord.playerDamageList[playerId] / GameManager.Instance.GetGamePlayTime());
				}
				// The name is 100 minus the rounded percent, padded to three digits: a share of
				// 0.25 gives "075" and a full share gives "000", so ascending names mean
				// descending shares.
				transform.name = string.Format("{0:D3}", 100 - Mathf.RoundToInt(gauge.value * 100f));

				// playerId 5 skips the death check; other ids look up the hero by index, and the
				// die sprite is only ever turned on here.
				if (playerId != 5)
				{
					if (HeroManager.Instance.playerList[index].IsDie)
					{
						dieSpr.enabled = true;
					}
				}
			}
		}).AddTo(this);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void SetGageColor(E_ElementType elementType)
	{
		switch (elementType)
		{
			case E_ElementType.Att_Dark:
				gauge.foregroundWidget.color = new Color32(181, 18, 233, 255);
				break;

			case E_ElementType.Att_Fire:
				gauge.foregroundWidget.color = new Color32(249, 68, 20, 255);
				break;

			case E_ElementType.Att_Ice:
				gauge.foregroundWidget.color = new Color32(32, 178, 243, 255);
				break;

			case E_ElementType.Att_Light:
				gauge.foregroundWidget.color = new Color32(245, 210, 19, 255);
				break;

			case E_ElementType.Att_Nature:
				gauge.foregroundWidget.color = new Color32(121, 223, 18, 255);
				break;

			// Any element not listed above falls back to the fire color.
			default:
				gauge.foregroundWidget.color = new Color32(249, 68, 20, 255);
				break;
		}
	}
}
