using System.Collections.Generic;
using SealManager;
using UnityEngine;

public class TutorialData
{
    private static TutorialData instance;

    public static TutorialData Instance
    {
        get
        {
            if (instance == null) instance = new TutorialData();
            return instance;
        }
    }

    public static readonly UITutorialPart LastUITutorialPart = UITutorialPart.Begin_Tutorial_Completed;

    private Dictionary<UITutorialPart, List<UITutorialAction>> partDic = new Dictionary<UITutorialPart, List<UITutorialAction>>();

    /// <summary>
    /// Runs once, on the first Instance access; rows are grouped by Part in file order.
    /// </summary>
    public TutorialData()
    {
        // The table must exist under Resources, as its text is read straight away.
        TextAsset table = Resources.Load("Data/T_UITutorial") as TextAsset;
        CSVReader reader = new CSVReader(table.text);
        reader.ReadHeader();
        while (reader.Read())
        {
            UITutorialPart part = (UITutorialPart)reader.GetInt("Part");
            if (!partDic.ContainsKey(part)) partDic.Add(part, new List<UITutorialAction>());
            partDic[part].Add(new UITutorialAction(reader));
        }
    }

    public List<UITutorialAction> GetUITutorialListFromPart(UITutorialPart part)
    {
        List<UITutorialAction> list;
        // Returns a copy, so callers can remove actions without changing the cache; an unknown
        // part gives an empty list.
        return partDic.TryGetValue(part, out list) ? new List<UITutorialAction>(list) : new List<UITutorialAction>();
    }

    public List<UITutorialAction> GetUITutorialListFromPart(bool restart)
    {
        return GetUITutorialListFromPart(Globals.curTutorialPart);
    }
}
