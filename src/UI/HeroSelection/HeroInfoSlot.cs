/*
 * Shows a hero's element, battle style and stats, with optional buff info and, for the guide book,
 * level, strength and grade stars. Inspector flags decide which children Init looks up. Invalidate
 * checks the same flags, so the fields for a disabled part stay null and are never touched. The
 * three adjust handlers change the hero's current grade, level or strength within bounds, then
 * redraw this slot and the guide book window. They need an earlier Invalidate call to have set the
 * hero.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameDB;
using Script.Data.Enum;
using UnityEngine;
using UnityEngine.Events;

namespace UI.HeroSelection
{
    /// <summary>
    /// <para>Script Name : HeroInfoSlot.cs</para>
    /// <para>Created At : 2017. 09. 25.</para>
    /// <para>Desc : 바뀐 UI에서 영웅 능력치만 따로 보여주기 위한 클래스</para>
    /// </summary>
    public class HeroInfoSlot : MonoBehaviour
    {
        public bool isPassiveSkill;
        public bool haveBuffInfo;
        public bool haveLevelTransButton;
        public bool isGuildBook;

        UISprite battleStyleSpr;
        UISprite elementSpr;
        UILabel elementStatLab;
        HeroStatInfoSlot statInfoSlot;
        HeroBuffInfoSlot buffInfoSlot;

        UILabel levelLab;
        UILabel strengthLab;
        UISprite[] gradeSpr = new UISprite[6];
        UIGrid gradeGrid;

        Hero hero;

        bool init;
        void Init()
        {
            if (init)
                return;

            init = true;

            Transform tr = transform;

            elementSpr = tr.Find("HeroInfo/Element").GetComponent<UISprite>();
            battleStyleSpr = tr.Find("HeroInfo/Element/BattleStyle").GetComponent<UISprite>();
            elementStatLab = tr.Find("HeroInfo/Element/Label").GetComponent<UILabel>();
            statInfoSlot = tr.Find("StatInfo").GetComponent<HeroStatInfoSlot>();
            // The child slots are initialised here so that they are ready before their first
            // Invalidate call.
            statInfoSlot.Init();

            if (haveBuffInfo)
            {
                buffInfoSlot = tr.Find("Scroll/Container/BuffInfo").GetComponent<HeroBuffInfoSlot>();
                buffInfoSlot.Init();
            }

            if (isGuildBook)
            {
                for (int i = 0; i < 6; i++)
                    gradeSpr[i] = tr.Find(string.Format("TranInfo/Grade/StarGrid/{0}", i)).GetComponent<UISprite>();
                levelLab = tr.Find("TranInfo/Level/Label").GetComponent<UILabel>();
                strengthLab = tr.Find("TranInfo/Strength/Label").GetComponent<UILabel>();
                gradeGrid = tr.Find("TranInfo/Grade/StarGrid").GetComponent<UIGrid>();
            }
        }

        public void Invalidate(Hero hero)
        {
            Init();

            this.hero = hero;

            // Final stats are recalculated before drawing, except while a DispatchUIManager
            // instance exists; in that case the hero's stored values are shown.
            if (!DispatchUIManager.IsInstance)
                hero.RenewFinalStat();

            elementSpr.spriteName = hero.Data.elementType.GetElementSpriteName();
            battleStyleSpr.spriteName = hero.Data.eClass.GetBattleStyleSpriteName();
            // The label reads the battle style, a plus sign, then the element.
            elementStatLab.text = string.Format("{0} + {1}", hero.Data.eClass.GetBattleStyle(),
                hero.Data.elementType.GetElement());
            statInfoSlot.Invalidate(hero);

            if (haveBuffInfo)
            {
                buffInfoSlot.Invalidate(hero);
            }

            if (isGuildBook)
            {
                levelLab.text = hero.curLevel.ToString();
                strengthLab.text = string.Format("+{0}", hero.curStrength);
                // Grade and transcend are drawn into the six star sprites found in Init.
                gradeSpr.SetGrade(gradeGrid, (int) hero.curGrade, (int) hero.curTranscend);
            }
        }

        /// <summary>
        /// The button passes "Left", "Right" or "Max", and any other string returns without a
        /// redraw. The grade goes no lower than the hero's base Data.grade and no higher than 6,
        /// which matches the six star sprites.
        /// </summary>
        public void GradeAdjustButtonClick(string _index)
        {
            switch (_index)
            {
                case "Left":
                    if (hero.curGrade == hero.Data.grade)
                        return;

                    hero.curGrade--;
                    break;

                case "Right":
                    if (hero.curGrade == 6)
                        return;

                    hero.curGrade++;
                    break;

                case "Max":
                    if (hero.curGrade == 6)
                        return;

                    hero.curGrade = 6;
                    break;

                default:
                    return;
            }

            // The hero object is changed in place, so this slot and the guide book window both
            // redraw from the same modified values.
            Invalidate(hero);
            HeroGuideBookUIManager.Instance.heroGuideBookWindow.Invaildate(hero);
        }

        public void LevelAdjustButtonClick(string _index)
        {
            // The level cap is the sum of the two BasisType values; for example, 60 and 10 give
            // 70. "Left" stops at level 1.
            int maxLevel = BasisType.UNIT_MAX_LEVEL.GetInt() + BasisType.HERO_LEVEL_TRANS_MAX.GetInt();
            switch (_index)
            {
                case "Left":
                    if (hero.curLevel == 1)
                        return;

                    hero.curLevel--;
                    break;

                case "Right":
                    if (hero.curLevel == maxLevel)
                        return;

                    hero.curLevel++;
                    break;

                case "Max":
                    if (hero.curLevel == maxLevel)
                        return;

                    hero.curLevel = maxLevel;
                    break;

                default:
                    return;
            }

            Invalidate(hero);
            HeroGuideBookUIManager.Instance.heroGuideBookWindow.Invaildate(hero);
        }

        /// <summary>
        /// Strength goes no lower than 0. "Right" and "Max" stop once isMaxStrength is true, and
        /// "Max" jumps straight to HERO_UPGRADE_MAX.
        /// </summary>
        public void StrengthAdjustButtonClick(string _index)
        {
            switch (_index)
            {
                case "Left":
                    if (hero.curStrength == 0)
                        return;

                    hero.curStrength--;
                    break;

                case "Right":
                    if (hero.isMaxStrength)
                        return;

                    hero.curStrength++;
                    break;

                case "Max":
                    if (hero.isMaxStrength)
                        return;

                    hero.curStrength = BasisType.HERO_UPGRADE_MAX.GetInt();
                    break;

                default:
                    return;
            }

            Invalidate(hero);
            HeroGuideBookUIManager.Instance.heroGuideBookWindow.Invaildate(hero);
        }
    }
}
