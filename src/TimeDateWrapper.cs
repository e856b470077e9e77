using System;

// One dated entry of the player's date list (GameDataManager.TimeDateList): which date, and when.
public class TimeDateWrapper
{
    public int DateId;
    public DateTime Date;
}
