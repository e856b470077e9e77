/*
 * Holds animation curves set in the Inspector and exposes the last instance to wake; GetEaseType
 * maps each E_EaseType to one of them.
 */
using UnityEngine;
using Script.Data.Enum;

public class CurveManager : MonoBehaviour
{
    public static CurveManager Instance = null;

    public AnimationCurve sin;
    public AnimationCurve convex;
    public AnimationCurve concave;
    public AnimationCurve linear;

    public AnimationCurve easeInBack;
    public AnimationCurve easeOutBack;

    public AnimationCurve easeInSine;
    public AnimationCurve easeOutSine;

    public AnimationCurve lottery;
    public AnimationCurve message;

    void Awake()
    {
        Instance = this;
    }
    
    public AnimationCurve GetEaseType(E_EaseType ease)
    {
        switch(ease)
        {
            case E_EaseType.Sin: return sin;
            case E_EaseType.Convex: return convex;
            case E_EaseType.Concave: return concave;
            case E_EaseType.Linear: return linear;

            case E_EaseType.easeInBack: return easeInBack;
            case E_EaseType.easeOutBack: return easeOutBack;

            case E_EaseType.easeInSine: return easeInSine;
            case E_EaseType.easeOutSine: return easeOutSine;
        }
        
        // Any ease value without a case falls back to the linear curve; lottery and message cannot
        // be reached through this method.
        return linear;
    }
}
