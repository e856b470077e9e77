/*
 * Sets up the story-mode battle bar. Init caches one hero panel and a row of skill buttons per
 * hero slot, plus a pet skill button, indexed hero by hero. Reset shows the bar only when the
 * battle UI type is Story. It hides slots with no hero and fills present heroes, plus their skill
 * buttons when skill UI is on. Present heroes get consecutive main indexes, then Reset sets the
 * pet button and re-lays out the grids.
 */
using UnityEngine;

//-----------------------------------------------
//<<<<<<<< 전투 영웅 슬롯
//-----------------------------------------------
namespace UI.InGame
{
    public class BattleStorySlot : MonoBehaviour
    {
        const int USER_PET_SKILL_INDEX = 6;

        GameObject cachedObj;

        UIGrid heroGrid, skillGrid;

        /// <summary>
        /// Array sizes come from Globals, so the scene needs a Hero/i and Skill/i child for each
        /// hero slot.
        /// </summary>
        public BattleHeroHelper[] heroHelper	= new BattleHeroHelper[Globals.USER_HERO_COUNT];
        Transform[] skillHeroTran				= new Transform[Globals.USER_HERO_COUNT];
		/// <summary>
		/// Skills are stored flat: hero i's skill j sits at i * HERO_SKILL_COUNT + j, with one
		/// extra slot after all heroes.
		/// </summary>
		public BattleSkillHelper[] skillHelper	= new BattleSkillHelper[(Globals.HERO_SKILL_COUNT * Globals.USER_HERO_COUNT) + 1];

        
        
        //-----------------------------------------------
        //<<<<<<<< 초기화
        //-----------------------------------------------
        public void Init()
        {
            Transform tran          = transform;
            cachedObj               = gameObject;

            heroGrid                = tran.Find("Hero").GetComponent<UIGrid>();
            skillGrid               = tran.Find("Skill").GetComponent<UIGrid>();

            //-----------------------------------------------
            //<<<<<<<< 영웅 스킬
            //-----------------------------------------------
            for (int i = 0; i < Globals.USER_HERO_COUNT; i++)
            {
                heroHelper[i]       = tran.Find("Hero/" + i).GetComponent<BattleHeroHelper>();
                skillHeroTran[i]    = tran.Find("Skill/" + i);
                for (int j = 0; j < Globals.HERO_SKILL_COUNT; j++)
                {
					// With two skills per hero, hero 1's skill 0 lands at index 2.
					int index = (i * Globals.HERO_SKILL_COUNT) + j;
					skillHelper[index] = tran.Find("Skill/" + i + "/Skill" + j).GetComponent<BattleSkillHelper>();
                }
            }
            //-----------------------------------------------
            //<<<<<<<< 펫 스킬
            //-----------------------------------------------
            skillHelper[Globals.USER_HERO_COUNT * Globals.HERO_SKILL_COUNT] = tran.Find("Pet/Skill").GetComponent<BattleSkillHelper>();
        }

