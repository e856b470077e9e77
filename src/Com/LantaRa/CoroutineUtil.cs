using System.Collections;
using UnityEngine;

namespace Com.LantaRa
{
	// Coroutine waits that ignore Time.timeScale.
	public static class CoroutineUtil
	{
		public static IEnumerator WaitForRealSeconds(float time)
		{
			float end = Time.realtimeSinceStartup + time;
			// Checked once a frame, so the wait can run up to a frame long.
			while (Time.realtimeSinceStartup < end)
			{
				yield return null;
			}
		}
	}
}
