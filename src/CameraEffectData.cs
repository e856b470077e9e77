using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraEffectData
{
    private static CameraEffectData instance;

    public static CameraEffectData Instance
    {
        get
        {
            if (instance == null) instance = new CameraEffectData();
            return instance;
        }
    }

    private Dictionary<int, CameraEffectInfo> effectDic = new Dictionary<int, CameraEffectInfo>();

    public void Init()
    {
        // If the asset is missing, table is null and the next line throws.
        TextAsset table = Resources.Load("Data/T_CameraEffect") as TextAsset;
        CSVReader reader = new CSVReader(table.text);

        effectDic.Clear();
        reader.ReadHeader();
        while (reader.Read())
        {
            CameraEffectInfo info = new CameraEffectInfo();
            // Enum names match ignoring case. An empty or unknown name throws and stops the load,
            // leaving only the rows read so far.
            info.target = (CameraEffectTarget)Enum.Parse(typeof(CameraEffectTarget), reader.GetString("Target"), true);
            info.type = (CameraEffectType)Enum.Parse(typeof(CameraEffectType), reader.GetString("Type"), true);
            info.screenEffect = (CameraScreenEffect)Enum.Parse(typeof(CameraScreenEffect), reader.GetString("ScreenEffect"), true);
            // Empty numeric cells become 0.
            info.screenEffectDuration = reader.GetFloat("ScreenEffectDuration");
            info.duration = reader.GetFloat("Duration");
            info.power = reader.GetFloat("Power");
            info.repeatCount = reader.GetInt("RepeatCount");
            info.distance = reader.GetFloat("Distance");
            info.customVec = new Vector3(reader.GetFloat("CustomX"), reader.GetFloat("CustomY"), reader.GetFloat("CustomZ"));
            info.timeScale = reader.GetFloat("TimeScale");
            // Only the value 1 turns FixTarget on.
            info.fixTarget = reader.GetInt("FixTarget") == 1;
            // A repeated ID throws. An empty ID reads as 0.
            effectDic.Add(reader.GetInt("ID"), info);
        }
    }

    public CameraEffectInfo GetCameraEffect(int id)
    {
        CameraEffectInfo info;
        // An unknown id returns null.
        effectDic.TryGetValue(id, out info);
        return info;
    }
}
