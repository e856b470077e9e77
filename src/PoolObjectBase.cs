using UnityEngine;

// Base of pooled effect objects: spawning takes a copy out of the pool.
public class PoolObjectBase : MonoBehaviour
{
    public void PlayEffect(Vector3 position)
    {
        gameObject.Spawn(position);
    }
}
