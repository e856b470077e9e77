// Acting state of a town character, sent as a byte by the server.
public enum ePlayerStatus
{
    NORAML,
    ATTACK,
    FISHING,
    SLEEP,
    ENTER_CONTENTS,
}
