/*
 * Tags an effect child whose appearance ParticleSystemHelper delays by delayTime seconds.
 */
using UnityEngine;

public class ParticleDelayActive : MonoBehaviour {
    public float delayTime;
}
