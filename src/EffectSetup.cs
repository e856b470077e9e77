/*
 * A pooled particle effect that returns itself to the pool once its longest child particle system
 * has finished its start delay and start lifetime. The PlayEffect overloads spawn it with an
 * optional parent, position and rotation.
 */
using UnityEngine;

public class EffectSetup : PoolObjectBase
{
	float PlayTime;
	float m_time = 0;

	void Awake()
	{
		ParticleSystem[] ps = this.transform.GetComponentsInChildren<ParticleSystem>();
		
		float tmpmax = 0f;
		// Systems with 1.5+0.5 and 2+0 give a PlayTime of 2 seconds. With no particle systems it
		// stays 0, and the effect is recycled on its first Update.
		foreach (ParticleSystem p in ps)
		{
			tmpmax = p.startLifetime + p.startDelay;
			if(tmpmax > PlayTime)
			{
				PlayTime = tmpmax;
			}
		}
		ps = null;
		
	}
	
	public void PlayEffect()
	{
		gameObject.Spawn();
	}

	public GameObject PlayEffect(Transform parent)
	{
		return gameObject.Spawn(parent);
	}

	public void PlayEffect(Vector3 position)
	{
		gameObject.Spawn(position);
	}

	public void PlayEffect(Transform parent, Vector3 position)
	{
		gameObject.Spawn(parent, position);
	}

	public void PlayEffect(Vector3 position, Quaternion rotation)
	{
		gameObject.Spawn(position, rotation);
	}

	public void PlayEffect(Transform parent, Vector3 position, Quaternion rotation)
	{
		gameObject.Spawn(parent, position, rotation);
	}

	// Update is called once per frame
	void Update ()
	{
		m_time	+=Time.deltaTime;
		if(m_time >= PlayTime)
		{
			// Reset so the next spawn of this pooled instance counts from zero.
			m_time = 0;
			gameObject.Recycle();
		}
	}

}
