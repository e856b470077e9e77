/*
 * Plays a summon entrance. The object rises from y = -500 to its layout position while rotating,
 * and the child Effect starts half a second later through a coroutine. Init reads localPosition
 * only once, so the target is the position held at the first Play.
 */
using System.Collections;
using UnityEngine;

public class SummonEffector : MonoBehaviour
{
	private GameObject cachedObj;

	private TweenPosition tweenPos;

	private TweenRotation tweenRot;

	private TweenEffector effector;

	private bool init;

	private void Init()
	{
		if (init)
		{
			return;
		}
		init = true;
		cachedObj = gameObject;
		tweenPos = GetComponent<TweenPosition>();
		tweenRot = GetComponent<TweenRotation>();
		Vector3 startPos = transform.localPosition;
		tweenPos.from = new Vector3(startPos.x, -500f, 0f);
		tweenPos.to = new Vector3(startPos.x, startPos.y, 0f);
		effector = transform.Find("Effect").GetComponent<TweenEffector>();
	}

	public void Play()
	{
		Init();
		// Resetting both tweens before playing makes every Play restart the animation from the
		// bottom.
		tweenPos.ResetToBeginning();
		tweenRot.ResetToBeginning();
		tweenPos.PlayForward();
		tweenRot.PlayForward();
		cachedObj.SetActive(true);
		StartCoroutine(C_Play());
	}

	private IEnumerator C_Play()
	{
		yield return new WaitForSeconds(0.5f);
		effector.Play();
	}
}
