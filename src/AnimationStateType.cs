/// <summary>
/// Four states valued 0 to 3; Clear is 1 here but 14 in AnimationClipType.
/// </summary>
public enum AnimationStateType
{
    Idle,
	Clear,
	Sleep,
	Stop,
}
