/*
 * Camera effect targets valued 0 to 3; None is 3, so a zeroed value means Hero.
 */
using UnityEngine;

public enum CameraEffectTarget
{
    Hero,
    Monster,
    Center,
    None,
}