        //-----------------------------------------------
        //<<<<<<<< 초기화
        //-----------------------------------------------
        public void Reset()
        {
            //-----------------------------------------------
            //<<<<<<<< UI 모드가 Auto 인 경우
            //-----------------------------------------------
            if (Extensions.GetBattleUIType() == BattleUIType.Story)
            {
                cachedObj.SetActive(true);
                //-----------------------------------------------
                //<<<<<<<< 영웅 스킬 활성화
                //-----------------------------------------------
                bool showSkillUI        = Extensions.showSkillUI();
                skillGrid.gameObject.SetActive(showSkillUI);    // 그리드 활성화
				// Counts only heroes that are present, so empty slots are skipped: heroes in slots
				// 1 and 2 get main indexes 0 and 1.
				int mainIndex			= 0;

                for (int i = 0; i < Globals.USER_HERO_COUNT; i++)
                {
                    //-----------------------------------------------
                    //<<<<<<<< 영웅 없음
                    //-----------------------------------------------
                    Hero hero           = Extensions.GetIngameHero(i);
                    // For a present hero, battleWindow.mainIndex takes this hero's index only
                    // while it is still -1. The first present hero therefore becomes main, and a
                    // value already set survives later resets. The hero panel's index child is
                    // renamed to the same number.
                    if (hero == null)
                    {
                        // 영웅 렌더러 비활성화
                        heroHelper[i].cachedObj.SetActive(false);

                        // 스킬 렌더러 비활성화
                        skillHeroTran[i].gameObject.SetActive(false);
                    }
                    //-----------------------------------------------
                    //<<<<<<<< 영웅 있음
                    //-----------------------------------------------
                    else
                    {
                        // -----------------------------------------------
                        // 메인 인덱스 배정
                        // -----------------------------------------------
                        if (BattleUIManager.Instance.battleWindow.mainIndex == -1)
                            BattleUIManager.Instance.battleWindow.mainIndex = mainIndex;

                        // -----------------------------------------------
                        // 스왑 시 대체될 인덱스
                        // -----------------------------------------------
                        heroHelper[i].indexTran.gameObject.name = mainIndex.ToString();
                        
                        // 영웅 렌더러 활성화
                        heroHelper[i].cachedObj.SetActive(true);
                        heroHelper[i].Invalidate(hero);

                        // 스킬 렌더러 화성화
                        skillHeroTran[i].gameObject.SetActive(true);

                        //-----------------------------------------------
                        //<<<<<<<< 전투 스킬 UI 표시 모드인 경우
                        //-----------------------------------------------
                        if (showSkillUI)
                        {
                            for (int j = 0; j < Globals.HERO_SKILL_COUNT; j++)
							{
								int skillIndex = (i * Globals.HERO_SKILL_COUNT) + j;
                                // Skill 0 takes the hero data's first skill, and every other j
                                // takes the second.
                                int skillNumIndex = j == 0 ? (int)hero.Data.firstSkill : (int)hero.Data.secondSkill;
                                // The skill table's Icon string is parsed as an int, and the skill
                                // number and the flat slot index go in as the second and third
                                // arguments.
                                skillHelper[skillIndex].Invalidate(int.Parse(SkillDataManager.Instance.GetSkill(skillNumIndex).Icon), skillNumIndex, skillIndex);
                            }
                        }
                        // Advanced only for heroes that are present.
                        mainIndex++;
                    }
                }

                //-----------------------------------------------
                //<<<<<<<< 펫 스킬 셋팅
                //-----------------------------------------------
                Pet pet                 = Extensions.GetIngamePet();
                if (pet != null)
                {
                    // The pet button is reached through USER_PET_SKILL_INDEX, gets its icon from
                    // the pet data index rather than a skill icon, and takes
                    // Globals.PET_SKILL_INDEX as its button number.
                    skillHelper[USER_PET_SKILL_INDEX].gameObject.SetActive(true);
					skillHelper[USER_PET_SKILL_INDEX].Invalidate(pet.Data.index, (int)pet.Data.activeSkill, Globals.PET_SKILL_INDEX);
                }
                else
                {
					skillHelper[USER_PET_SKILL_INDEX].gameObject.SetActive(false);
                }

                // 그리드 정렬
                heroGrid.enabled = true;
                // Repositioning after the activation changes lays the grid out for the new set of
                // active panels.
                heroGrid.Reposition();

                // 그리드 정렬
                if (showSkillUI)
                {
                    skillGrid.enabled = true;
                    skillGrid.Reposition();
                }
            }
            //-----------------------------------------------
            //<<<<<<<< UI 모드가 Manual 인 경우
            //-----------------------------------------------
            else
            {
                // Any other UI type hides the whole bar and leaves hero data untouched.
                cachedObj.SetActive(false);
            }
        }
    }
}
