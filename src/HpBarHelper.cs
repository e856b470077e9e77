using UnityEngine;

/// <summary>
/// The hp bar of the NPC guarded in GuardNPC dungeons; it starts full.
/// </summary>
public class HpBarHelper : MonoBehaviour
{
	public void Init()
	{
		GetComponent<UISlider>().value = 1f;
	}
}
