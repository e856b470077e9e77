using System;
using Script.Data.Enum;

public class AdventureData
{
    public AdventureType type;
    public AdventureState state;
    public byte zoneIndex;
    public int[] heroIndex = new int[1];
    public DateTime endTime;

    /// <summary>
    /// The result is negative once endTime has passed.
    /// </summary>
    public TimeSpan GetTimeSpan()
    {
        return endTime - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
    }

    public string GetTime()
    {
        return GetTimeSpan().GetTimeSpanToString();
    }

    // Finishing early costs the remaining minutes times TrainingConst, as in TrainingInfoWindow.
    public int GetGoodPoint()
    {
        // The cast truncates toward zero. For example, 2.55 minutes left times 10 is 25.5, which
        // gives 25.
        return (int)(GetTimeSpan().TotalMinutes * CalcParamType.TrainingConst.GetInt());
    }
}
