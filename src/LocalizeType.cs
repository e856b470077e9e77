// A localization id, cast from and passed on as the int id.
public struct LocalizeType
{
	private int id;

	public static explicit operator LocalizeType(int id)
	{
		return new LocalizeType { id = id };
	}

	public static implicit operator int(LocalizeType type)
	{
		return type.id;
	}
}
