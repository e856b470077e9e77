/*
 * Plays a timed ground effect. Play starts two coroutines: one enables every child after `delay`,
 * the other disables them after `duration` and calls Recycle. Remove stops both coroutines and
 * does the same cleanup at once.
 */
using UnityEngine;
using System.Collections;

public class GroundSkillHelper : MonoBehaviour {
	private Transform cachedTran;
	
	// variables
	private float delay;
	private float duration;

	private IEnumerator effectFunc;
	private IEnumerator removeFunc;
	
	public void Play(float _delay, float _duration)
	{
		cachedTran = transform;
		
		delay = _delay;
		duration = _duration;
		
		effectFunc = EffectFunc();
		removeFunc = RemoveFunc();
		
		StartCoroutine(effectFunc);
		StartCoroutine(removeFunc);
	}
	
	/// <summary>
	/// Depends on Play having run, since that is where cachedTran and both coroutine handles are
	/// set.
	/// </summary>
	public void Remove()
	{
		StopCoroutine(effectFunc);
		StopCoroutine(removeFunc);
		
		Delete ();
	}
	
	IEnumerator EffectFunc()
	{
		yield return new WaitForSeconds(delay);
        
        for (int i = 0; i < cachedTran.childCount; i++)
		{
			cachedTran.GetChild(i).gameObject.SetActive(true);
		}
	}
	
	IEnumerator RemoveFunc()
	{
		yield return new WaitForSeconds(duration);
		Delete();
	}

	void Delete()
	{
        for (int i = 0; i < cachedTran.childCount; i++)
		{
			cachedTran.GetChild(i).gameObject.SetActive(false);
		}
		cachedTran.gameObject.Recycle();
	}
}
