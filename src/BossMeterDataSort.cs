using System.Collections.Generic;

// Highest score first.
public class BossMeterDataSort : Comparer<BossMeterData>
{
    public static readonly BossMeterDataSort Instance = new BossMeterDataSort();

    public override int Compare(BossMeterData x, BossMeterData y)
    {
        // The arguments are swapped for descending order. Equal scores get no fixed order under
        // List.Sort.
        return y.score.CompareTo(x.score);
    }
}
