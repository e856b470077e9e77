public static class Adventurer
{
    public static class AdventureType
    {
        /// <summary>
        /// Idle is the enum's None value under another name.
        /// </summary>
        public const Script.Data.Enum.AdventureType Idle = Script.Data.Enum.AdventureType.None;
    }
}
