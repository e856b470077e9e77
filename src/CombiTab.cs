/// <summary>
/// Two combination tabs, Rebirth 0 and Lotto 1, the same values as HeroSummonIngredientType.
/// </summary>
public enum CombiTab
{
	Rebirth,
	Lotto,
}
