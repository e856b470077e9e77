/*
 * Fills a skill description template for a hero's or pet's skill. GetInfo passes info to
 * string.Format with one value per tag. GetSKillByTag turns each tag into text from the skill's
 * numbers.
 */
using UnityEngine;

public class SkillWord {

	public int index;
	public string Title;
	public string info;
	public int tagCount;
	public SkillTag tag1;
	public SkillTag tag2;

	public string GetInfo(Hero hero, SkillInfo skill)
	{
		// A tagCount other than 1 or 2 returns the template unformatted.
		if(tagCount == 0)
		{
			return info;
		}
		else if(tagCount == 1)
		{
			return string.Format(info, GetSKillByTag(hero, skill, tag1));
		}
		else if(tagCount == 2)
		{
			return string.Format(info, GetSKillByTag(hero, skill, tag1), GetSKillByTag(hero,skill, tag2));
		}
		return info;
	}

	public string GetInfo(Pet pet, SkillInfo skill)
	{
		if(tagCount == 0)
		{
			return info;
		}
		else if(tagCount == 1)
		{
			return string.Format(info, GetSKillByTag(pet, skill, tag1));
		}
		else if(tagCount == 2)
		{
			return string.Format(info, GetSKillByTag(pet, skill, tag1), GetSKillByTag(pet,skill, tag2));
		}
		return info;
	}

	string GetSKillByTag(Hero hero, SkillInfo skill, SkillTag tag)
	{
		if(skill.skillType == SkillType.Attack)
		{
			AttackSkillInfo info = skill as AttackSkillInfo;
			// An attack skill with a follow-up shows the numbers of its next skill at the same
			// level.
			if(info.nextSkillIndex != 0)
			{
				skill = SkillDataManager.Instance.GetSkill(info.nextSkillIndex, skill.skillLevel);
			}
		}

		string ret = string.Empty;

		if(tag == SkillTag.Damage || tag == SkillTag.Heal || tag == SkillTag.Buff || tag == SkillTag.DeBuff)
		{
			// Passive skills use damage and others use curDamage; the int cast truncates, so 0.125
			// shows as 12%.
			if(skill.skillType == SkillType.Passive)
			{
				ret = string.Format("{0}%", (int)(skill.damage * 100)); 
			}
			else
			{
				ret = string.Format("{0}%", (int)(skill.curDamage * 100));
			}
		}
		else if(tag == SkillTag.Curse)
		{
			// Expects an AttackSkillInfo; the absolute value shows −0.5 as 50%.
			ret = Mathf.Abs((skill as AttackSkillInfo).curseDamage * 100).ToString() + "%";
		}
		else if(tag == SkillTag.TeamBuff)
		{
			// Not truncated: 0.125 shows as 12.5%.
			ret = ((skill.curDamage * 100)) + "%";
		}
		else if(tag == SkillTag.Repeat)
		{
			ret = string.Format("{0}%", (int)(skill.curDamage * 100));
		}
		else if(tag == SkillTag.BuffDuration)
		{
			ret = skill.curBuffDuration.ToString();
		}
		// Any other tag gives an empty string.
		return ret;
	}

	string GetSKillByTag(Pet pet, SkillInfo skill, SkillTag tag)
	{
		string ret = string.Empty;

		// Pet skills skip the follow-up lookup and the passive case and always use curDamage.
		if(tag == SkillTag.Damage || tag == SkillTag.Heal || tag == SkillTag.Buff || tag == SkillTag.DeBuff)
		{
			ret = string.Format("{0}%", (int)(skill.curDamage*100));
		}
		else if(tag == SkillTag.Curse)
		{
			ret = Mathf.Abs((skill as AttackSkillInfo).curseDamage * 100).ToString() + "%";
		}
		else if(tag == SkillTag.TeamBuff)
		{
			ret = ((skill.curDamage*100)) + "%";
		}
		else if(tag == SkillTag.Repeat)
		{
			ret = string.Format("{0}%", (int)(skill.curDamage*100));
		}
		else if(tag == SkillTag.BuffDuration)
		{
			ret = skill.curBuffDuration.ToString();
		}
		return ret;
	}
}
