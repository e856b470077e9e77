/*
 * Loads lottery tables from the T_Lottery CSV resource into rewardDic when the singleton is first
 * built, then draws rewards from them. PlayLottery makes a chain of 0–99 rolls, each against
 * thresholds that SetItem stored as running totals. The rolls decide, in order, the kind of
 * reward, its grade, whether it is a piece and the count. A last uniform pick then takes one
 * matching entry from the hero, pet, equipment or item tables. Each lottery spans nine CSV rows,
 * which Load and SetItem read in a fixed order.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryData
{
	static LotteryData instance;
	public Dictionary<int, Lottery> rewardDic;

	/// <summary>
	/// Built on first access; the constructor calls Load, so that first access also reads the whole
	/// table.
	/// </summary>
	public static LotteryData Instance
	{
		get{
			if(instance == null)
				instance = new LotteryData();
			return instance;
		}
	}

	public LotteryData()
	{
		rewardDic = new Dictionary<int, Lottery>();
		Load();
	}

	public void Init()
	{

	}
	
	/// <summary>
	/// Returns null when index is not a loaded LotteryID. Otherwise it fills a new LotteryInfo step
	/// by step, and each roll depends on the one before it.
	/// </summary>
	public LotteryInfo PlayLottery(int index)
	{
		if(rewardDic.ContainsKey(index) == false)
			return null;

		Lottery lottery = rewardDic[index];

		LotteryInfo info = new LotteryInfo();
		// Integer Random.Range excludes the upper bound, so percent is 0–99. The first running
		// threshold above it picks the type: Point1–6 of 50,30,20,0,0,0 give
		// 50,80,100,100,100,100, and a roll of 65 gives type 1. A roll past every threshold leaves
		// type at its default of 0.
		int percent = Random.Range(0, 100);
		for(int i = 0 ; i < 6 ; i++)
		{
			if(percent < lottery.contentChance[i])
			{
				info.type = i;
				break;
			}
		}

		// Types 0–3 roll a grade of 1–6 from their own gradeChance row. A roll past every
		// threshold leaves grade 0, and types 4 and 5 always get 0.
		if(info.type < 4)
		{
			percent = Random.Range(0, 100);
			for(int i = 0 ; i < 6 ; i++ )
			{
				if(percent < lottery.gradeChance[info.type,i])
				{
					info.grade = i+1;
					break;
				}
			}
		}
		else
			info.grade = 0;

		// Grade 0 always counts as a piece, so types 4 and 5 take their count from countChance row
		// 0.
		if(info.grade == 0)
			info.isPiece = true;
		else
		{
			percent = Random.Range(0, 100);
			// pieceChance holds running sums, so for grade 3 the threshold is Point1+Point2+Point3
			// of the piece row.
			info.isPiece = percent < lottery.pieceChance[info.grade-1];
		}

		// Row 0 of countChance is for pieces and row 1 for whole items. The chosen column indexes
		// itemCount, and a roll past every threshold leaves count 0.
		percent = Random.Range(0, 100);
		for(int i = 0 ; i < 6 ; i++)
		{
			if(percent < lottery.countChance[info.isPiece ? 0 : 1, i])
			{
				info.count = lottery.itemCount[i];
				break;
			}
		}

		// A piece needs the exact rolled grade. Heroes and pets are listed by index, equipment and
		// items by ID.
		List<int> indexList = new List<int>();

		if(info.type == 0)
		{
			foreach(HeroInfoData data in HeroDataHelper.Instance.heroDic.Values)
			{
				if(info.isPiece && data.grade == info.grade)
					indexList.Add(data.index);
				else if(info.isPiece == false && data.grade <= info.grade) // 해당 grade이하 캐릭터들을 가짐.
					indexList.Add(data.index);
			}
		}
		else if(info.type == 1)
		{
			foreach(PetInfoData data in PetDataHelper.Instance.petDic.Values)
			{
				if(info.isPiece && data.grade == info.grade)
                    indexList.Add(data.index);
                else if (info.isPiece == false && data.grade <= info.grade) // 해당 grade이하 캐릭터들을 가짐.
					indexList.Add(data.index);
			}
		}
		else if(info.type == 2)
		{
			foreach(EquipmentInfoData data in EquipmentDataHelper.Instance.equipmentDic.Values)
			{
				// Type 2 takes only the five gear parts listed here and type 3 only the three
				// relic parts, both from the same equipment table.
				if(data.Parts == Script.Data.Enum.E_EquipmentParts.Helmet || data.Parts == Script.Data.Enum.E_EquipmentParts.Body ||
					data.Parts == Script.Data.Enum.E_EquipmentParts.Weapon || data.Parts == Script.Data.Enum.E_EquipmentParts.Access || data.Parts == Script.Data.Enum.E_EquipmentParts.Wing)
				{
					if(info.isPiece && data.grade == info.grade)
                        indexList.Add(data.ID);
                    else if (info.isPiece == false && data.grade <= info.grade) // 해당 grade이하 캐릭터들을 가짐.
						indexList.Add(data.ID);
				}
			}
		}
		else if(info.type == 3)
		{
			foreach(EquipmentInfoData data in EquipmentDataHelper.Instance.equipmentDic.Values)
			{
				if(data.Parts == Script.Data.Enum.E_EquipmentParts.Relic_Attack || data.Parts == Script.Data.Enum.E_EquipmentParts.Relic_Defence ||
					data.Parts == Script.Data.Enum.E_EquipmentParts.Relic_Support)
				{
					if(info.isPiece && data.grade == info.grade)
                        indexList.Add(data.ID);
					else if(info.isPiece == false && data.grade <= info.grade) // 해당 grade이하 캐릭터들을 가짐.
						indexList.Add(data.ID);
				}
			}
		}
		else
		{
			// Other types ignore grade and isPiece and add every item ID.
			foreach(ItemInfoData data in ItemDataHelper.Instance.ItemDic.Values)
			{
                indexList.Add(data.ID);
            }
		}

		// Uniform pick among the candidates. An empty list gives Random.Range(0, 0), which returns
		// 0, and indexing then throws, so every rolled combination needs at least one match.
		percent = Random.Range(0, indexList.Count);
		info.itemIndex = indexList[percent];

		return info;
	}

	/// <summary>
	/// Each nonzero LotteryID row starts a lottery. SetItem then advances the reader through that
	/// lottery's other eight rows, so the next loop Read lands on the following lottery.
	/// </summary>
	void Load()
	{
        TextAsset txt = Resources.Load("Data/T_Lottery") as TextAsset;
		CSVReader reader = new CSVReader(txt.text);

		rewardDic.Clear();
		
		reader.ReadHeader();
		while(reader.Read())
		{
			Lottery lottery = new Lottery();
			
			lottery.ID = reader.GetInt("LotteryID");
            // A zero ID skips only this row; the row after it is read as a new lottery's first
            // row.
            if (lottery.ID == 0)
                continue;
            SetItem(reader, lottery);
            // Dictionary.Add throws on a repeated LotteryID.
            rewardDic.Add(lottery.ID, lottery);
        }
    }

    /// <summary>
    /// Reads Point1–Point6 from nine rows in this order: content (the row holding the ID), grade
    /// for types 0–3, piece, count for pieces, count for whole items, item counts. Every row but
    /// the last is stored as running sums, which PlayLottery's threshold search expects.
    /// </summary>
    void SetItem(CSVReader reader, Lottery item)
    {
        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
                item.contentChance[i] = reader.GetInt("Point" + (i+1));
            else
                item.contentChance[i] = item.contentChance[i - 1] + reader.GetInt("Point" + (i + 1));
        }

        reader.Read();

        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
                item.gradeChance[0, i] = reader.GetInt("Point" + (i + 1));
            else
                item.gradeChance[0, i] = item.gradeChance[0, i - 1] + reader.GetInt("Point" + (i + 1));
        }

        reader.Read();

        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
                item.gradeChance[1, i] = reader.GetInt("Point" + (i + 1));
            else
                item.gradeChance[1, i] = item.gradeChance[1, i - 1] + reader.GetInt("Point" + (i + 1));
        }

        reader.Read();

        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
                item.gradeChance[2, i] = reader.GetInt("Point" + (i + 1));
            else
                item.gradeChance[2, i] = item.gradeChance[2, i - 1] + reader.GetInt("Point" + (i + 1));
        }

        reader.Read();

        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
                item.gradeChance[3, i] = reader.GetInt("Point" + (i + 1));
            else
                item.gradeChance[3, i] = item.gradeChance[3, i - 1] + reader.GetInt("Point" + (i + 1));
        }

        reader.Read();

        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
                item.pieceChance[i] = reader.GetInt("Point" + (i + 1));
            else
                item.pieceChance[i] = item.pieceChance[i - 1] + reader.GetInt("Point" + (i + 1));
        }

        reader.Read();

        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
                item.countChance[0, i] = reader.GetInt("Point" + (i + 1));
            else
                item.countChance[0, i] = item.countChance[0, i - 1] + reader.GetInt("Point" + (i + 1));
        }

        reader.Read();

        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
                item.countChance[1, i] = reader.GetInt("Point" + (i + 1));
            else
                item.countChance[1, i] = item.countChance[1, i - 1] + reader.GetInt("Point" + (i + 1));
        }

        reader.Read();

        // itemCount stays raw: it holds the quantities that a countChance column selects, not
        // thresholds.
        for (int i = 0; i < 6; i++)
        {
            item.itemCount[i] = reader.GetInt("Point" + (i + 1));
        }
    }
}
