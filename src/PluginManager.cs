/*
 * Reads device state through Android Java plugin classes. Each plugin object is built with the
 * current Unity activity, used for one call and disposed by nested using blocks. On any other
 * platform no Java is touched and a fixed fallback is returned: 1 for the battery, 0 for the Wi-Fi
 * signal, and the caller's default for the country code.
 */
using UnityEngine;

public class PluginManager
{
	public static float GetBatteryLevel()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject @static = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					// The plugin constructor receives the current activity, and the float from its
					// GetBatteryPct method is returned unchanged.
					using (AndroidJavaObject androidJavaObject = new AndroidJavaObject("com.obravo.common.BatteryPlugin", new object[]
					{
						@static
					}))
					{
						return androidJavaObject.Call<float>("GetBatteryPct", new object[0]);
					}
				}
			}
		}
		return 1f;
	}

	public static int GetWifiRssi(int level)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject @static = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using (AndroidJavaObject androidJavaObject = new AndroidJavaObject("com.obravo.common.WifiPlugin", new object[]
					{
						@static
					}))
					{
						// level is forwarded unchanged to the plugin's GetRssi, and the int it
						// returns is passed straight back.
						return androidJavaObject.Call<int>("GetRssi", new object[]
						{
							level
						});
					}
				}
			}
		}
		return 0;
	}

	public static string GetCountryCode(string defaultCountry = "us")
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject @static = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using (AndroidJavaObject androidJavaObject = new AndroidJavaObject("com.obravo.common.CountryPlugin", new object[]
					{
						@static
					}))
					{
						// defaultCountry is forwarded to the plugin as well, and it is also the
						// value returned off Android.
						return androidJavaObject.Call<string>("GetCountryCode", new object[]
						{
							defaultCountry
						});
					}
				}
			}
		}
		return defaultCountry;
	}
}
