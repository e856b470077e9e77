/*
 * Loads stage definitions from the local game database into a lookup keyed by stage ID. It also
 * builds a second index from a composite key (balance × 1000 + chapter × 100 + stage) to that ID.
 * Per-player progress from the server is layered onto the same Stage objects. SetDataLoad must run
 * before any lookup, since both dictionaries start null. SetChapterStageList requests a chapter's
 * progress only once per balance and chapter, tracked by three seven-slot flag arrays, and
 * SetChapterInfo writes rank, clear and reset counts into the shared Stage objects; the star
 * totals and GetMaxStageID read those objects back through the singleton.
 */
using Script.Data.DNData;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
namespace Script.Data
{
    public class StageDataHelper
    {
        private static StageDataHelper instance = null;

        /// <summary>
        /// Stage objects by table ID. The same objects later receive server progress, so any
        /// reference already handed out sees Rank, ClearNum and ResetNum change.
        /// </summary>
        public Dictionary<int, Stage> stageDic;
        /// <summary>
        /// Maps the composite MixID to the table ID. GetStageByMixID and GetStageByType pass
        /// through it to reach stageDic.
        /// </summary>
        private Dictionary<int, int> extentionDic;

        public bool isFirstClear = false;

        /// <summary>
        /// One flag per chapter at index chapter - 1, so only chapters 1 to 7 are valid. Any other
        /// chapter throws IndexOutOfRangeException in IsReceiveStage and SetReceiveStage.
        /// </summary>
        private bool[] isNormalReceive = new bool[7];
        private bool[] isHardReceive = new bool[7];
        private bool[] isHellReceive = new bool[7];


