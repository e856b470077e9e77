/*
 * Draws one hero portrait in the battle UI. Init caches child widgets from the given transform and
 * fetches the frame effect only for the player's own hero. Invalidate fills the static info and
 * resets HP, debuff masks and every buff slot. InvalidateHP, InvalidateDebuff and
 * InvalidateBuffIcon then update the live parts. Buffs and debuffs each have five icon slots,
 * filled in order.
 */
using UnityEngine;

namespace UI.InGame
{
	public class HeroHelper : MonoBehaviour
	{
		public GameObject cachedObj;
		public Transform indexTran;

		bool _isMine;

		UITexture iconTex;
		UITexture[] buffIconTex = new UITexture[5];
		UITexture[] debuffIconTex = new UITexture[5];
		UISprite backSpr;
		UILabel levelLab;
        UILabel strengthLab;
		UISprite gaugeSpr;
		UISprite mainSpr;
		UISprite[] gradeSpr = new UISprite[6];
		UIGrid gradeGrid;
		GameObject mainEffectObj;
		UILabel debuffLab;
		UISprite debuffMaskSpr;
		UISprite dieMaskSpr;

		/// <summary>
		/// isMine decides whether mainEffectObj is looked up. Invalidate touches it only when
		/// _isMine is true, so the two always agree.
		/// </summary>
		public void Init (Transform t, bool isMine)
		{
			_isMine = isMine;
			cachedObj = t.gameObject;

			indexTran = t.Find("Button/Index");
			iconTex = t.Find("Icon").GetComponent<UITexture>();
			backSpr = t.Find("Icon/IconMask").GetComponent<UISprite>();
			levelLab = t.Find("Level").GetComponent<UILabel>();
            strengthLab = t.Find("Strength").GetComponent<UILabel>();
            mainSpr = t.Find("Main").GetComponent<UISprite>();
			gaugeSpr = t.Find("Gauge").GetComponent<UISprite>();
			debuffLab = t.Find("DebuffLabel").GetComponent<UILabel>();
			debuffMaskSpr = t.Find("DebuffMask").GetComponent<UISprite>();
			dieMaskSpr = t.Find("DieMask").GetComponent<UISprite>();
			gradeGrid = t.Find("Star").GetComponent<UIGrid>();
			for(int i=0; i<6; i++)
			{
				gradeSpr[i] = t.Find(string.Format("Star/{0}", i)).GetComponent<UISprite>();
			}
			for(int i=0; i<5; i++)
			{
				buffIconTex[i] = t.Find(string.Format("BuffIcon/Buff/{0}", i)).GetComponent<UITexture>();
				debuffIconTex[i] = t.Find(string.Format("BuffIcon/Debuff/{0}", i)).GetComponent<UITexture>();
			}

			if(isMine)
			{
				mainEffectObj = t.Find("Frame/Effect").gameObject;
			}
		}
		
		public void Invalidate (Hero h)
		{	
			iconTex.ItemIcon((int)h.ID);
			backSpr.GradeBackIcon((int)h.curGrade);
			levelLab.text = h.curLevel.ToString();
            strengthLab.text = string.Format("+{0}", h.curStrength);
			gradeSpr.SetGrade(gradeGrid, (int)h.curGrade, (int)h.curTranscend);

			// Resets the live state to a full-HP hero with no masks or icons; the later Invalidate
			// calls override this.
			mainSpr.enabled = false;
			gaugeSpr.fillAmount = 1f;
			debuffLab.gameObject.SetActive(false);
			debuffMaskSpr.enabled = false;
			dieMaskSpr.enabled = false;
			for(int i=0; i<5; i++)
			{
				buffIconTex[i].enabled = false;
				debuffIconTex[i].enabled = false;
			}
			
			if (_isMine)
			{
				mainEffectObj.SetActive(false);
			}
		}

		public void InvalidateHP (float ratio)
		{
			gaugeSpr.fillAmount = ratio;
		}

		/// <summary>
		/// None clears both masks, and Die shows only the death mask. Debuffs for which
		/// Globals.IsNotActionDebuff is true show their name with the debuff mask. Any other debuff
		/// type leaves the display as it was.
		/// </summary>
		public void InvalidateDebuff (DebuffType dt)
		{
			if (dt == DebuffType.None)
			{
				debuffLab.gameObject.SetActive(false);
				debuffMaskSpr.enabled = false;
				dieMaskSpr.enabled = false;
			}
			else if (dt == DebuffType.Die)
			{
				debuffLab.gameObject.SetActive(false);
				debuffMaskSpr.enabled = false;
				dieMaskSpr.enabled = true;
			}
			else if (Globals.IsNotActionDebuff(dt))
			{
				debuffLab.text = dt.GetDebuffName();
				debuffLab.gameObject.SetActive(true);
				debuffMaskSpr.enabled = true;
				dieMaskSpr.enabled = false;
			}
		}

		/// <summary>
		/// Fills recovery and protect first, then the debuff controller's current icon, then each
		/// active buffList entry in list order. Example: recovery on, protect off and one active
		/// buff fill buff slots 0 and 1, and slots 2 to 4 are then disabled.
		/// </summary>
		public void InvalidateBuffIcon (PlayerController pc)
		{
			int buffIndex = 0;
			int debuffIndex = 0;
			if (pc.activeRecovery)
			{
				SetBuffIcon(buffIndex, true, Globals.BuffIconIndex.RECORVERY);
				buffIndex++;
			}
			if (pc.activeProtect)
			{
				SetBuffIcon(buffIndex, true, Globals.BuffIconIndex.PROTECT);
				buffIndex++;
			}
			if (pc.debuffCont.GetCurrentDebuffIconIndex() != 0)
			{
				SetDebuffIcon(debuffIndex, true, pc.debuffCont.GetCurrentDebuffIconIndex());
				debuffIndex++;
			}

			for (int i = 0; i < pc.buffCont.buffList.Count; i++)
			{
				BuffInfo info = pc.buffCont.buffList[i];
				if (!info.buffActive)
				{
					continue;
				}
				
				if (info.isBuff)
				{
					SetBuffIcon(buffIndex, true, info.IconIndex);
					buffIndex++;
				}
				else
				{
					SetDebuffIcon(debuffIndex, true, info.IconIndex);
					debuffIndex++;
				}
			}
			
			for (int i = buffIndex; i < 5; i++)
			{
				SetBuffIcon(i, false);
			}
			for(int i = debuffIndex; i < 5; i++)
			{
				SetDebuffIcon(i, false);
			}
		}
		void SetBuffIcon(int _index, bool _active, int _iconIndex = 0)
		{
			// Indices past the fifth slot are dropped, so active effects beyond five are not
			// drawn.
			if (_index > 4)
			{
				return;
			}
			buffIconTex[_index].enabled = _active ? true : false;
			if (_active)
			{
				buffIconTex[_index].ItemIcon(_iconIndex);
			}
		}
		void SetDebuffIcon(int _index, bool _active, int _iconIndex = 0)
		{
			if (_index > 4)
			{
				return;
			}
			debuffIconTex[_index].enabled = _active ? true : false;
			if (_active)
			{
				debuffIconTex[_index].ItemIcon(_iconIndex);
			}
		}
	}
}
