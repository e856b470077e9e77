/*
 * Comparer classes that order heroes, pets, equipment, missions, friends, rankings, events and
 * combat players; each returns -1 when the first item belongs earlier. The pet and hero comparers,
 * apart from the guide-book ones, share one chain: new items first, then equipped ones, then for
 * heroes leaders, then a grade or level key, and finally the lower ID. The KeyValuePair variants
 * order entries by their Value alone and never read the Key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Orders pet entries with new ones first, then equipped ones, then by curGrade in the direction
/// ascGrade picks, then by lower ID.
/// </summary>
public class PetSort : Comparer<KeyValuePair<int,Pet>>
{
    private bool byLevel;

    /// <summary>
    /// Direction flag for SortLevel, working on curLevel the way ascGrade works on curGrade.
    /// </summary>
    private bool ascLevel;

    /// <summary>
    /// True puts the higher curGrade first: grades 5 and 3 make SortGrade return -1, so the grade-5
    /// pet comes first.
    /// </summary>
    private bool ascGrade;

    public PetSort(bool byLevel, bool ascLevel, bool ascGrade)
    {
        this.byLevel = byLevel;
        this.ascLevel = ascLevel;
        this.ascGrade = ascGrade;
    }

    public override int Compare(KeyValuePair<int, Pet> item1, KeyValuePair<int, Pet> item2)
    {
        // A null Value compares as equal to anything. Every comparer here does the same except
        // three: ConsolidationSort and FriendSpecialSort sort nulls last, and CombatPlayerSort has
        // no null check.
        if (item1.Value == null || item2.Value == null)
        {
            return 0;
        }

        // 신규
        if(item1.Value.isNew && !item2.Value.isNew)
        {
            return -1;
        }
        else if(!item1.Value.isNew && item2.Value.isNew)
        {
            return 1;
        }
               
        // 편성
        if(item1.Value.isEquipOn && !item2.Value.isEquipOn)
        {
            return -1;
        }
        else if(!item1.Value.isEquipOn && item2.Value.isEquipOn)
        {
            return 1;
        }

        // 등급
        int compareGrade = SortGrade(item1, item2);

        // SortGrade only returns -1, 0 or 1, so this passes its result through unchanged, giving 0
        // when both grade and ID match.
        if (compareGrade == 1 || compareGrade == -1)
        {
            return compareGrade;
        }

        return 0;
    }

    /// <summary>
    /// Grade decides first. On equal grades the lower ID comes first whatever ascGrade says, so two
    /// grade-4 pets with IDs 7 and 9 order 7 then 9 in both directions.
    /// </summary>
    private int SortGrade(KeyValuePair<int, Pet> item1, KeyValuePair<int, Pet> item2)
    {
        if ((int)item1.Value.curGrade > (int)item2.Value.curGrade)
        {
            return ascGrade ? -1 : 1;
        }
        else if ((int)item1.Value.curGrade < (int)item2.Value.curGrade)
        {
            return ascGrade ? 1 : -1;
        }

        if ((int)item1.Value.ID > (int)item2.Value.ID)
        {
            return 1;
        }
        else if ((int)item1.Value.ID < (int)item2.Value.ID)
        {
            return -1;
        }

        return 0;
    }

    /// <summary>
    /// Same shape as SortGrade, but keyed on curLevel and ascLevel.
    /// </summary>
    private int SortLevel(KeyValuePair<int, Pet> item1, KeyValuePair<int, Pet> item2)
    {
        if ((int)item1.Value.curLevel > (int)item2.Value.curLevel)
        {
            return ascLevel ? -1 : 1;
        }
        else if ((int)item1.Value.curLevel < (int)item2.Value.curLevel)
        {
            return ascLevel ? 1 : -1;
        }

        if ((int)item1.Value.ID > (int)item2.Value.ID)
        {
            return 1;
        }
        else if ((int)item1.Value.ID < (int)item2.Value.ID)
        {
            return -1;
        }

        return 0;
    }
}

/// <summary>
/// Same ordering as PetSort, applied to Pet objects directly rather than to dictionary entries.
/// </summary>
public class PetSortByValue : Comparer<Pet>
{
    private bool ascGrade;

    public PetSortByValue(bool ascGrade)
    {
        this.ascGrade = ascGrade;
    }

    /// <summary>
    /// Null pets compare as 0; after that, new, equipped and grade are checked in the same order as
    /// in PetSort.Compare.
    /// </summary>
    public override int Compare(Pet item1, Pet item2)
    {
        if (item1 == null || item2 == null)
        {
            return 0;
        }

        // 신규
        if (item1.isNew && !item2.isNew)
        {
            return -1;
        }
        else if (!item1.isNew && item2.isNew)
        {
            return 1;
        }

        // 편성
        if (item1.isEquipOn && !item2.isEquipOn)
        {
            return -1;
        }
        else if (!item1.isEquipOn && item2.isEquipOn)
        {
            return 1;
        }

        // 등급
        int compareGrade = SortGrade(item1, item2);

        if (compareGrade == 1 || compareGrade == -1)
        {
            return compareGrade;
        }

        return 0;
    }

    private int SortGrade(Pet item1, Pet item2)
    {
        if ((int)item1.curGrade > (int)item2.curGrade)
        {
            return ascGrade ? -1 : 1;
        }
        else if ((int)item1.curGrade < (int)item2.curGrade)
        {
            return ascGrade ? 1 : -1;
        }

        if ((int)item1.ID > (int)item2.ID)
        {
            return 1;
        }
        else if ((int)item1.ID < (int)item2.ID)
        {
            return -1;
        }

        return 0;
    }
}
//영웅 등급 순

public class HeroGradeUp: Comparer<KeyValuePair<int,Hero>> {
    public HeroGradeUp() {
    }
    /// <summary>
    /// Heroes that are new, then equipped, then leaders come first; the rest go by lower curGrade,
    /// then lower ID. For two plain heroes of grades 2 and 5, the grade-2 hero comes first.
    /// </summary>
    public override int Compare(KeyValuePair<int,Hero> item1, KeyValuePair<int,Hero> item2) {
        if(item1.Value == null || item2.Value == null) {
            return 0;
        }
        if(item1.Value.isNew && !item2.Value.isNew) {
            return -1;
        }
        else if(!item1.Value.isNew && item2.Value.isNew) {
            return 1;
        }
        if(item1.Value.isEquipOn && !item2.Value.isEquipOn) {
            return -1;
        }
        else if(!item1.Value.isEquipOn && item2.Value.isEquipOn) {
            return 1;
        }
        // Leader status only matters between heroes with the same new and equipped flags, and only
        // the hero comparers test it.
        if(item1.Value.isLeaderOn && !item2.Value.isLeaderOn) {
            return -1;
        }
        else if(!item1.Value.isLeaderOn && item2.Value.isLeaderOn) {
            return 1;
        }
        if((int)item1.Value.curGrade < (int)item2.Value.curGrade) {
            return -1;
        }
        else if((int)item1.Value.curGrade > (int)item2.Value.curGrade) {
            return 1;
        }

        if((int)item1.Value.ID > (int)item2.Value.ID) {
            return 1;
        }
        else if((int)item1.Value.ID < (int)item2.Value.ID) {
            return -1;
        }

        return 0;
    }
}

//영웅 등급 역순
public class HeroGradeDown: Comparer<KeyValuePair<int,Hero>> {
    public HeroGradeDown() {
    }
    /// <summary>
    /// Same chain as HeroGradeUp, except that the higher curGrade comes first; the ID tie-break
    /// stays ascending.
    /// </summary>
    public override int Compare(KeyValuePair<int,Hero> item1, KeyValuePair<int,Hero> item2) {
        if(item1.Value == null || item2.Value == null) {
            return 0;
        }
        if(item1.Value.isNew && !item2.Value.isNew) {
            return -1;
        }
        else if(!item1.Value.isNew && item2.Value.isNew) {
            return 1;
        }
        if(item1.Value.isEquipOn && !item2.Value.isEquipOn) {
            return -1;
        }
        else if(!item1.Value.isEquipOn && item2.Value.isEquipOn) {
            return 1;
        }
        if(item1.Value.isLeaderOn && !item2.Value.isLeaderOn) {
            return -1;
        }
        else if(!item1.Value.isLeaderOn && item2.Value.isLeaderOn) {
            return 1;
        }
        if((int)item1.Value.curGrade > (int)item2.Value.curGrade) {
            return -1;
        }
        else if((int)item1.Value.curGrade < (int)item2.Value.curGrade) {
            return 1;
        }
        if((int)item1.Value.ID > (int)item2.Value.ID) {
            return 1;
        }
        else if((int)item1.Value.ID < (int)item2.Value.ID) {
            return -1;
        }

        return 0;
    }
}

//영웅 레벨 순
public class HeroLevelUp: Comparer<KeyValuePair<int,Hero>> {
    public HeroLevelUp() {
    }
    /// <summary>
    /// Same chain as HeroGradeUp, keyed on curLevel with the lower level first.
    /// </summary>
    public override int Compare(KeyValuePair<int,Hero> item1, KeyValuePair<int,Hero> item2) {
        if(item1.Value == null || item2.Value == null) {
            return 0;
        }
        if(item1.Value.isNew && !item2.Value.isNew) {
            return -1;
        }
        else if(!item1.Value.isNew && item2.Value.isNew) {
            return 1;
        }
        if(item1.Value.isEquipOn && !item2.Value.isEquipOn) {
            return -1;
        }
        else if(!item1.Value.isEquipOn && item2.Value.isEquipOn) {
            return 1;
        }
        if(item1.Value.isLeaderOn && !item2.Value.isLeaderOn) {
            return -1;
        }
        else if(!item1.Value.isLeaderOn && item2.Value.isLeaderOn) {
            return 1;
        }
        if((int)item1.Value.curLevel < (int)item2.Value.curLevel) {
            return -1;
        }
        else if((int)item1.Value.curLevel > (int)item2.Value.curLevel) {
            return 1;
        }
        if((int)item1.Value.ID > (int)item2.Value.ID) {
            return 1;
        }
        else if((int)item1.Value.ID < (int)item2.Value.ID) {
            return -1;
        }

        return 0;
    }
}

//영웅 레벨 역순
public class HeroLevelDown: Comparer<KeyValuePair<int,Hero>> {
    public HeroLevelDown() {
    }
    /// <summary>
    /// Higher curLevel first after the new, equipped and leader checks; ties fall to the lower ID.
    /// </summary>
    public override int Compare(KeyValuePair<int,Hero> item1, KeyValuePair<int,Hero> item2) {
        if(item1.Value == null || item2.Value == null) {
            return 0;
        }
        if(item1.Value.isNew && !item2.Value.isNew) {
            return -1;
        }
        else if(!item1.Value.isNew && item2.Value.isNew) {
            return 1;
        }
        if(item1.Value.isEquipOn && !item2.Value.isEquipOn) {
            return -1;
        }
        else if(!item1.Value.isEquipOn && item2.Value.isEquipOn) {
            return 1;
        }
        if(item1.Value.isLeaderOn && !item2.Value.isLeaderOn) {
            return -1;
        }
        else if(!item1.Value.isLeaderOn && item2.Value.isLeaderOn) {
            return 1;
        }
        if((int)item1.Value.curLevel > (int)item2.Value.curLevel) {
            return -1;
        }
        else if((int)item1.Value.curLevel < (int)item2.Value.curLevel) {
            return 1;
        }
        if((int)item1.Value.ID > (int)item2.Value.ID) {
            return 1;
        }
        else if((int)item1.Value.ID < (int)item2.Value.ID) {
            return -1;
        }

        return 0;
    }
}

//펫 등급 순
public class PetGradeUp: Comparer<KeyValuePair<int,Pet>> {
    public PetGradeUp() {
    }
    /// <summary>
    /// Ranks by GetGrade() rather than the curGrade field that PetSort reads, lowest first, after
    /// the new and equipped checks.
    /// </summary>
    public override int Compare(KeyValuePair<int,Pet> item1, KeyValuePair<int,Pet> item2) {
        if(item1.Value == null || item2.Value == null) {
            return 0;
        }
        if(item1.Value.isNew && !item2.Value.isNew) {
            return -1;
        }
        else if(!item1.Value.isNew && item2.Value.isNew) {
            return 1;
        }
        if(item1.Value.isEquipOn && !item2.Value.isEquipOn) {
            return -1;
        }
        else if(!item1.Value.isEquipOn && item2.Value.isEquipOn) {
            return 1;
        }
        if(item1.Value.GetGrade() < item2.Value.GetGrade()) {
            return -1;
        }
        else if(item1.Value.GetGrade() > item2.Value.GetGrade()) {
            return 1;
        }

        if((int)item1.Value.ID > (int)item2.Value.ID) {
            return 1;
        }
        else if((int)item1.Value.ID < (int)item2.Value.ID) {
            return -1;
        }

        return 0;
    }
}

//펫 등급 역순
public class PetGradeDown: Comparer<KeyValuePair<int,Pet>> {
    public PetGradeDown() {
    }
    /// <summary>
    /// Mirror of PetGradeUp: the higher GetGrade() value comes first, with ID still ascending on
    /// ties.
    /// </summary>
    public override int Compare(KeyValuePair<int,Pet> item1, KeyValuePair<int,Pet> item2) {
        if(item1.Value == null || item2.Value == null) {
            return 0;
        }
        if(item1.Value.isNew && !item2.Value.isNew) {
            return -1;
        }
        else if(!item1.Value.isNew && item2.Value.isNew) {
            return 1;
        }
        if(item1.Value.isEquipOn && !item2.Value.isEquipOn) {
            return -1;
        }
        else if(!item1.Value.isEquipOn && item2.Value.isEquipOn) {
            return 1;
        }
        if(item1.Value.GetGrade() > item2.Value.GetGrade()) {
            return -1;
        }
        else if(item1.Value.GetGrade() < item2.Value.GetGrade()) {
            return 1;
        }
        if((int)item1.Value.ID > (int)item2.Value.ID) {
            return 1;
        }
        else if((int)item1.Value.ID < (int)item2.Value.ID) {
            return -1;
        }
        return 0;
    }
}

//펫 레벨 순
public class PetLevelUp: Comparer<KeyValuePair<int,Pet>> {
    public PetLevelUp() {
    }
    /// <summary>
    /// Lower curLevel first after the new and isEquip checks; the lower ID breaks ties.
    /// </summary>
    public override int Compare(KeyValuePair<int,Pet> item1, KeyValuePair<int,Pet> item2) {
        if(item1.Value == null || item2.Value == null) {
            return 0;
        }
        if(item1.Value.isNew && !item2.Value.isNew) {
            return -1;
        }
        else if(!item1.Value.isNew && item2.Value.isNew) {
            return 1;
        }
        // The pet level comparers test isEquip, while the pet grade comparers test isEquipOn.
        if(item1.Value.isEquip && !item2.Value.isEquip) {
            return -1;
        }
        else if(!item1.Value.isEquip && item2.Value.isEquip) {
            return 1;
        }
        if((int)item1.Value.curLevel < (int)item2.Value.curLevel) {
            return -1;
        }
        else if((int)item1.Value.curLevel > (int)item2.Value.curLevel) {
            return 1;
        }

        if((int)item1.Value.ID > (int)item2.Value.ID) {
            return 1;
        }
        else if((int)item1.Value.ID < (int)item2.Value.ID) {
            return -1;
        }

        return 0;
    }
}

//펫 레벨 역순
public class PetLevelDown: Comparer<KeyValuePair<int,Pet>> {
    public PetLevelDown() {
    }
    /// <summary>
    /// Higher curLevel first; otherwise identical to PetLevelUp.
    /// </summary>
    public override int Compare(KeyValuePair<int,Pet> item1, KeyValuePair<int,Pet> item2) {
        if(item1.Value == null || item2.Value == null) {
            return 0;
        }
        if(item1.Value.isNew && !item2.Value.isNew) {
            return -1;
        }
        else if(!item1.Value.isNew && item2.Value.isNew) {
            return 1;
        }
        if(item1.Value.isEquip && !item2.Value.isEquip) {
            return -1;
        }
        else if(!item1.Value.isEquip && item2.Value.isEquip) {
            return 1;
        }

        if((int)item1.Value.curLevel > (int)item2.Value.curLevel) {
            return -1;
        }
        else if((int)item1.Value.curLevel < (int)item2.Value.curLevel) {
            return 1;
        }
        if((int)item1.Value.ID > (int)item2.Value.ID) {
            return 1;
        }
        else if((int)item1.Value.ID < (int)item2.Value.ID) {
            return -1;
        }

        return 0;
    }
}

// 영웅 도감순
public class HeroGuideBookUp : Comparer<KeyValuePair<int, Hero>>
{
	public HeroGuideBookUp()
	{
	}
	/// <summary>
	/// Orders solely by the guide-book number in the hero's Data, smallest first, so numbers 3 and
	/// 12 give -1. New, equipped and ID play no part, and equal numbers compare as 0.
	/// </summary>
	public override int Compare(KeyValuePair<int, Hero> item1, KeyValuePair<int, Hero> item2)
	{
		if (item1.Value == null || item2.Value == null)
		{
			return 0;
		}

		if (item1.Value.Data.GuideBook_Num < item2.Value.Data.GuideBook_Num)
		{
			return -1;
		}
		else if (item1.Value.Data.GuideBook_Num > item2.Value.Data.GuideBook_Num)
		{
			return 1;
		}

		return 0;
	}
}

// 펫 도감순
public class PetGuideBookUp : Comparer<KeyValuePair<int, Pet>>
{
	public PetGuideBookUp()
	{
	}
	/// <summary>
	/// Same guide-book ordering as HeroGuideBookUp, for pets.
	/// </summary>
	public override int Compare(KeyValuePair<int, Pet> item1, KeyValuePair<int, Pet> item2)
	{
		if (item1.Value == null || item2.Value == null)
		{
			return 0;
		}

		if (item1.Value.Data.GuideBook_Num < item2.Value.Data.GuideBook_Num)
		{
			return -1;
		}
		else if (item1.Value.Data.GuideBook_Num > item2.Value.Data.GuideBook_Num)
		{
			return 1;
		}

		return 0;
	}
}

// 장비 도감순
public class EquipmentGuideBookUp : Comparer<KeyValuePair<int, Equipment>>
{
	public EquipmentGuideBookUp()
	{
	}
	/// <summary>
	/// Same guide-book ordering, for equipment entries.
	/// </summary>
	public override int Compare(KeyValuePair<int, Equipment> item1, KeyValuePair<int, Equipment> item2)
	{
		if (item1.Value == null || item2.Value == null)
		{
			return 0;
		}

		if (item1.Value.Data.GuideBook_Num < item2.Value.Data.GuideBook_Num)
		{
			return -1;
		}
		else if (item1.Value.Data.GuideBook_Num > item2.Value.Data.GuideBook_Num)
		{
			return 1;
		}

		return 0;
	}
}

public class MissionUp : Comparer<Mission>
{
    public MissionUp()
    {
    }
    /// <summary>
    /// Lower Sort value first, with missions sharing a Sort value falling back to the lower group;
    /// Sort 1 group 4 precedes Sort 2 group 1.
    /// </summary>
    public override int Compare(Mission item1, Mission item2)
    {
        if (item1 == null || item2 == null)
        {
            return 0;
        }

        if (item1.Sort < item2.Sort)
        {
            return -1;
        }
        else if (item1.Sort > item2.Sort)
        {
            return 1;
        }

        if (item1.group < item2.group)
        {
            return -1;
        }
        else if (item1.group > item2.group)
        {
            return 1;
        }

        return 0;
    }
}

public class BattleUp : Comparer<CombatPlayerInfo>
{
    public BattleUp()
    {
    }
    /// <summary>
    /// Lower rank first, so rank 1 leads; equal ranks compare as 0.
    /// </summary>
    public override int Compare(CombatPlayerInfo item1, CombatPlayerInfo item2)
    {
        if (item1 == null || item2 == null)
        {
            return 0;
        }

        if (item1.rank < item2.rank)
        {
            return -1;
        }
        else if (item1.rank > item2.rank)
        {
            return 1;
        }

        return 0;
    }
}

public class CombatPlayerSort : Comparer<CombatPlayerInfo>
{
    /// <summary>
    /// Shared instance; the comparer holds no fields, so one object serves every caller.
    /// </summary>
    public static Comparer<CombatPlayerInfo> instance = new CombatPlayerSort();

    /// <summary>
    /// Higher score first, so scores 120 and 80 give -1. There is no null check, so both items must
    /// be non-null.
    /// </summary>
    public override int Compare(CombatPlayerInfo x, CombatPlayerInfo y)
    {
        if(x.score > y.score)
        return -1;

        if(x.score < y.score)
        return 1;

        return 0;
    }
}

public class EquipmentSort : Comparer<Equipment>
{
    /// <summary>
    /// True puts the higher curStrength first; ascGrade does the same for curGrade.
    /// </summary>
    private bool ascStrength;

    private bool ascGrade;

    /// <summary>
    /// Chooses which key is compared first: grade then strength when true, strength then grade when
    /// false.
    /// </summary>
    private bool gradePriority;
    
    /// <summary>
    /// When true, the isNew check is skipped and new items mix with the rest.
    /// </summary>
    private bool ignoreNew;

    public EquipmentSort(bool ascStrength = true, bool ascGrade = true, bool gradePriority = true, bool ignoreNew = false)
    {
        this.ascStrength = ascStrength;
        this.ascGrade = ascGrade;
        this.gradePriority = gradePriority;
        this.ignoreNew = ignoreNew;
    }

    /// <summary>
    /// With the defaults, grades 3 and 5 give 1, so the grade-5 item leads; equal grades with
    /// strengths 10 and 7 give -1. There is no ID tie-break, so items with equal grade and strength
    /// compare as 0.
    /// </summary>
    public override int Compare(Equipment item1, Equipment item2)
    {
        if (item1 == null || item2 == null)
        {
            return 0;
        }

        if (!ignoreNew)
        {
            // 신규
            if(item1.isNew && !item2.isNew)
            {
                return -1;
            }
            else if(!item1.isNew && item2.isNew)
            {
                return 1;
            }
        }
        
        // With grade first and ascGrade true, an item of grade 5 and strength 1 sorts ahead of one
        // with grade 4 and strength 9.
        if (gradePriority)
        {
            if ((int)item1.curGrade > (int)item2.curGrade)
            {
                return ascGrade ? -1 : 1;
            }
            else if ((int)item1.curGrade < (int)item2.curGrade)
            {
                return ascGrade ? 1 : -1;
            }

            if ((int)item1.curStrength > (int)item2.curStrength)
            {
                return ascStrength ? -1 : 1;
            }
            else if ((int)item1.curStrength < (int)item2.curStrength)
            {
                return ascStrength ? 1 : -1;
            }
							
        }
        else
        {
            // With strength first and ascStrength true, strength 9 grade 4 sorts ahead of strength
            // 1 grade 5.
            if ((int)item1.curStrength > (int)item2.curStrength)
            {
                return ascStrength ? -1 : 1;
            }
            else if ((int)item1.curStrength < (int)item2.curStrength)
            {
                return ascStrength ? 1 : -1;
            }

            if ((int)item1.curGrade > (int)item2.curGrade)
            {
                return ascGrade ? -1 : 1;
            }
            else if ((int)item1.curGrade < (int)item2.curGrade)
            {
                return ascGrade ? 1 : -1;
            }				
        }
        
        return 0;
    }
}

// Consolidation용 소트
public class ConsolidationSort : Comparer<Equipment>
{
    private bool _desc;

    public ConsolidationSort(bool desc = true)
    {
        _desc = desc;
    }

    /// <summary>
    /// A null sorts after any item in both directions. Among non-null items, grade, then strength,
    /// then NetID all follow _desc, so with _desc true the highest values of each come first.
    /// </summary>
    public override int Compare(Equipment prev, Equipment next)
    {
        if (prev == null && next == null)
        {
            return 0;
        }
        else if (prev == null)
        {
            return 1;
        }
        else if (next == null)
        {
            return -1;
        }

        if ((int)prev.curGrade > (int)next.curGrade)
        {
            return _desc ? -1 : 1;
        }
        else if ((int)prev.curGrade < (int)next.curGrade)
        {
            return _desc ? 1 : -1;
        }

        if ((int)prev.curStrength > (int)next.curStrength)
        {
            return _desc ? -1 : 1;
        }
        else if ((int)prev.curStrength < (int)next.curStrength)
        {
            return _desc ? 1 : -1;
        }

        // NetID is the last key, so two items with equal grade and strength still get a fixed
        // order from it.
        if ((int)prev.NetID > (int)next.NetID)
        {
            return _desc ? -1 : 1;
        }
        else if ((int)prev.NetID < (int)next.NetID)
        {
            return _desc ? 1 : -1;
        }

        return 0;
    }
}

public class EquipmentGradeDown: Comparer<Equipment> {
    public EquipmentGradeDown() {
    }

    /// <summary>
    /// New items first, then higher curGrade; equal grades compare as 0, with no ID tie-break.
    /// </summary>
    public override int Compare(Equipment item1,Equipment item2) {
        if(item1 == null || item2 == null) {
            return 0;
        }
        if(item1.isNew && !item2.isNew) {
            return -1;
        }
        else if(!item1.isNew && item2.isNew) {
            return 1;
        }
        if((int)item1.curGrade > (int)item2.curGrade) {
            return -1;
        }
        else if((int)item1.curGrade < (int)item2.curGrade) {
            return 1;
        }

        return 0;
    }
}

public class EquipmentGradeUp: Comparer<Equipment> {
    public EquipmentGradeUp() {
    }
    /// <summary>
    /// Like EquipmentGradeDown, but the lower curGrade comes first.
    /// </summary>
    public override int Compare(Equipment item1,Equipment item2) {
        if(item1 == null || item2 == null) {
            return 0;
        }
        if(item1.isNew && !item2.isNew) {
            return -1;
        }
        else if(!item1.isNew && item2.isNew) {
            return 1;
        }
        if((int)item1.curGrade < (int)item2.curGrade) {
            return -1;
        }
        else if((int)item1.curGrade > (int)item2.curGrade) {
            return 1;
        }

        return 0;
    }
}

public class EquipmentFightPoinDown : Comparer<Equipment> {
    public EquipmentFightPoinDown() {
    }
    /// <summary>
    /// Higher FightPoint first and equal values give 0; isNew is not considered.
    /// </summary>
    public override int Compare(Equipment item1, Equipment item2) {
        if(item1 == null || item2 == null) {
            return 0;
        }

        if(item1.FightPoint > item2.FightPoint) {
            return -1;
        }
        else if(item1.FightPoint < item2.FightPoint) {
            return 1;
        }

        return 0;
    }
}

public class FriendSpecialSort : Comparer<FriendData>
{
    public FriendSpecialSort()
    {
    }

    /// <summary>
    /// Nulls go last. Friends with a positive type come before all others and, among themselves, go
    /// smallest type first. Types 2 and 1 give 1, types 3 and 0 give -1, and any two non-positive
    /// types compare as 0.
    /// </summary>
    public override int Compare(FriendData item1, FriendData item2)
    {
        if (item1 == null && item2 == null)
        {
            return 0;
        }
        else if (item1 == null)
        {
            return 1;
        }
        else if (item2 == null)
        {
            return -1;
        }

        if (item1.type > 0)
        {
            if (item2.type > 0)
            {
                if (item1.type == item2.type)
                {
                    return 0;
                }
                else
                {
                    return item1.type > item2.type ? 1 : -1;
                }
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (item2.type > 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}

public class RankInfoSort : Comparer<WorldRankingInfo>
{
    public RankInfoSort()
    {
    }
    /// <summary>
    /// Higher score first, so scores 500 and 300 give -1 and the top scorer leads.
    /// </summary>
    public override int Compare(WorldRankingInfo item1, WorldRankingInfo item2)
    {
        if (item1 == null || item2 == null)
        {
            return 0;
        }

        if (item1.score > item2.score)
        {
            return -1;
        }
        else if (item1.score < item2.score)
        {
            return 1;
        }

        return 0;
    }
}

public class EventSort : Comparer<EventData>
{
    public EventSort()
    {
    }
    /// <summary>
    /// Lower orderNo first; equal orderNo values compare as 0.
    /// </summary>
    public override int Compare(EventData item1, EventData item2)
    {
        if (item1 == null || item2 == null)
        {
            return 0;
        }

        if (item1.orderNo < item2.orderNo)
        {
            return -1;
        }
        else if (item1.orderNo > item2.orderNo)
        {
            return 1;
        }

        return 0;
    }
}

public class MissionEventSort : Comparer<MissionEventData>
{
    public MissionEventSort()
    {
    }
    /// <summary>
    /// Same orderNo ordering as EventSort, for mission events.
    /// </summary>
    public override int Compare(MissionEventData item1, MissionEventData item2)
    {
        if (item1 == null || item2 == null)
        {
            return 0;
        }

        if (item1.orderNo < item2.orderNo)
        {
            return -1;
        }
        else if (item1.orderNo > item2.orderNo)
        {
            return 1;
        }

        return 0;
    }
}

public class HeroFightSort : Comparer<Hero>
{
    public HeroFightSort()
    {
    }

    /// <summary>
    /// Lower FightPoint first, the reverse of EquipmentFightPoinDown, compared after an int cast.
    /// </summary>
    public override int Compare(Hero item1, Hero item2)
    {
        if (item1 == null || item2 == null)
        {
            return 0;
        }

        if ((int)item1.FightPoint < (int)item2.FightPoint)
        {
            return -1;
        }
        else if ((int)item1.FightPoint > (int)item2.FightPoint)
        {
            return 1;
        }

        return 0;
    }
}
