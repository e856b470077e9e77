/*
 * Drives a shared stat-preview panel for either a hero or a pet, as chosen by selectionType. A
 * subclass supplies the units through four abstract getters and redraws stats and skills through
 * SetStatInfo and SetSkillInfo. Init must run first to cache the child widgets. Invalidate then
 * draws the leader, lock and tab masks from the stored unit. The arrow-button handlers step grade,
 * level or strength on the temp unit, call RenewBasicStat, redraw the changed row and ask the
 * subclass to refresh stats and skills.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public abstract class BaseSelectionWindow : MonoBehaviour {

   public enum BaseSelectionType 
   {
      Hero,
      Pet,
   }
   
   /// <summary>
   /// Must be set before Init, because Init picks the tab mask paths from it. Every property below
   /// also branches on it.
   /// </summary>
   public BaseSelectionType selectionType;

   UnityEngine.GameObject leaderButtonObj;
   UILabel lockButtonLab;

   /// <summary>
   /// Holds one star sprite per grade step. The fixed length of 6 matches the grade ceiling of 6
   /// checked in GradeAdjustButtonClick and Invalidate_Tab.
   /// </summary>
   UISprite[] gradeSpr = new UISprite[6];
   UILabel levelSelectLab;
   UILabel strengthSelectLab;
   /// <summary>
   /// Masks for three tabs. Init fills them from different TabGrid children for heroes and for
   /// pets.
   /// </summary>
   UnityEngine.GameObject[] tabMaskObj = new UnityEngine.GameObject[3];

   UISprite isLeaderSpr;
   UISprite isLockedSpr;

   UnityEngine.GameObject maxLevelEffectObj;
   UnityEngine.GameObject maxStrengthEffectObj;

   /// <summary>
   /// A pet never counts as leader. Only a hero's isLeaderOn is read, and it comes from GetHero,
   /// not from the temp unit.
   /// </summary>
   bool IsLeader { get { return selectionType == BaseSelectionType.Hero && GetHero().isLeaderOn; } }
   bool IsLocked { get { return selectionType == BaseSelectionType.Hero ? GetHero().isLocked : GetPet().isLocked; } }
   /// <summary>
   /// These read the temp unit, which the arrow buttons change, so the stat rows show the previewed
   /// values rather than the stored ones.
   /// </summary>
   int curGrade { get { return (int)(selectionType == BaseSelectionType.Hero ? GetTempHero().curGrade : GetTempPet().curGrade); } }
   int baseGrade { get { return selectionType == BaseSelectionType.Hero ? GetTempHero().Data.grade : GetTempPet().Data.grade; } }
   int curLevel { get { return (int)(selectionType == BaseSelectionType.Hero ? GetTempHero().curLevel : GetTempPet().curLevel); } }
   /// <summary>
   /// isMaxLevel, curStrength and isMaxStrength read the temp hero or the temp pet according to
   /// selectionType; Pet has no max flags, so the pet caps come from the shared basis limits.
   /// </summary>
   bool isMaxLevel { get { return selectionType == BaseSelectionType.Hero ? GetTempHero().isMaxLevel : (int)GetTempPet().curLevel >= Script.Data.Enum.BasisType.UNIT_MAX_LEVEL.GetInt(); } }
   int curStrength { get { return (int)(selectionType == BaseSelectionType.Hero ? GetTempHero().curStrength : GetTempPet().curStrength); } }
   bool isMaxStrength { get { return selectionType == BaseSelectionType.Hero ? GetTempHero().isMaxStrength : (int)GetTempPet().curStrength >= Script.Data.Enum.BasisType.HERO_UPGRADE_MAX.GetInt(); } }
   int curTranscend { get { return selectionType == BaseSelectionType.Hero ? (int)GetTempHero().curTranscend : (int)GetTempPet().curTranscend; } }

   /// <summary>
   /// Caches child widgets by fixed paths under this transform. If a path is missing, Find returns
   /// null and the GetComponent or gameObject access that follows throws.
   /// </summary>
   protected void Init()
   {
      Transform trans = transform;

      isLeaderSpr = trans.Find("Equip/IsLeader").GetComponent<UISprite>();
      isLockedSpr = trans.Find("Equip/IsLocked").GetComponent<UISprite>();

      leaderButtonObj = trans.Find("Info/LeaderButton").gameObject;
      lockButtonLab = trans.Find("Info/LockButton/Label").GetComponent<UILabel>();

      for (int i = 0; i < 6; i++) {
         gradeSpr[i] = trans.Find(string.Format("Info/Stat/Grade/StarGrid/{0}/Star", i)).GetComponent<UISprite>();
      }

      levelSelectLab = trans.Find("Info/Stat/Level/Label").GetComponent<UILabel>();
      strengthSelectLab = trans.Find("Info/Stat/Strength/Label").GetComponent<UILabel>();

      maxLevelEffectObj = trans.Find("Info/Stat/Level/Effect").gameObject;
      maxStrengthEffectObj = trans.Find("Info/Stat/Strength/Effect").gameObject;

      // Heroes map their masks to TabGrid/2 to 4 and pets to TabGrid/1 to 3. For example, for i =
      // 0 the hero path is TabGrid/2/Mask and the pet path is TabGrid/1/Mask.
      if (selectionType == BaseSelectionType.Hero) {
         for (int i = 0; i < 3; i++)
            tabMaskObj[i] = trans.Find(string.Format("TabGrid/{0}/Mask", i + 2)).gameObject;
      } else {
         for (int i = 0; i < 3; i++)
            tabMaskObj[i] = trans.Find(string.Format("TabGrid/{0}/Mask", i + 1)).gameObject;
      }
   }

   /// <summary>
   /// Redraws only the parts that come from the stored unit. The grade, level and strength rows are
   /// drawn by their own Invalidate_ methods.
   /// </summary>
   protected void Invalidate()
   {
      isLeaderSpr.enabled = IsLeader;
      isLockedSpr.enabled = IsLocked;

      // The leader button is shown only for heroes.
      leaderButtonObj.SetActive(selectionType == BaseSelectionType.Hero);

      Invalidate_Tab();
   }

   /// <summary>
   /// Shows curGrade stars and picks each star's sprite from the transcend count and from whether
   /// the star falls inside the base grade. Example: with curGrade 5, baseGrade 3 and curTranscend
   /// 2, stars 0 to 4 are visible. Stars 0 to 2 get 'hero_star2_b', stars 3 and 4 get
   /// 'ui_star_grade_003', and star 5 is hidden. Any transcend count outside 1 to 3, including 0,
   /// uses the default pair.
   /// </summary>
   protected void Invalidate_Grade()
   {
      for (int i = 0; i < 6; i++) {
         gradeSpr[i].enabled = i < curGrade;
         switch (curTranscend) {
            case 1:
               gradeSpr[i].spriteName = i < baseGrade ? "hero_star1_b" : "ui_star_grade_002";
               break;
            case 2:
               gradeSpr[i].spriteName = i < baseGrade ? "hero_star2_b" : "ui_star_grade_003";
               break;
            case 3:
               gradeSpr[i].spriteName = i < baseGrade ? "hero_star3_b" : "ui_star_grade_004";
               break;
            default:
               gradeSpr[i].spriteName = i < baseGrade ? "hero_star_b" : "ui_star_grade_001";
               break;
         }
      }
   }

   protected void Invalidate_Level()
   {
      levelSelectLab.text = curLevel.ToString();
      maxLevelEffectObj.SetActive(isMaxLevel);
   }

   protected void Invalidate_Strength()
   {
      strengthSelectLab.text = curStrength.ToString();
      maxStrengthEffectObj.SetActive(isMaxStrength);
   }

   /// <summary>
   /// Reads the stored unit, not the temp one, so the masks follow actual progress rather than the
   /// preview. For pets the caps come from basis limits, and grade 6 is the ceiling for both heroes
   /// and pets.
   /// </summary>
   private void Invalidate_Tab()
   {
      bool isMaxGrade = selectionType == BaseSelectionType.Hero ? GetHero().curGrade == 6 : GetPet().curGrade == 6;      
      bool isMaxStrength = selectionType == BaseSelectionType.Hero ? GetHero().isMaxStrength : (int)GetPet().curStrength >= Script.Data.Enum.BasisType.HERO_UPGRADE_MAX.GetInt();
      bool isMaxLevel = selectionType == BaseSelectionType.Hero ? GetHero().isMaxLevel : (int)GetPet().curLevel >= Script.Data.Enum.BasisType.UNIT_MAX_LEVEL.GetInt();
      bool isMaxTranscend = selectionType == BaseSelectionType.Hero ? GetHero().isMaxTranscend : (int)GetPet().curTranscend >= Script.Data.Enum.BasisType.TRANS_MAX_COUNT.GetInt();

      // Mask 0 covers the strength tab once strength is maxed. Mask 1 covers the transcend tab
      // once transcend is maxed.
      tabMaskObj[0].SetActive(isMaxStrength);
      tabMaskObj[1].SetActive(isMaxTranscend);
      // Mask 2 stays on until both strength and level are maxed, and it comes back on at grade 6.
      // Example: a unit with maxed level and strength at grade 5 clears it, while the same unit at
      // grade 6 shows it.
      tabMaskObj[2].SetActive(!isMaxStrength || !isMaxLevel || isMaxGrade);
   }

   /// <summary>
   /// GetHero and GetPet supply the stored unit used for leader, lock, tab masks and ID.
   /// GetTempHero and GetTempPet supply the unit the arrow buttons edit. Only the pair that matches
   /// selectionType is called.
   /// </summary>
   protected abstract Hero GetHero();
   protected abstract Pet GetPet();
   protected abstract Hero GetTempHero();
   protected abstract Pet GetTempPet();

   /// <summary>
   /// Writes the new grade, then calls RenewBasicStat so derived stats are recomputed before
   /// SetStatInfo and SetSkillInfo read them. Only the grade row is redrawn. RenewLevel and
   /// RenewStrength follow the same order.
   /// </summary>
   private void RenewGrade(int index)
   {
      if (selectionType == BaseSelectionType.Hero) {
         GetTempHero().curGrade = index;
         GetTempHero().RenewBasicStat();
      } else {
         GetTempPet().curGrade = index;
         GetTempPet().RenewBasicStat();
      }
      Invalidate_Grade();

      SetStatInfo();
      SetSkillInfo();
   }

   private void RenewLevel(int index)
   {
      if (selectionType == BaseSelectionType.Hero) {
         GetTempHero().curLevel = index;
         GetTempHero().RenewBasicStat();
      } else {
         GetTempPet().curLevel = index;
         GetTempPet().RenewBasicStat();
      }
      Invalidate_Level();

      SetStatInfo();
      SetSkillInfo();
   }

   private void RenewStrength(int index)
   {
      if (selectionType == BaseSelectionType.Hero) {
         GetTempHero().curStrength = index;
         GetTempHero().RenewBasicStat();
      } else {
         GetTempPet().curStrength = index;
         GetTempPet().RenewBasicStat();
      }
      Invalidate_Strength();

      SetStatInfo();
      SetSkillInfo();
   }

   /// <summary>
   /// str is either 'Left' or 'Right', and any other value does nothing. Grade steps down no lower
   /// than the unit's base grade and up no higher than 6, so with baseGrade 3 the range is 3 to 6.
   /// </summary>
   public void GradeAdjustButtonClick(string str)
   {
      if (str == "Left") {
         if (curGrade <= baseGrade)
            return;

         RenewGrade(curGrade - 1);
      } else if (str == "Right") {
         if (curGrade >= 6)
            return;

         RenewGrade(curGrade + 1);
      }
   }

   /// <summary>
   /// Level stays between 1 and the cap flagged by isMaxLevel. Both bounds are checked against the
   /// temp unit.
   /// </summary>
   public void LevelAdjustButtonClick(string str)
   {
      if (str == "Left") {
         if (curLevel <= 1)
            return;

         RenewLevel(curLevel - 1);
      } else if (str == "Right") {
         if (isMaxLevel)
            return;

         RenewLevel(curLevel + 1);
      }
   }

   /// <summary>
   /// Strength can drop to 0 and rises until isMaxStrength is true. For pets, that means reaching
   /// HERO_UPGRADE_MAX.
   /// </summary>
   public void StrengthAdjustButtonClick(string str)
   {
      if (str == "Left") {
         if (curStrength <= 0)
            return;

         RenewStrength(curStrength - 1);
      } else if (str == "Right") {
         if (isMaxStrength)
            return;

         RenewStrength(curStrength + 1);
      }
   }

   /// <summary>
   /// Opens the HeroScore window with the stored unit's ID cast to int. Heroes and pets take the
   /// same path.
   /// </summary>
   public void LockButtonClick()
   {
      if (selectionType == BaseSelectionType.Hero) {
         BaseUIManager<HeroScoreUIManager>.Instance.heroScoreWindow.ShowWindow((int)GetHero().ID);
      } else {
         BaseUIManager<HeroScoreUIManager>.Instance.heroScoreWindow.ShowWindow((int)GetPet().ID);
      }
   }

   protected abstract void SetSkillInfo();
   protected abstract void SetStatInfo();
}
