/*
 * Loads stage event rows from a CSV text asset in Resources into a dictionary keyed by EventID.
 * Loading happens when the singleton is first accessed. Each StageEvent starts from constructor
 * defaults, and only non-empty columns in its row overwrite them. GetStageEvent returns null for
 * an unknown ID.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Script.Data;
using Script.Data.Enum;

public class StageEventData
{
    /// <summary>
    /// Set on first use of Instance; the constructor loads the whole table right away.
    /// </summary>
    static StageEventData instance = null;
    Dictionary<int, StageEvent> eventDic;
    TextAsset table;

    #region 인스턴스 관련
    public StageEventData()
    {
        eventDic = new Dictionary<int, StageEvent>();
        Load();
    }

    public static StageEventData Instance
    {
        get
        {
            if (instance == null)
                instance = new StageEventData();

            return instance;
        }
    }

    public void Init()
    {

    }
    #endregion
    public StageEvent GetStageEvent(int index)
    {
        if (eventDic.ContainsKey(index))
            return eventDic[index];

        return null;
    }

    // 스테이지 이벤트 데이터 로드
    private void Load()
    {
        // Resources.Load returns null when the asset is missing, and reading .text then throws
        // NullReferenceException.
        table = Resources.Load("Data/T_StageEvent") as TextAsset;
        CSVReader reader = new CSVReader(table.text);

        // Cleared so a repeated Load replaces the table. ReadHeader runs before the row loop,
        // which then fetches columns by name.
        eventDic.Clear();
        reader.ReadHeader();
        StageEvent stageEvent = null;
        // Rows with an empty EventType are skipped entirely, even if other columns hold values.
        while (reader.Read())
        {
            // 이벤트 타입이 NULL이면 패스
            if (String.IsNullOrEmpty(reader.GetString("EventType")))
                continue;

            // 스테이지 이벤트 생성
            stageEvent = new StageEvent();
            // EventID is the dictionary key. A repeated ID makes the Add at the end of the loop
            // throw ArgumentException, ending the load with earlier rows kept.
            stageEvent.index = reader.GetInt("EventID");
            // Parsing ignores case. An unknown name throws ArgumentException and stops the load.
            // An empty EventName keeps the constructor default.
            stageEvent.eventType = (StageEventType)Enum.Parse(typeof(StageEventType), reader.GetString("EventType"), true);
            if (!String.IsNullOrEmpty(reader.GetString("EventName")))
            {
                stageEvent.eventName = (StageEventName)Enum.Parse(typeof(StageEventName), reader.GetString("EventName"), true);
            }
            // Tested with Equals(string.Empty) instead of IsNullOrEmpty; an empty cell leaves
            // portalIndex at its default 0.
            if (!reader.GetString("PortalInt").Equals(string.Empty))
            {
                stageEvent.portalIndex = reader.GetInt("PortalInt");
            }
            if (!String.IsNullOrEmpty(reader.GetString("TargetName")))
            {
                stageEvent.talkName = reader.GetString("TargetName");
            }
            if (!String.IsNullOrEmpty(reader.GetString("StringIndex")))
            {
                stageEvent.talkIndex = reader.GetInt("StringIndex");
            }
            if (!String.IsNullOrEmpty(reader.GetString("NextID")))
            {
                stageEvent.nextId = reader.GetInt("NextID");
            }
            if (!String.IsNullOrEmpty(reader.GetString("Target")))
            {
                stageEvent.target = reader.GetString("Target");
            }
            if (!String.IsNullOrEmpty(reader.GetString("HeroAni")))
            {
                // An unrecognized HeroAni name ends the load in the same way as a bad EventType.
                stageEvent.aniType = (AnimationStateType)Enum.Parse(typeof(AnimationStateType), reader.GetString("HeroAni"), true);
            }
            if (!String.IsNullOrEmpty(reader.GetString("CutSceneSlotIndex")))
            {
                stageEvent.cutsceneSlotIndex = reader.GetInt("CutSceneSlotIndex");
            }

            // 리스트에 추가
            eventDic.Add(stageEvent.index, stageEvent);
        }
    }
}

/// <summary>
/// Event record. The constructor sets index and portalIndex to 0 and eventName to MoveTo, and these
/// stay when their columns are empty.
/// </summary>
public class StageEvent
{
    public StageEvent()
    {
        index = 0;
        eventName = StageEventName.MoveTo;
        portalIndex = 0;
    }

    public int index { get; set; }
    public StageEventType eventType { get; set; }
    public StageEventName eventName { get; set; }
    public int portalIndex { get; set; }
    public string talkName { get; set; }
    public int talkIndex { get; set; }
    public int nextId { get; set; }
    public string target { get; set; }
    public AnimationStateType aniType { get; set; }
    public int cutsceneSlotIndex { get; set; }
}
