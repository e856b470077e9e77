/*
 * Builds the rebirth recipe list from the database. Each HeroRebirthInfoData pairs one result hero
 * (id, grade, transcend) with four required-hero slots, a required item and display data, and the
 * list is sorted by the table's order number.
 */
using Script.Data.DNData;
using System.Collections.Generic;
using System.Linq;
using Script.Data.Enum;

public class HeroRebirthDataHelper
{
    private static HeroRebirthDataHelper instance;

    public static HeroRebirthDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new HeroRebirthDataHelper();
            return instance;
        }
    }

    /// <summary>
    /// After SetDataLoad, this field refers to a new sorted list, not the one that was filled
    /// during the loop.
    /// </summary>
    public List<HeroRebirthInfoData> heroRebirthList;

    public void SetDataLoad()
    {
        List<HeroRebirthData> rebirthData = SQLiteManager.Instance.GameDatabase.ReadTable<HeroRebirthData>();
        // A null table read leaves any earlier list in place.
        if (rebirthData == null) return;

        int count = rebirthData.Count;

        if (heroRebirthList == null)
            heroRebirthList = new List<HeroRebirthInfoData>();
        heroRebirthList.Clear();

        for (int i = 0; i < count; i++)
        {
            if (rebirthData[i] == null) continue;

            HeroRebirthInfoData temp = new HeroRebirthInfoData();
            temp.index = rebirthData[i].id;
            temp.resultHeroId = rebirthData[i].result_hero_id;
            temp.resultHeroGrade = rebirthData[i].result_hero_grade;
            temp.resultHeroTranscend = rebirthData[i].result_hero_transcend;
            // Each recipe has exactly four need slots, filled from the four numbered column
            // groups. Index 0 is hero 01.
            temp.needHeroId = new int[4];
            temp.needHeroGrade = new int[4];
            temp.needHeroTranscend = new int[4];
            temp.needHeroId[0] = rebirthData[i].need_hero_01_id;
            temp.needHeroId[1] = rebirthData[i].need_hero_02_id;
            temp.needHeroId[2] = rebirthData[i].need_hero_03_id;
            temp.needHeroId[3] = rebirthData[i].need_hero_04_id;

            temp.needHeroGrade[0] = rebirthData[i].need_hero_01_grade;
            temp.needHeroGrade[1] = rebirthData[i].need_hero_02_grade;
            temp.needHeroGrade[2] = rebirthData[i].need_hero_03_grade;
            temp.needHeroGrade[3] = rebirthData[i].need_hero_04_grade;

            temp.needHeroTranscend[0] = rebirthData[i].need_hero_01_transcend;
            temp.needHeroTranscend[1] = rebirthData[i].need_hero_02_transcend;
            temp.needHeroTranscend[2] = rebirthData[i].need_hero_03_transcend;
            temp.needHeroTranscend[3] = rebirthData[i].need_hero_04_transcend;

            // The need item is built with option 0 and a last argument of 1.
            temp.needItem = new RewardSimpleData(Constant.ToEnum<RewardDataType>(rebirthData[i].need_item_type), rebirthData[i].need_item_id, rebirthData[i].need_item_count, 0, 1);
            temp.order = rebirthData[i].order_no;
            temp.isEvent = rebirthData[i].event_icon_no;
            heroRebirthList.Add(temp);
        }

        // Sorted ascending by order. OrderBy is stable, so rows with equal order keep their table
        // sequence.
        heroRebirthList = heroRebirthList.OrderBy(x => x.order).ToList();
    }
}

public class HeroRebirthInfoData
{
    public int index { get; set; }
    public int resultHeroId { get; set; }
    public int resultHeroGrade { get; set; }
    public int resultHeroTranscend { get; set; }
    public int[] needHeroId { get; set; }
    public int[] needHeroGrade { get; set; }
    public int[] needHeroTranscend { get; set; }
    public RewardSimpleData needItem;
    public int order;
    public byte isEvent;
}
