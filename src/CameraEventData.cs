using System;
using System.Collections.Generic;
using Script.Data.Enum;
using UnityEngine;

public class CameraEventData
{
    private static CameraEventData instance;

    public static CameraEventData Instance
    {
        get
        {
            if (instance == null) instance = new CameraEventData();
            return instance;
        }
    }

    public Dictionary<int, CameraEventInfo> EventDic = new Dictionary<int, CameraEventInfo>();

    public void Init()
    {
        // If the asset is missing, table is null and the next line throws.
        TextAsset table = Resources.Load("Data/T_CameraEvent") as TextAsset;
        CSVReader reader = new CSVReader(table.text);

        EventDic.Clear();
        reader.ReadHeader();
        while (reader.Read())
        {
            CameraEventInfo info = new CameraEventInfo();
            info.Target = (E_EventTarget)Enum.Parse(typeof(E_EventTarget), reader.GetString("Target"), true);
            info.EventType = (E_EventType)Enum.Parse(typeof(E_EventType), reader.GetString("EventType"), true);
            info.SystemStop = reader.GetInt("SystemStop") == 1;
            info.canChangeHeroFocus = reader.GetInt("CanChangeHeroFocus") == 1;
            info.StartDistance = reader.GetFloat("StartDistance");
            // Start values are always set, with empty parts read as 0.
            info.StartRotation = GetVector(reader, "StartRotation");
            info.StartOffset = GetVector(reader, "StartOffset");
            // End values stay null when the cell is empty, unlike the start values.
            if (reader.GetString("EndDistance").Length > 0) info.EndDistance = reader.GetFloat("EndDistance");
            // Only EndRotationX decides. If X is set, an empty Y or Z reads as 0; if X is empty,
            // the whole end rotation is dropped.
            if (reader.GetString("EndRotationX").Length > 0) info.EndRotation = GetVector(reader, "EndRotation");
            info.PlayTime = reader.GetFloat("PlayTime");
            info.EaseType = (E_EaseType)Enum.Parse(typeof(E_EaseType), reader.GetString("EaseType"), true);
            info.Delay = reader.GetFloat("Delay");
            info.IsChangePostion = reader.GetInt("IsChangePosition") == 1;
            // A repeated ID throws and stops the load partway.
            EventDic.Add(reader.GetInt("ID"), info);
        }
    }

    private Vector3 GetVector(CSVReader reader, string column)
    {
        // For "StartRotation" this reads StartRotationX, StartRotationY and StartRotationZ.
        return new Vector3(reader.GetFloat(column + "X"), reader.GetFloat(column + "Y"), reader.GetFloat(column + "Z"));
    }
}
