namespace GameDataEnum
{
	// Indexes of the intro screen's texts in the in-word table (Data/T_String_InWord).
	public enum Word
	{
		WORD_NOTICE = 1,
		WORD_VERSION_START = 60,
		WORD_COMPLETE,
		WORD_GUEST_POP_UP,
		WORD_USE_BAD_WORD,
		WORD_NOT_USE_SEPCIAL_WORD,
		WORD_CHARACTER_NICKNAME_LIMIT,
		WORD_DATEILD_DOWNLOAD,
		WORD_RESOURECSBUNDLE_DOWNLOAD,
		WORD_DATA_RESOURCES_LOAD,
	}
}
