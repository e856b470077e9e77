/*
 * Two-state toggle slot. On and Off clicks first redraw which sprite is shown, then store the new
 * state in the OptionManager setting chosen by type.
 */
using UnityEngine;

public class OptionSlot : MonoBehaviour 
{
	public OptionType type;

	private bool isOn;
	
	private GameObject onObj;
	private GameObject offObj;

	private bool awake =false;
	
	private void Awake()
	{
		// Invalidate calls Awake directly, so this flag makes the lookups run once, whether
		// Invalidate comes before or after Unity's own Awake.
		if (awake == true) return;
		
		awake = true;
		Transform trans = transform;
		onObj = trans.Find("On/Sprite").gameObject;
		offObj = trans.Find("Off/Sprite").gameObject;
	}
	
	public void Invalidate(bool _isOn)
	{
		Awake();
		isOn = _isOn;

		onObj.SetActive(isOn); 
		offObj.SetActive(!isOn);
	}

	private void SetOption()
	{
		// SetOption reads isOn, so Invalidate must run first. A type with no case here leaves
		// OptionManager unchanged.
		switch (type)
		{
		case OptionType.BGM:
			OptionManager.Instance.BGMVolume = isOn;
			break;
		case OptionType.EffectSound:
			OptionManager.Instance.SoundVolume = isOn;
			break;
		case OptionType.VoiceSound:
			OptionManager.Instance.VoiceVolume = isOn;
			break;
		case OptionType.ScreenSleep:
			OptionManager.Instance.ScreenSleep = isOn;
			break;

		case OptionType.BattleAlarm:
			OptionManager.Instance.BattleAlarm = isOn;
			break;
		case OptionType.PushAlarm:
			OptionManager.Instance.PushAlarm = isOn;
			break;
		case OptionType.EventAlarm:
			OptionManager.Instance.EventPushAlarm = isOn;
			break;
		case OptionType.FriendBattle:
			OptionManager.Instance.isFriendBattle = isOn;
			break;
		}
	}
	
	public void OnButtonClick()
	{	
		Invalidate(true);
		SetOption();
	}
	
	public void OffButtonClick()
	{	
		Invalidate(false);
		SetOption();
	}
}
