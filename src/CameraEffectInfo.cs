using UnityEngine;

/// <summary>
/// One row of T_CameraEffect, filled by CameraEffectData.Init.
/// </summary>
public class CameraEffectInfo
{
    public CameraEffectTarget target;
    public CameraEffectType type;
    public CameraScreenEffect screenEffect;
    public float screenEffectDuration;
    public float duration;
    public float power;
    public int repeatCount;
    public float distance;
    public Vector3 customVec;
    public float timeScale;
    public bool fixTarget;
}
