/*
 * On Awake, randomizes the durations of this object's TweenRotation and TweenAlpha within the
 * configured bounds when their flags are set. Half the time, it also flips the sign of the
 * rotation's target z angle.
 */
using UnityEngine;

public class TweenRandom : MonoBehaviour {

	public bool rotation;
	public bool alpha;
	
	public float minRotationTime;
	public float maxRoataionTime;
	
	public float minAlphaTime;
	public float maxAlphaTime;
	
	private TweenRotation cachedRot;
	private TweenAlpha cachedAlp;

	private void Awake() {
		if (rotation) {
			cachedRot = GetComponent<TweenRotation>();
			cachedRot.duration = Random.Range(minRotationTime, maxRoataionTime);
			
			if (Random.value < 0.5)
				cachedRot.to.z *= -1;
		}
		
		if (alpha) {
			cachedAlp = GetComponent<TweenAlpha>();
			cachedAlp.duration = Random.Range(minAlphaTime, maxAlphaTime);
		}
	}
}
