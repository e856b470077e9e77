/*
 * Equipment effect kinds: Mesh (0, the default) or Particle (1).
 */
using UnityEngine;

public enum EquipParticleType
{
    Mesh,
    Particle,
}
