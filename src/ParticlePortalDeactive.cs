using UnityEngine;

// Skill effect under a character that is switched off when the character stops its effects.
public class ParticlePortalDeactive : MonoBehaviour
{
    public void Inactive()
    {
        gameObject.SetActive(false);
    }
}
