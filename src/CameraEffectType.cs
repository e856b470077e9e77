/// <summary>
/// Seventeen camera effects valued by position, None 0 through ZoomOut 16; HorizontalShake is 1 and
/// Zoom is 4.
/// </summary>
public enum CameraEffectType
{
    None,
	HorizontalShake,
	VerticalShake,
	RotationShake,
	Zoom,
	PositionChange,
	RotationTarget,
	Screen,
	VerticalShakeUp,
	VerticalShakeDown,
	HorizontalShakeRight,
	HorizontalShakeLeft,
	ScaleShakeIn,
	ScaleShakeOut,
	ScaleShake,
	ZoomIn,
	ZoomOut,
}
