using UI.Helper;
using UnityEngine;

// Read-only detail of another player's pet, opened from a chat link or a unit icon.
public class PetDetailWindow : MonoBehaviour
{
	private HeroProfileSlot profileSlot;
	private PetInfoSlot infoSlot;
	private bool isAwake;

	private void Awake()
	{
		if (isAwake)
		{
			return;
		}
		isAwake = true;

		Transform tf = transform;
		profileSlot = tf.Find("Profile").GetComponent<HeroProfileSlot>();
		infoSlot = tf.Find("Info").GetComponent<PetInfoSlot>();
		GetComponent<LocalizeHelper>().Localize();
	}

	public void ShowWindow(Pet pet)
	{
		Awake();
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
		gameObject.SetActive(true);

		pet.RenewBasicStat();
		NonCreateSingleton<GameManager>.Instance.RenderPet(pet);

		profileSlot.Invalidate(pet);
		infoSlot.Invalidate(pet, false);
	}
}
