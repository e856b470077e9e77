/// <summary>
/// Names three anchor choices, HUD, Bottom and Center, valued 0 to 2.
/// </summary>
public enum AnchorPivot
{
    HUD,
    Bottom,
    Center
}
