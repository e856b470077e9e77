/*
 * Gives each instance a random swing by picking the TweenRotation's start Z angle between
 * minFromRot and maxFromRot (10 to 30 by default) and its end angle between minToRot and maxToRot
 * (-10 to -30).
 */
using UnityEngine;

public class LightningHelper : MonoBehaviour
{
    private TweenRotation cachedRot;

    public float minFromRot = 10f;
    public float maxFromRot = 30f;
    public float minToRot = -10f;
    public float maxToRot = -30f;

    private void Awake()
    {
        cachedRot = GetComponent<TweenRotation>();
        cachedRot.from = new Vector3(0f, 0f, Random.Range(minFromRot, maxFromRot));
        cachedRot.to = new Vector3(0f, 0f, Random.Range(minToRot, maxToRot));
    }
}
