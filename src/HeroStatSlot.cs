/*
 * Shows level, strength, grade stars and six stats for a hero or a pet, with buttons that step
 * these values directly on the shown object. The last Invalidate call decides through isHero which
 * object the grade buttons change. Each change recomputes basic stats and then redraws the info
 * slot of whichever selection or guidebook manager instance exists.
 */
using Script.Data.Enum;
using UnityEngine;

public class HeroStatSlot : MonoBehaviour
{

    bool init;

    UILabel levelLab;
    UILabel strengthLab;
    UILabel[] nameLab = new UILabel[6];
    UILabel[] statLab = new UILabel[6];
    UISprite[] gradeSpr = new UISprite[6];
    UIGrid gradeGrid;

    /// <summary>
    /// Set by the last Invalidate; it chooses between tempHero and tempPet in the grade buttons and
    /// in Invalidate_Adjust.
    /// </summary>
    bool isHero;

    Hero tempHero;
    Pet tempPet;

    public void Init()
    {
        if (init)
            return;

        init = true;

        Transform t = transform;

        for (int i = 0; i < 6; i++)
        {
            nameLab[i] = t.Find(string.Format("Grid/{0}/Name", i)).GetComponent<UILabel>();
            statLab[i] = t.Find(string.Format("Grid/{0}/Stat", i)).GetComponent<UILabel>();
            gradeSpr[i] = t.Find(string.Format("Grade/StarGrid/{0}", i)).GetComponent<UISprite>();
        }
        levelLab = t.Find("Level/Label").GetComponent<UILabel>();
        strengthLab = t.Find("Strength/Label").GetComponent<UILabel>();
        gradeGrid = t.Find("Grade/StarGrid").GetComponent<UIGrid>();
    }

    public void Invalidate(Hero hero)
    {
        Init();

        isHero = true;
        tempHero = hero;

        levelLab.text = hero.curLevel.ToString();
        strengthLab.text = string.Format("+{0}", hero.curStrength);
        gradeSpr.SetGrade(gradeGrid, (int) hero.curGrade);
        StringExtension.ToStringStat(nameLab, statLab, hero);
    }

    public void Invalidate(Pet pet)
    {
        Init();

        isHero = false;
        tempPet = pet;

        levelLab.text = pet.curLevel.ToString();
        strengthLab.text = string.Format("+{0}", pet.curStrength);
        gradeSpr.SetGrade(gradeGrid, (int)pet.curGrade);
        StringExtension.ToStringStat(nameLab, statLab, pet);
    }

    /// <summary>
    /// The argument "Right" raises the grade and any other string lowers it. Raising stops at
    /// Grade.Seven, and lowering stops at the data's base grade, so a unit defined at grade 3 can't
    /// go below 3.
    /// </summary>
    public void GradeAdjustButtonClick(string _index)
    {
        bool isRight = _index.Equals("Right");

        if (isRight)
        {
            if (isHero)
            {
                if (tempHero.curGrade == Grade.Seven)
                    return;

                tempHero.curGrade++;
            }
            else
            {
                if (tempPet.curGrade == Grade.Seven)
                    return;

                tempPet.curGrade++;
            }
        }
        else
        {
            if (isHero)
            {
                if ((int)tempHero.curGrade == tempHero.Data.grade)
                {
                    return;
                }
                tempHero.curGrade--;
            }
            else
            {
                if ((int)tempPet.curGrade == tempPet.Data.grade)
                    return;

                tempPet.curGrade--;
            }
        }

        Invalidate_Adjust();
    }

    public void LevelAdjustButtonClick(string _index)
    {
        bool isRight = _index.Equals("Right");

        if (isRight)
        {
            // The upper bound is the sum of two basis values read with a -1 default, and lowering
            // stops at level 1. Only tempHero is changed here.
            if (tempHero.curLevel == (BasisType.UNIT_MAX_LEVEL.GetInt(-1) + BasisType.HERO_LEVEL_TRANS_MAX.GetInt(-1)) )
                return;

            tempHero.curLevel++;
        }
        else
        {
            if (tempHero.curLevel == 1)
                return;

            tempHero.curLevel--;
        }

        Invalidate_Adjust();
    }

    public void StrengthAdjustButtonClick(string _index)
    {
        bool isRight = _index.Equals("Right");

        if (isRight)
        {
            // Raising stops when the hero reports maximum strength, and lowering stops at zero.
            if (tempHero.isMaxStrength)
                return;
            tempHero.curStrength++;
        }
        else
        {
            if (tempHero.curStrength == 0)
                return;
            tempHero.curStrength--;
        }

        Invalidate_Adjust();
    }

    /// <summary>
    /// Basic stats are renewed before the redraw so the info slot reads the adjusted values. Hero
    /// selection takes precedence over the hero guidebook and pet selection over the pet guidebook;
    /// when neither exists, only the stats change.
    /// </summary>
    void Invalidate_Adjust()
    {
        if (isHero)
        {
            tempHero.RenewBasicStat();
            if (HeroSelectionUIManager.IsInstance)
            {
                HeroSelectionUIManager.Instance.heroSelectionWindow.heroInfoSlot.Invalidate(tempHero);
            }
            else if (HeroGuideBookUIManager.IsInstance)
            {
                HeroGuideBookUIManager.Instance.heroGuideBookWindow.infoSlot.Invalidate(tempHero);
            }
        }
        else
        {
            tempPet.RenewBasicStat();
            if (PetSelectionUIManager.IsInstance)
            {
                PetSelectionUIManager.Instance.petSelectionWindow.heroInfoSlot.Invalidate(tempPet);
            }else if (PetGuideBookUIManager.IsInstance)
            {
                PetGuideBookUIManager.Instance.petGuideBookWindow.infoSlot.Invalidate(tempPet ,false);
            }
        }
    }
}
