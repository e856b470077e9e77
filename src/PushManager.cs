/*
 * Connects the app to Firebase Cloud Messaging and to local notifications. Init checks Firebase's
 * dependencies, fixing them asynchronously if needed, and attaches the token and message handlers
 * only once they are available. When a token arrives, every listed notice and event topic is
 * dropped, the current server/language topics are resubscribed according to OptionManager, and the
 * token is kept for SettingUserPush, which does nothing until it is set. Local notifications are
 * keyed by E_LocalPushType and are only scheduled while PushAlarm is on.
 */
using Assets.SimpleAndroidNotifications;
using Firebase;
using Firebase.Messaging;
using Sfs2X.Entities.Data;
using System;
using System.Threading.Tasks;
using UnityEngine;

public class PushManager : NonCreateSingleton<PushManager>
{
	private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

	private int energeId;

	private int honerId;

	private string token = string.Empty;

	public void Init()
	{
		this.dependencyStatus = FirebaseApp.CheckDependencies();
		if (this.dependencyStatus != DependencyStatus.Available)
		{
			// If the fix does not make the dependencies available, no handlers are attached, so no
			// token is stored and SettingUserPush never sends.
			FirebaseApp.FixDependenciesAsync().ContinueWith(delegate(Task task)
			{
				this.dependencyStatus = FirebaseApp.CheckDependencies();
				if (this.dependencyStatus == DependencyStatus.Available)
				{
					FirebaseMessaging.TokenReceived += new EventHandler<TokenReceivedEventArgs>(this.OnTokenReceived);
					FirebaseMessaging.MessageReceived += new EventHandler<MessageReceivedEventArgs>(this.OnMessageReceived);
				}
			});
		}
		else
		{
			FirebaseMessaging.TokenReceived += new EventHandler<TokenReceivedEventArgs>(this.OnTokenReceived);
			FirebaseMessaging.MessageReceived += new EventHandler<MessageReceivedEventArgs>(this.OnMessageReceived);
		}
	}

	public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
	{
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
		// For example, the Dev server with language code "jp" gives "/topics/dev_notice_JP" and
		// "/topics/dev_event_JP".
		string text3 = string.Format("/topics/{0}_notice_{1}", text2, text);
		string text4 = string.Format("/topics/{0}_event_{1}", text2, text);
		// Every listed topic is dropped before resubscribing, so a change of server or language
		// does not leave a listed old topic subscribed.
		this.Unsubscribe(true);
		this.Unsubscribe(false);
		this.CacelAllLocalNotification();
		if (NonCreateSingleton<OptionManager>.Instance.PushAlarm)
		{
			FirebaseMessaging.Subscribe(text3);
		}
		if (NonCreateSingleton<OptionManager>.Instance.EventPushAlarm)
		{
			FirebaseMessaging.Subscribe(text4);
		}
		// The token is stored only after the topics are set up; until this handler runs,
		// SettingUserPush returns early.
		this.token = token.Token;
	}

