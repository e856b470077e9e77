using System.Collections.Generic;
using Script.Data.DNData;

public class SystemLevelUpData
{
    private static SystemLevelUpData instance;

    public static SystemLevelUpData Instance
    {
        get
        {
            if (instance == null) instance = new SystemLevelUpData();
            return instance;
        }
    }

    private List<SystemLevelUp> levelList = new List<SystemLevelUp>();

    public void SetDataLoad()
    {
        List<SystemLevelData> list = SQLiteManager.Instance.GameDatabase.ReadTable<SystemLevelData>();
        if (list == null) return;

        levelList.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            SystemLevelUp data = new SystemLevelUp();
            data.level = list[i].id;
            data.levelPoint = list[i].level_point;
            levelList.Add(data);
        }
        // Sorted by level because GetIndex assumes levelPoint rises along the list.
        levelList.Sort((a, b) => a.level.CompareTo(b.level));
    }

    public List<SystemLevelUp> GetAllSystemLevelUp()
    {
        return levelList;
    }

    /// <summary>
    /// Gives the last index whose levelPoint is at or below totalExp; with points 0, 100 and 250,
    /// 180 exp gives 1.
    /// </summary>
    private int GetIndex(int totalExp)
    {
        int index = 0;
        while (index + 1 < levelList.Count && levelList[index + 1].levelPoint <= totalExp)
            index++;
        return index;
    }

    public int GetLevel(int totalExp)
    {
        // With no rows the level is 1.
        return levelList.Count == 0 ? 1 : levelList[GetIndex(totalExp)].level;
    }

    public float GetGage(int totalExp)
    {
        int index = GetIndex(totalExp);
        // At the top level the gauge stays full.
        if (index + 1 >= levelList.Count) return 1f;
        int cur = levelList[index].levelPoint;
        // For example, between 100 and 250 with 180 exp: 80 / 150 ≈ 0.53.
        return (float)(totalExp - cur) / (levelList[index + 1].levelPoint - cur);
    }
}
