// Page modes of HeroSelectionWindow.SetPageList: 0 the normal hero list, 1 the dispatch list.
public static class WindowType
{
	public const int HeroSelection_Activity = 0;
}
