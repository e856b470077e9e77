/*
 * Loads NPC guide-book data from the CSV text asset at Resources path Data/T_NPC into NPCDic,
 * keyed by NPCID. Loading happens once, inside the constructor, so the first read of Instance
 * performs it; Init does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCData
{
    public int id;
    public int nameCode;
    public Vector3 GuideBook_Position;
    public float GuideBook_Offset;

}

public class NPCDataHelper
{
    private static NPCDataHelper instance = null;
    public Dictionary<int, NPCData> NPCDic;

    public NPCDataHelper()
    {
        NPCDic = new Dictionary<int, NPCData>();
        Load();
    }

    public static NPCDataHelper Instance
    {
        get
        {
            if (instance == null)
                instance = new NPCDataHelper();
            return instance;
        }
    }

    public void Init()
    {

    }

    void Load()
    {
        // If the asset is missing, table is null and reading table.text throws. A repeated NPCID
        // throws at NPCDic.Add.
        TextAsset table = Resources.Load("Data/T_NPC") as TextAsset;
        CSVReader reader = new CSVReader(table.text);

        NPCDic.Clear();

        reader.ReadHeader();
        while (reader.Read())
        {
            NPCData monster = new NPCData();
            monster.id = reader.GetInt("NPCID");
            monster.nameCode = reader.GetInt("Name_KR");
            monster.GuideBook_Position = new Vector3(reader.GetFloat("GuideBook_VectorX"), reader.GetFloat("GuideBook_VectorY"), reader.GetFloat("GuideBook_VectorZ"));
            monster.GuideBook_Offset = reader.GetFloat("GuideBook_Offset");
            NPCDic.Add(monster.id, monster);
        }
    }
}
