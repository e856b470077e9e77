/*
 * Replays a set of NGUI tweens on this object and its children. Init caches every TweenPosition,
 * TweenRotation, TweenScale, TweenColor and TweenAlpha once. Play deactivates the object, adds a
 * copy of effectObj as a child, resets every cached tween and plays it forward, then reactivates
 * the object. With autoDisable on, each enable starts a duration timer, and Update calls Stop when
 * the timer passes; Stop hides the object at once.
 */
using UnityEngine;

public class TweenEffector : MonoBehaviour {

	private GameObject cachedObj;

	private TweenPosition[] positionArr;
	private TweenRotation[] rotationArr;
	private TweenScale[] scaleArr;
	private TweenColor[] colorArr;
	private TweenAlpha[] alphaArr;
	
	public GameObject effectObj;

	public float duration = 1;
	public bool autoDisable = true;
	
	private bool init;
	private float timer;
	
	private bool isOn;

	public void Play() {
		Init();

		// Turning the object off and on makes OnEnable run again, which restarts the auto-disable
		// timer.
		cachedObj.SetActive(false);
		PlayTween();	
		cachedObj.SetActive(true);
	}
	
	public void Stop() {
		Init();

		isOn = false;
		cachedObj.SetActive(false);
	}

	private void Update() {
		if (isOn && Time.time > timer) {
			Stop();
		}
	}
	
	private void OnEnable() {
		if (autoDisable == false)
			return;
		
		timer = Time.time + duration;
		isOn = true;
	}

	private void OnDisable() {
		if (autoDisable == false)
			return;
		
		isOn = false;
		// Deactivating here also stops Update, so the timer check resumes only after the next
		// enable.
		cachedObj.SetActive(false);
	}

	private void Init() {
		if (init == false) {
			init = true;
			
			cachedObj = gameObject;
			
			// Passing true includes inactive children. The arrays are filled only on the first
			// call, so tweens inside effectObj copies added later by PlayTween are not in them.
			positionArr = cachedObj.GetComponentsInChildren<TweenPosition>(true);
			rotationArr = cachedObj.GetComponentsInChildren<TweenRotation>(true);
			scaleArr = cachedObj.GetComponentsInChildren<TweenScale>(true);
			colorArr = cachedObj.GetComponentsInChildren<TweenColor>(true);
			alphaArr = cachedObj.GetComponentsInChildren<TweenAlpha>(true);
		}
	}
	
	private void PlayTween() {
		
		// Each call adds another child copy of effectObj under this object.
		NGUITools.AddChild(gameObject, effectObj);

		for (int i = 0; i < positionArr.Length; ++i) {
			positionArr[i].ResetToBeginning();
			positionArr[i].PlayForward();
		}
		
		for (int i = 0; i < rotationArr.Length; ++i) {
			rotationArr[i].ResetToBeginning();
			rotationArr[i].PlayForward();
		}
		
		for (int i = 0; i < scaleArr.Length; ++i) {
			scaleArr[i].ResetToBeginning();
			scaleArr[i].PlayForward();
		}
		
		for (int i = 0; i < colorArr.Length; ++i) {
			colorArr[i].ResetToBeginning();
			colorArr[i].PlayForward();
		}
		
		for (int i = 0; i < alphaArr.Length; ++i) {
			alphaArr[i].ResetToBeginning();
			alphaArr[i].PlayForward();
		}
		
	}
}
