using Script.Data.Enum;
using UnityEngine;

public class CameraEventInfo
{
    public E_EventTarget Target;
    public E_EventType EventType;
    public bool SystemStop;
    public bool canChangeHeroFocus;
    public float StartDistance;
    public Vector3 StartRotation;
    public Vector3 StartOffset;
    /// <summary>
    /// Null when the table cell is empty; 0 is a real value here.
    /// </summary>
    public float? EndDistance;
    public Vector3? EndRotation;
    public float PlayTime;
    public E_EaseType EaseType;
    public float Delay;
    public bool IsChangePostion;
}
