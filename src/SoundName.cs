// Names of effect sounds passed to SoundManager.PlayEffect.
public static class SoundName
{
	public const string Sound_Popup = "Sound_Popup";
	public const string Sound_Notice = "Sound_Notice";
	public const string Sound_login = "Sound_login";
}