        /// <summary>
        /// Creates the single instance on first access. Creation does no loading, so callers still
        /// need SetDataLoad before any lookup.
        /// </summary>
        public static StageDataHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StageDataHelper();
                }
                return instance;
            }
        }

        public void SetDataLoad()
        {
            // The flag reset below runs even when the read yields null. In that case the
            // dictionaries keep whatever an earlier load put in them.
            List<StageData> table = SQLiteManager.Instance.GameDatabase.ReadTable<StageData>();

            StageInit();

            if (table == null)
                return;

            int count = table.Count;

            if (stageDic == null)
                stageDic = new Dictionary<int, Stage>();

            if (extentionDic == null)
                extentionDic = new Dictionary<int, int>();

            // Clearing makes a reload replace rather than merge, so old Stage objects and their
            // server progress are dropped. The StageInit reset above lets those chapters be
            // fetched again.
            stageDic.Clear();
            extentionDic.Clear();

            for (int i = 0; i < count; i++)
            {
                // Null rows are skipped, so the loaded count can be lower than table.Count.
                if (table[i] == null)
                    continue;

                Stage temp = new Stage();
                temp.ID = table[i].id;
                temp.balance = (BalanceType)table[i].balance;
                temp.chapterNum = table[i].chapter;
                temp.stageNum = table[i].stage;
                temp.stat.hp = table[i].hp_rate;
                temp.stat.dex = table[i].dex_rate;
                temp.stat.att = table[i].att_rate;
                temp.stat.hit = table[i].hit_rate;
                temp.stat.avoid = table[i].avoid_rate;
                temp.stat.speed = table[i].speed_rate;
                temp.stat.element = table[i].attribute_value;
                temp.PreStage = table[i].pre_stage_id;
                temp.NextStage = table[i].next_stage_id;
                temp.StageTime = table[i].stage_time;
                temp.StageLevelPoint = table[i].level_point;
                temp.UserLevePoint = table[i].system_level;
                temp.Ticket = table[i].ticket;
                temp.CameraInit = table[i].camera_init;
                temp.CameraEnding = table[i].camera_end;
                temp.RewardClear = table[i].clear_reward_id;
                temp.boss_id = table[i].boss_id;
                temp.bossMonsterIndex = table[i].boss_info;
                temp.bossInfo1 = table[i].info_id_1;
                temp.bossInfo2 = table[i].info_id_2;
                temp.recommendFightPoint = table[i].recommend_fight_point;
                temp.recommnedElement = Constant.ToEnum<E_ElementType>(table[i].recommend_element);
                temp.icon_id = table[i].icon_id;
                temp.maxClearCount = table[i].max_clear_count;

                // Composite key example: a balance with enum value 2, chapter 3 and stage 5 gives
                // 2000 + 300 + 5 = 2305. Keys stay distinct only while stageNum is below 100 and
                // chapterNum below 10.
                temp.MixID = (int)temp.balance * 1000 + temp.chapterNum * 100 + temp.stageNum;
                // Dictionary.Add throws ArgumentException on a repeated ID or MixID. That aborts
                // the load partway, with earlier rows kept.
                stageDic.Add(temp.ID, temp);
                extentionDic.Add(temp.MixID, temp.ID);
            }
        }

        /// <summary>
        /// Takes a composite MixID, not a table ID. Throws NullReferenceException if SetDataLoad
        /// has not yet created the index.
        /// </summary>
        public bool ContainsKey(int id)
        {
            return extentionDic.ContainsKey(id);
        }

        public bool IsHell()
        {
            // True only when exactly 210 stages are loaded; any other count gives false.
            return Count() == 210;
        }

        public int Count()
        {
            return stageDic.Count;
        }

        /// <summary>
        /// Two lookups: MixID to table ID, then ID to Stage. A missing key at either step throws
        /// KeyNotFoundException rather than returning null.
        /// </summary>
        public Stage GetStageByMixID(int id)
        {
            return stageDic[extentionDic[id]];
        }

        /// <summary>
        /// Builds the same key as SetDataLoad from its parts, so GetStageByType(b, c, s) equals
        /// GetStageByMixID(b*1000 + c*100 + s).
        /// </summary>
        public Stage GetStageByType(BalanceType balance, int chapterNum, int stageNum)
        {
            return stageDic[extentionDic[((int)balance) * 1000 + chapterNum * 100 + stageNum]];
        }

        public Stage GetStageByID(int id)
        {
            return stageDic[id];
        }

        void StageInit()
        {
            for (int i = 0; i < isNormalReceive.Length; i++)
            {
                isNormalReceive[i] = false;
                isHardReceive[i] = false;
                isHellReceive[i] = false;
            }
        }

        /// <summary>
        /// Sends the request only when the chapter is not yet flagged received; otherwise the
        /// callback runs at once. On a failed response the callback is never called and the flag
        /// stays false, so a later call retries. Chapter and type are narrowed to bytes, so values
        /// above 255 wrap.
        /// </summary>
        public void SetChapterStageList(BalanceType type, short chapter, byte option, Action callback)
        {
            if (!IsReceiveStage(type, chapter))
            {
                ISFSObject data = SFSObject.NewInstance();
                data.PutByte("1", (byte)chapter);
                data.PutByte("2", (byte)type);
                data.PutByte("3", option);
                Protocol.ChapterStageList.Send(data, (isSuccess, sfsObject, protocol, code) => {
                    if (isSuccess)
                    {
                        SetChapterInfo(sfsObject);
                        callback();
                    }
                });
            }
            else
            {
                callback();
            }
        }
        /// <summary>
        /// For each entry in array "1", finds the stage by ID (KeyNotFoundException if unknown) and
        /// copies its rank, clear count and reset count. The world-map array "2" is walked once per
        /// stage entry, with position j as the world-map index under that stage's balance and
        /// chapter. A nonzero byte at "4" sets isGetItem. An empty stage array flags no chapter as
        /// received.
        /// </summary>
        public void SetChapterInfo(SFSObject sfsObject)
        {
            ISFSArray arrayStage = sfsObject.GetSFSArray("1");
            for (int i = 0; i < arrayStage.Count; i++)
            {
                ISFSObject stageInfo = arrayStage.GetSFSObject(i);
                Stage stage = GetStageByID(stageInfo.GetInt("1"));
                stage.Rank = stageInfo.GetByte("2");
                stage.ClearNum = stageInfo.GetInt("3");
                stage.ResetNum = stageInfo.GetInt("4");

                ISFSArray arrayWorldMap = sfsObject.GetSFSArray("2");
                for (int j = 0; j < arrayWorldMap.Count; j++)
                {
                    ISFSObject worldMap = arrayWorldMap.GetSFSObject(j);
                    WorldMap world = WorldMapDataHelper.Instance.GetWorldMapInfo(stage.balance, stage.chapterNum, j);
                    world.isGetItem = worldMap.GetByte("4") == 0 ? false : true;
                }

                SetReceiveStage(stage.balance, stage.chapterNum, true);
            }
        }


        /// <summary>
        /// Balances other than Normal, Hard and Hell fall through to false without touching an
        /// array.
        /// </summary>
        public bool IsReceiveStage(BalanceType balance, int chapter)
        {
            switch (balance)
            {
                case BalanceType.Normal:
                    return isNormalReceive[chapter - 1];
                case BalanceType.Hard:
                    return isHardReceive[chapter - 1];
                case BalanceType.Hell:
                    return isHellReceive[chapter - 1];

            }
            return false;
        }

        /// <summary>
        /// Balances other than Normal, Hard and Hell change nothing.
        /// </summary>
        public void SetReceiveStage(BalanceType balance, int chapter, bool isReceive)
        {
            switch (balance)
            {
                case BalanceType.Normal:
                    isNormalReceive[chapter - 1] = isReceive;
                    break;
                case BalanceType.Hard:
                    isHardReceive[chapter - 1] = isReceive;
                    break;
                case BalanceType.Hell:
                    isHellReceive[chapter - 1] = isReceive;
                    break;

            }
        }


        /// <summary>
        /// Resolves balance and chapter from the stage's table ID, so the flag covers the whole
        /// chapter, not one stage.
        /// </summary>
        public void SetReceiveStage(int idx, bool isReceive)
        {
            Stage stage = GetStageByID(idx);

            SetReceiveStage(stage.balance, stage.chapterNum, isReceive);
        }

        /// <summary>
        /// Sums Rank over stages of one balance and chapter and stops after the tenth match. When
        /// more exist, dictionary enumeration order decides which ten count. No match gives 0.
        /// </summary>
        public int GetTotalStarByChapter(BalanceType balance, int chapter)
        {
            int rank = 0;
            int count = 0;

            foreach (KeyValuePair<int,Stage> stage in stageDic)
            {
                if(stage.Value.balance == balance && stage.Value.chapterNum == chapter)
                {
                    rank += stage.Value.Rank;
                    count++;
                }

                if (count == 10)
                    break;
            }

            return rank;
        }

        /// <summary>
        /// Sums Rank into three buckets; any balance other than Normal and Hard, including None,
        /// lands in the third. Only the Normal and Hard totals are passed on, through AddMission
        /// with fixed flags false and true.
        /// </summary>
        public void GetTotalStarByBalance()
        {
            int normal = 0;
            int hard = 0;
            int hell = 0;

            foreach (KeyValuePair<int, Stage> stage in stageDic)
            {
                if (stage.Value.balance == BalanceType.Normal)
                    normal += stage.Value.Rank;
                else if (stage.Value.balance == BalanceType.Hard)
                    hard += stage.Value.Rank;
                else
                    hell += stage.Value.Rank;
            }

            MissionDataHelper.Instance.AddMission(MissionID.AdventureNormalStar, normal, false, true);
            MissionDataHelper.Instance.AddMission(MissionID.AdventureHardStar, hard, false, true);
        }
    }

    /// <summary>
    /// One stage's table values plus player progress in Rank, ClearNum and ResetNum. Those start at
    /// 0 until SetChapterInfo sets them.
    /// </summary>
    [System.Serializable]
    public class Stage
    {
        public int ID;
        public int MixID;
        public BalanceType balance;
        public short chapterNum;
        public short stageNum;
        public int PreStage;
        public int NextStage;
        public float StageTime;
        public int StageLevelPoint;
        public int UserLevePoint;
        public byte Ticket;
        public int CameraInit;
        public int CameraEnding;
        public int RewardClear;
        public int boss_id;
        public int bossMonsterIndex;
        public int bossInfo1;
        public int bossInfo2;
        public int recommendFightPoint;
        public E_ElementType recommnedElement;
        public int icon_id;
        public int maxClearCount;

        /// <summary>
        /// Created with each Stage so SetDataLoad can write the rate fields directly.
        /// </summary>
        public Stat stat = new Stat();
        public int Rank;
        public int ClearNum;
        public int ResetNum;

        public int GetMapNum()
        {
            return chapterNum;
        }

        public int GetStepNum()
        {
            return stageNum;
        }

        /// <summary>
        /// Gives 0 for balance None and for Normal chapter 1, and fixed IDs for Hard and Hell
        /// chapter 1. Otherwise it returns the ID of stage 10 in the previous chapter of the same
        /// balance.
        /// </summary>
        public int GetMaxStageID()
        {
            if (balance == BalanceType.None)
                return 0; // 챌린지

            // 모험 중 방문기록이 하나도 없으면 0으로 리턴
            else if (balance == BalanceType.Normal && chapterNum == 1)
                return 0;

            if (balance == BalanceType.Hard && chapterNum == 1)
                return 70; // 7-1의 ID

            if (balance == BalanceType.Hell && chapterNum == 1)
                return 140; // 14-1의 ID

            // For chapter 3 with balance value b the key is b*1000 + 200 + 10. If no such stage
            // was loaded, the lookup throws KeyNotFoundException.
            int mixID = (int)balance * 1000 + (chapterNum - 1) * 100 + 10;
            return StageDataHelper.Instance.GetStageByMixID(mixID).ID;
        }

        /// <summary>
        /// Returns 0 when maxClearCount is 0 or at least num clears remain, 1 when none remain, and
        /// 2 when fewer than num remain. Example: max 5, cleared 3, num 3 leaves 2 &lt; 3, so 2. If
        /// ClearNum exceeds maxClearCount, the negative remainder gives 2 for any num of 0 or more.
        /// </summary>
        public int IsEnterDungeon(int num)
        {
            if (maxClearCount == 0)
                return 0;

            if (maxClearCount - ClearNum == 0)
            {
                return 1;
            }

            else if (maxClearCount - ClearNum < num)
            {
                return 2;
            }

            return 0;
        }
    }

    public class ChapterInfo
    {
        public byte totalStar;
        public bool isRenew = true;
    }
}
