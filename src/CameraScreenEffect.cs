/*
 * Ten screen effect choices valued 0 to 9, with None as 0.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public enum CameraScreenEffect
{
    None,
    Flash,
    Focus,
    Blur,
    MotionBlur,
    SepiaTone,
    GrayScale,
    Twirl,
    Rush,
    SpotLight,
}
