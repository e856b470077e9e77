/*
 * Shows a hero's passive skills: the fixed passive always, and the added passive too when isOne is
 * false. Invalidate stores the hero, and the info handlers read that stored hero, so Invalidate
 * must run before they are used. Each slot is drawn locked when its passive is not open.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PassiveSkillSlot : MonoBehaviour
{
	public bool isOne;

	private SkillSlot[] skillSlot = new SkillSlot[2];

	private Hero mHero;

	private bool init;

	private bool isSkill1Show;

	private bool isSkill2Show;

	private void Init()
	{
		if (this.init)
		{
			return;
		}
		this.init = true;
		Transform transform = base.transform;
		// With isOne only child "0" is bound and skillSlot[1] stays null, which is why every use
		// of index 1 sits behind a !isOne check.
		int num = (!this.isOne) ? 2 : 1;
		for (int i = 0; i < num; i++)
		{
			this.skillSlot[i] = transform.Find(i.ToString()).GetComponent<SkillSlot>();
		}
	}

	public void Invalidate(Hero hero)
	{
		this.Init();
		this.mHero = hero;
		this.skillSlot[0].Invalidate(!hero.isFixPassiveOpen, (int)hero.Data.fixPassiveSKill, hero.Data.fixPassiveSKillWord, hero, true);
		if (!this.isOne)
		{
			// An id of 0 means no added passive, so 0 is passed as the description instead of
			// looking the skill up.
			if (hero.addPassiveSkill == 0)
			{
				this.skillSlot[1].Invalidate(!hero.isAddPassiveOpen, (int)hero.addPassiveSkill, 0, hero, false);
			}
			else
			{
				this.skillSlot[1].Invalidate(!hero.isAddPassiveOpen, (int)hero.addPassiveSkill, SkillDataManager.Instance.GetSkill((int)hero.addPassiveSkill, 1).skillDescIndex, hero, false);
			}
		}
	}

	public void FixPassiveRockButton()
	{
	}

	public void AddPassiveRockButton()
	{
	}

	public void HideButton()
	{
	}

	public void SKillInfoShow1()
	{
		BaseUIManager<PopupUIManager>.Instance.skillInfoWindow.ShowUI((int)this.mHero.Data.fixPassiveSKill, this.mHero.Data.fixPassiveSKillWord, this.mHero, 1, false);
	}

	public void SKillInfoShow2()
	{
		// As in Invalidate, id 0 means no added passive: there is no skill to look up.
		if (this.mHero.addPassiveSkill == 0)
		{
			return;
		}
		SkillInfo info = SkillDataManager.Instance.GetSkill((int)this.mHero.addPassiveSkill, 1);
		BaseUIManager<PopupUIManager>.Instance.skillInfoWindow.ShowUI((int)this.mHero.addPassiveSkill, info.skillDescIndex, this.mHero, 1, false);
	}

	public void SkillInfoHide()
	{
		BaseUIManager<PopupUIManager>.Instance.skillInfoWindow.HideUI();
	}
}
