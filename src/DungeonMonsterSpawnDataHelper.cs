/*
 * Holds the spawn-zone table keyed by row id and answers lookups for
 * Globals.openWorldDungeonIndex: which battle or hero-spawn zone contains a world position, and
 * which scene number a zone uses. Zone rectangles are integer corners in thousandths of a position
 * unit, normalised at load so top never exceeds bottom. Position queries scale the position by
 * 1000 and test inclusive bounds on x and z only. The dictionary stays null until SetDataLoad
 * runs, so every query needs that call first.
 */
using System.Collections.Generic;
using Script.Data.DNData;
using UnityEngine;

public class DungeonMonsterSpawnDataHelper
{
    private static DungeonMonsterSpawnDataHelper instance;
    public Dictionary<int, DungeonMonsterSpawnInfoData> dungeonMonsterSpawnDic;

    public DungeonMonsterSpawnDataHelper() { }

    public static DungeonMonsterSpawnDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DungeonMonsterSpawnDataHelper();
            }
            return instance;
        }
    }

    /// <summary>
    /// Returns the row id, not the zone id, of the first Battle row in dictionary order that
    /// contains the position, or -1. Example: position (12.5, 0, 3.2) scales to (12500, 0, 3200)
    /// and falls in a row with x 10000..15000 and z 0..5000.
    /// </summary>
    public int GetBattleZoneIndexFromPosition(Vector3 position)
    {
        var e = dungeonMonsterSpawnDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.spawnType == MultiDungeonZoneType.Battle //battle인 것 중에 
                && info.dungeonId == Globals.openWorldDungeonIndex)
            {
                var p = position * 1000;
                if (p.x >= info.topX && p.x <= info.bottomX && p.z >= info.topZ && p.z <= info.bottomZ)
                {//포지션이 top, bottom 사이에 있다면
                    return info.id;
                }
            }
        }

        return -1; // 스폰 에러
    }

    /// <summary>
    /// Scene number of the first HeroSpawn row of the current dungeon with this zone. The result is
    /// 0 when nothing matches, which looks the same as a row whose sceneNo is 0.
    /// </summary>
    public int GetSceneNoFromZoneIndexOfHeroSpawn(int zoneIndex)
    {
        var e = dungeonMonsterSpawnDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.spawnType == MultiDungeonZoneType.HeroSpawn
                && info.dungeonId == Globals.openWorldDungeonIndex
                && info.zoneId == zoneIndex)
            {
                return info.sceneNo;
            }
        }
        return 0;
    }

    /// <summary>
    /// Same lookup over MonsterSpawn rows.
    /// </summary>
    public int GetSceneNoFromZoneIndexOfMonsterSpawn(int zoneIndex)
    {
        var e = dungeonMonsterSpawnDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.spawnType == MultiDungeonZoneType.MonsterSpawn
                && info.dungeonId == Globals.openWorldDungeonIndex
                && info.zoneId == zoneIndex)
            {
                return info.sceneNo;
            }
        }
        return 0;
    }

    /// <summary>
    /// First means first in dictionary enumeration order, not the smallest zone id; the result is
    /// -1 when the dungeon has no HeroSpawn row.
    /// </summary>
    public short GetFirstStartZoneIndex() //오픈월드 시작 구역
    {
        var e = dungeonMonsterSpawnDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.spawnType == MultiDungeonZoneType.HeroSpawn
                && info.dungeonId == Globals.openWorldDungeonIndex)
            {
                return info.zoneId;
            }
        }
        return -1;
    }

    /// <summary>
    /// Same rectangle test as GetBattleZoneIndexFromPosition, but over HeroSpawn rows, and it
    /// returns zoneId.
    /// </summary>
    public short GetStartZoneIndexFromPosition(Vector3 position)
    {
        var e = dungeonMonsterSpawnDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.spawnType == MultiDungeonZoneType.HeroSpawn
                && info.dungeonId == Globals.openWorldDungeonIndex)
            {
                var p = position * 1000;
                if (p.x >= info.topX && p.x <= info.bottomX && p.z >= info.topZ && p.z <= info.bottomZ)
                {
                    return info.zoneId;
                }
            }
        }

        return -1; // 스폰 에러
    }

    public void SetDataLoad()
    {
        var dataList = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.DungeonMonsterSpawnData>();
        // A null read leaves any earlier dictionary untouched.
        if (dataList == null) return;

        if (dungeonMonsterSpawnDic == null)
        {
            dungeonMonsterSpawnDic = new Dictionary<int, DungeonMonsterSpawnInfoData>();
        }
        dungeonMonsterSpawnDic.Clear();

        var dataCount = dataList.Count;
        for (int i = 0; i < dataCount; i++)
        {
            if (dataList[i] == null) continue;

            var moninfo = new DungeonMonsterSpawnInfoData();
            moninfo.id = dataList[i].id;
            moninfo.dungeonId = dataList[i].dungeon_id;
            moninfo.zoneId = dataList[i].zone;
            moninfo.spawnType = Constant.ToEnum<MultiDungeonZoneType>(dataList[i].zone_type);
            moninfo.spawnY = dataList[i].spwan_y;
            // Min/Max accept corners in either order. For example, top_x 5000 and bottom_x 2000
            // become topX 2000 and bottomX 5000, which the inclusive range tests rely on.
            moninfo.topX = Mathf.Min(dataList[i].top_x, dataList[i].bottom_x);
            moninfo.bottomX = Mathf.Max(dataList[i].top_x, dataList[i].bottom_x);
            moninfo.topZ = Mathf.Min(dataList[i].top_z, dataList[i].bottom_z);
            moninfo.bottomZ = Mathf.Max(dataList[i].top_z, dataList[i].bottom_z);
            moninfo.monsterCount = dataList[i].monster_count;
            moninfo.sceneNo = dataList[i].scene_no;
            // Add throws on a duplicate id.
            dungeonMonsterSpawnDic.Add(moninfo.id, moninfo);
        }
    }

    /// <summary>
    /// New list of every row of the dungeon, whatever its zone type; the list is empty if none
    /// match.
    /// </summary>
    public List<DungeonMonsterSpawnInfoData> GetDungeonMonsterSpawnListFromDungeonIndex(int dungeonIndex)
    {
        var infoList = new List<DungeonMonsterSpawnInfoData>();
        var e = dungeonMonsterSpawnDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.dungeonId == dungeonIndex)
            {
                infoList.Add(info);
            }
        }
        return infoList;
    }

    public List<DungeonMonsterSpawnInfoData> GetDungeonMonsterSpawnListFromDungeonIndexAndZoneIndex(int dungeonIndex, int zoneIndex)
    {
        var infoList = new List<DungeonMonsterSpawnInfoData>();
        var e = dungeonMonsterSpawnDic.GetEnumerator();
        while (e.MoveNext())
        {
            var info = e.Current.Value;
            if (info.dungeonId == dungeonIndex && info.zoneId == zoneIndex)
            {
                infoList.Add(info);
            }
        }
        return infoList;
    }
}

/// <summary>
/// Converted spawn-zone row; topX and topZ hold the smaller coordinates, bottomX and bottomZ the
/// larger.
/// </summary>
public class DungeonMonsterSpawnInfoData
{
    public DungeonMonsterSpawnInfoData() { }
    public int id { get; set; }
    public int dungeonId { get; set; }
    public short zoneId { get; set; }
    public MultiDungeonZoneType spawnType { get; set; }
    public int topX { get; set; }
    public int bottomX { get; set; }
    public int topZ { get; set; }
    public int bottomZ { get; set; }
    public int spawnY { get; set; }
    public int monsterCount { get; set; }
    public int sceneNo { get; set; }

}