	/// <summary>
	/// Each kind covers a fixed set of 18 topics: the test, dev and real prefixes, each with six
	/// language codes.
	/// </summary>
	public void Unsubscribe(bool isNotice = true)
	{
		if (isNotice)
		{
			FirebaseMessaging.Unsubscribe("/topics/test_notice_KR");
			FirebaseMessaging.Unsubscribe("/topics/test_notice_US");
			FirebaseMessaging.Unsubscribe("/topics/test_notice_TW");
			FirebaseMessaging.Unsubscribe("/topics/test_notice_TH");
			FirebaseMessaging.Unsubscribe("/topics/test_notice_ID");
			FirebaseMessaging.Unsubscribe("/topics/test_notice_JP");
			FirebaseMessaging.Unsubscribe("/topics/dev_notice_KR");
			FirebaseMessaging.Unsubscribe("/topics/dev_notice_US");
			FirebaseMessaging.Unsubscribe("/topics/dev_notice_TW");
			FirebaseMessaging.Unsubscribe("/topics/dev_notice_TH");
			FirebaseMessaging.Unsubscribe("/topics/dev_notice_ID");
			FirebaseMessaging.Unsubscribe("/topics/dev_notice_JP");
			FirebaseMessaging.Unsubscribe("/topics/real_notice_KR");
			FirebaseMessaging.Unsubscribe("/topics/real_notice_US");
			FirebaseMessaging.Unsubscribe("/topics/real_notice_TW");
			FirebaseMessaging.Unsubscribe("/topics/real_notice_TH");
			FirebaseMessaging.Unsubscribe("/topics/real_notice_ID");
			FirebaseMessaging.Unsubscribe("/topics/real_notice_JP");
		}
		else
		{
			FirebaseMessaging.Unsubscribe("/topics/test_event_KR");
			FirebaseMessaging.Unsubscribe("/topics/test_event_US");
			FirebaseMessaging.Unsubscribe("/topics/test_event_TW");
			FirebaseMessaging.Unsubscribe("/topics/test_event_TH");
			FirebaseMessaging.Unsubscribe("/topics/test_event_ID");
			FirebaseMessaging.Unsubscribe("/topics/test_event_JP");
			FirebaseMessaging.Unsubscribe("/topics/dev_event_KR");
			FirebaseMessaging.Unsubscribe("/topics/dev_event_US");
			FirebaseMessaging.Unsubscribe("/topics/dev_event_TW");
			FirebaseMessaging.Unsubscribe("/topics/dev_event_TH");
			FirebaseMessaging.Unsubscribe("/topics/dev_event_ID");
			FirebaseMessaging.Unsubscribe("/topics/dev_event_JP");
			FirebaseMessaging.Unsubscribe("/topics/real_event_KR");
			FirebaseMessaging.Unsubscribe("/topics/real_event_US");
			FirebaseMessaging.Unsubscribe("/topics/real_event_TW");
			FirebaseMessaging.Unsubscribe("/topics/real_event_TH");
			FirebaseMessaging.Unsubscribe("/topics/real_event_ID");
			FirebaseMessaging.Unsubscribe("/topics/real_event_JP");
		}
	}

	public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
	{
	}

	public void SettingUserPush(bool isAlarm = true)
	{
		if (string.IsNullOrEmpty(this.token))
		{
			return;
		}
		SFSObject sFSObject = SFSObject.NewInstance();
		sFSObject.PutUtfString("1", this.token);
		RuntimePlatform platform = Application.platform;
		// Key "2" carries the platform, 0 for Android and 1 for iPhone; on any other platform the
		// key is left out.
		if (platform != RuntimePlatform.Android)
		{
			if (platform == RuntimePlatform.IPhonePlayer)
			{
				sFSObject.PutByte("2", 1);
			}
		}
		else
		{
			sFSObject.PutByte("2", 0);
		}
		// Key "3" is 1 when the user wants push alarms and 0 otherwise.
		sFSObject.PutByte("3", (byte)((!isAlarm) ? 0 : 1));
		Protocol.SettingUserPush.Send(sFSObject, 0);
	}

	public void SetLocalNotification(E_LocalPushType id, int delay, string title, string message)
	{
		// Nothing is scheduled while the PushAlarm option is off.
		if (!NonCreateSingleton<OptionManager>.Instance.PushAlarm)
		{
			return;
		}
		// The id comes from the push type, so CancelLocalNotification with the same type targets
		// this notification; the delay is in seconds, so 3600 schedules it one hour ahead.
		NotificationParams notificationParams = new NotificationParams
		{
			Id = Constant.ToInt(id),
			Delay = TimeSpan.FromSeconds((double)delay),
			Title = title,
			Message = message,
			Ticker = string.Empty,
			Sound = true,
			Vibrate = true,
			Light = true,
			SmallIcon = NotificationIcon.Event,
			SmallIconColor = new Color(0f, 0f, 0f),
			LargeIcon = "app_icon"
		};
		NotificationManager.SendCustom(notificationParams);
		switch (id)
		{
		case E_LocalPushType.ENERGE_MAX:
			break;
		case E_LocalPushType.HONER_MAX:
			break;
		default:
			return;
		}
	}

	public void CancelLocalNotification(E_LocalPushType id)
	{
		// Uses the same Constant.ToInt mapping as SetLocalNotification, so the ids match.
		NotificationManager.Cancel(Constant.ToInt(id));
	}

	public void CacelAllLocalNotification()
	{
		NotificationManager.CancelAll();
	}
}
