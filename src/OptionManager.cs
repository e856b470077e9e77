/*
 * Persists user options in PlayerPrefs as 0/1 ints, with most keys taken from Mode member names.
 * Getters only read PlayerPrefs, while several setters also apply the change right away: effect
 * objects in GameManager, BGM muting in SoundManager, Firebase topic subscriptions and
 * PushManager, the screen sleep timeout, the joystick, and a friendly-battle flag sent to the
 * server. Awake applies the saved screen-sleep choice when the singleton starts.
 */
using System;
using UnityEngine;

public class OptionManager : NonCreateSingleton<OptionManager>
{
	public bool VoiceVolume
	{
		get
		{
			// An unset key reads as on because the default is 1, and any nonzero stored value
			// counts as true.
			return PlayerPrefs.GetInt("OPTION_UI", 1) != 0;
		}
		set
		{
			PlayerPrefs.SetInt("OPTION_UI", (!value) ? 0 : 1);
		}
	}

	public bool ShowEffect
	{
		get
		{
			return PlayerPrefs.GetInt("OPTION_EFFECT", 1) != 0;
		}
		set
		{
			PlayerPrefs.SetInt("OPTION_EFFECT", (!value) ? 0 : 1);
			// After saving, the new value is passed to GameManager so effect objects that already
			// exist follow it.
			NonCreateSingleton<GameManager>.Instance.RenewEffectObj(value);
		}
	}

	public bool BGMVolume
	{
		get
		{
			return PlayerPrefs.GetInt("OPTION_BGM", 1) != 0;
		}
		set
		{
			PlayerPrefs.SetInt("OPTION_BGM", (!value) ? 0 : 1);
			// SoundManager takes a mute flag, so the value is inverted: turning BGM on unmutes it.
			NonCreateSingleton<SoundManager>.Instance.MuteBGM(!value);
		}
	}

	public bool SoundVolume
	{
		get
		{
			return PlayerPrefs.GetInt("OPTION_SOUND", 1) != 0;
		}
		set
		{
			PlayerPrefs.SetInt("OPTION_SOUND", (!value) ? 0 : 1);
		}
	}

	public bool BattleAlarm
	{
		get
		{
			return PlayerPrefs.GetInt(OptionManager.Mode.BattleAlarm.ToString(), 1) != 0;
		}
		set
		{
			PlayerPrefs.SetInt(OptionManager.Mode.BattleAlarm.ToString(), (!value) ? 0 : 1);
		}
	}

	public bool PushAlarm
	{
		get
		{
			return PlayerPrefs.GetInt(OptionManager.Mode.PushAlarm.ToString(), 1) != 0;
		}
		set
		{
			PlayerPrefs.SetInt(OptionManager.Mode.PushAlarm.ToString(), (!value) ? 0 : 1);
			string text = Globals.GetLanguageCode().ToUpper();
			string text2 = "test";
			switch (Globals.curServerType)
			{
			case Globals.ServerType.Dev:
				text2 = "dev";
				break;
			case Globals.ServerType.Real:
				text2 = "real";
				break;
			default:
				text2 = "test";
				break;
			}
			// The topic is the server tag plus the upper-cased language code; for example, the
			// Real server with language code "en" gives "/topics/real_notice_EN", and any other
			// server type uses "test".
			string text3 = string.Format("/topics/{0}_notice_{1}", text2, text);
			if (value)
			{
				Firebase.Messaging.FirebaseMessaging.Subscribe(text3);
			}
			else
			{
				// Turning the option off cancels pending local notifications and drops the notice
				// topic for every listed server and language, not only the current one.
				NonCreateSingleton<PushManager>.Instance.CacelAllLocalNotification();
				NonCreateSingleton<PushManager>.Instance.Unsubscribe(true);
			}
			// The choice is reported to the game server either way; PushManager skips this send
			// until a token has arrived.
			NonCreateSingleton<PushManager>.Instance.SettingUserPush(value);
		}
	}

