public enum UserDungeon
{
    A,
}
