using UnityEngine;

// The hp bar of the NPC guarded in GuardNPC dungeons; it starts full.
public class HpBarHelper : MonoBehaviour
{
	public void Init()
	{
		GetComponent<UISlider>().value = 1f;
	}
}