	public bool EventPushAlarm
	{
		get
		{
			return PlayerPrefs.GetInt(OptionManager.Mode.EventPushAlarm.ToString(), 1) != 0;
		}
		set
		{
			PlayerPrefs.SetInt(OptionManager.Mode.EventPushAlarm.ToString(), (!value) ? 0 : 1);
			string text = Globals.GetLanguageCode().ToUpper();
			string text2 = "test";
			switch (Globals.curServerType)
			{
			case Globals.ServerType.Dev:
				text2 = "dev";
				break;
			case Globals.ServerType.Real:
				text2 = "real";
				break;
			default:
				text2 = "test";
				break;
			}
			string text3 = string.Format("/topics/{0}_event_{1}", text2, text);
			if (value)
			{
				Firebase.Messaging.FirebaseMessaging.Subscribe(text3);
			}
			else
			{
				// Only event topics are dropped here, and unlike PushAlarm there is no
				// local-notification cancel and no server report.
				NonCreateSingleton<PushManager>.Instance.Unsubscribe(false);
			}
		}
	}

	public bool ScreenSleep
	{
		get
		{
			return PlayerPrefs.GetInt(OptionManager.Mode.ScreenSleep.ToString(), 1) != 0;
		}
		set
		{
			PlayerPrefs.SetInt(OptionManager.Mode.ScreenSleep.ToString(), (!value) ? 0 : 1);
			if (value)
			{
				// -1 keeps the screen awake (SleepTimeout.NeverSleep), and -2 hands control back
				// to the system setting.
				Screen.sleepTimeout = -1;
			}
			else
			{
				Screen.sleepTimeout = -2;
			}
		}
	}

	public bool isFriendBattle
	{
		get
		{
			// The value is stored inverted: 0 or an unset key means friend battles are allowed, so
			// the default is true.
			return PlayerPrefs.GetInt(OptionManager.Mode.FriendBattle.ToString(), 0) == 0;
		}
		set
		{
			PlayerPrefs.SetInt(OptionManager.Mode.FriendBattle.ToString(), (!value) ? 1 : 0);
			Sfs2X.Entities.Data.SFSObject sFSObject = Sfs2X.Entities.Data.SFSObject.NewInstance();
			// The server receives the same inverted byte under key "1": 1 when disabled and 0 when
			// enabled.
			sFSObject.PutByte("1", (byte)((!value) ? 1 : 0));
			Protocol.SettingFriendlyBattle.Send(sFSObject, 0);
		}
	}

	public LanguageType LanguageOption
	{
		get
		{
			if (!PlayerPrefs.HasKey(OptionManager.Mode.Language.ToString()))
			{
				// When no language is saved, the system language is applied and returned but not
				// written back, so this branch runs on every read until the setter is used.
				Globals.SetLanguagebySystem();
				return Globals.curLanguage;
			}
			// Parsing ignores case; a saved string that is not a LanguageType member makes
			// Enum.Parse throw.
			return (LanguageType)Enum.Parse(typeof(LanguageType), PlayerPrefs.GetString(OptionManager.Mode.Language.ToString()), true);
		}
		set
		{
			PlayerPrefs.SetString(OptionManager.Mode.Language.ToString(), value.ToString());
		}
	}

	public bool UseJoyStick
	{
		get
		{
			// Unlike most options, this one defaults to off, and only an exact 1 counts as on.
			return PlayerPrefs.GetInt(OptionManager.Mode.UseJoyStick.ToString(), 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(OptionManager.Mode.UseJoyStick.ToString(), (!value) ? 0 : 1);
			JoystickManager.Instance.Init();
		}
	}

	public bool OnSystemMessage
	{
		get
		{
			return PlayerPrefs.GetInt(OptionManager.Mode.SystemMessage.ToString(), 1) != 0;
		}
		set
		{
			PlayerPrefs.SetInt(OptionManager.Mode.SystemMessage.ToString(), (!value) ? 0 : 1);
		}
	}

	private void Awake()
	{
		// Uses the same -1/-2 mapping as the ScreenSleep setter.
		if (this.ScreenSleep)
		{
			Screen.sleepTimeout = -1;
		}
		else
		{
			Screen.sleepTimeout = -2;
		}
	}

	/// <summary>
	/// Member names become PlayerPrefs keys through ToString, so renaming a member loses the value
	/// saved under the old name.
	/// </summary>
	public enum Mode
	{
		BGMVolume,
		EffectVolume,
		PushAlarm,
		EventPushAlarm,
		BattleAlarm,
		ScreenSleep,
		FriendBattle,
		UseJoyStick,
		Language,
		SystemMessage
	}
}
