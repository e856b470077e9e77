/*
 * Shows a pet's active skill through its single SkillDesc child "0", which is found and
 * initialized on the first Invalidate.
 */
using UI.Helper;
using UnityEngine;

public class PetSkillSlot : MonoBehaviour
{
	private SkillDesc skillDesc;

	private bool init;

	private void Init()
	{
		if (this.init)
		{
			return;
		}
		this.init = true;
		Transform transform = base.transform;
		this.skillDesc = transform.Find("0").GetComponent<SkillDesc>();
		this.skillDesc.Init();
	}

	public void Invalidate(Pet pet)
	{
		this.Init();
		this.skillDesc.Invalidate((int)pet.Data.activeSkill, pet.Data.activeSkillWord, pet, false, 1);
	}
}
