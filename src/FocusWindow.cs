/*
 * Shows a full-screen overlay in two ways. SetActiveFocus turns a dimming focus sprite on or off,
 * with its alpha given on a 0–255 scale. PlayFlash fades a flash sprite along a curve and then
 * hides the window. Both show and hide the whole object, so a finished flash also hides an open
 * focus.
 */
using System.Collections;
using UnityEngine;

public class FocusWindow : MonoBehaviour {

	public bool show {
		get; set;
	}
	bool awake;

	FocusSlot focusSlot;

	readonly float MAXIMUM_FLASH_ALPHA = 0.59f;
	void Awake() {
		awake = true;
		Awake_Focus();
	}

	/// <summary>
	/// Runs Awake by hand when the object has never been active, so the slot exists before hiding.
	/// </summary>
	public void Init() {
		if (!awake) { Awake(); }
		HideWindow();
	}

	public void ShowWindow() {
		show = true;
		gameObject.SetActive(true);
	}

	public void HideWindow() {
		show = false;
		gameObject.SetActive(false);
	}

	void Awake_Focus() {
		Transform trans = transform;

		focusSlot = new FocusSlot();
		focusSlot.Awake(trans);
	}

	/// <summary>
	/// The default of 150 becomes an alpha of 150 / 255, about 0.59.
	/// </summary>
	public void SetActiveFocus(bool _active, float alpha = 150f) {
		if (_active) {
			ShowWindow();
		} else {
			HideWindow();
		}
		focusSlot.focusSpr.alpha = alpha / 255f;
		focusSlot.focusSpr.enabled = _active;
	}

	public void PlayFlash(float time) {
		ShowWindow();
		StartCoroutine(C_PlayFlash(time));
	}

	IEnumerator C_PlayFlash(float time) {
		focusSlot.flashSpr.enabled = true;
		float timer = 0f;
		float invDuration = 1.0f / time;
		float resolvedPower = 0f;
		Color resolvedColor = new Color(1f, 1f, 1f, 0f);
		while (timer < 1f) {
			yield return null;
			timer += Time.deltaTime * invDuration;
			// The curve value is multiplied by MAXIMUM_FLASH_ALPHA; a curve value of 1 gives an
			// alpha of 0.59.
			resolvedPower = CurveManager.Instance.convex.Evaluate(timer) * MAXIMUM_FLASH_ALPHA;
			resolvedColor.a = resolvedPower;
			focusSlot.flashSpr.color = resolvedColor;
		}
		focusSlot.flashSpr.enabled = false;
		HideWindow();
	}

	public class FocusSlot {
		public UISprite focusSpr;
		public UISprite flashSpr;

		public FocusSlot() {
		}

		public void Awake(Transform t) {
			focusSpr = t.Find("Focus").GetComponent<UISprite>();
			flashSpr = t.Find("Flash").GetComponent<UISprite>();
		}
	}
}
