/*
 * Fills the combat battle panel with up to three heroes, three enemies, their skill buttons and a
 * pet skill. Init caches the helpers by child path. When the UI type is Combat, Reset shows each
 * slot only if the matching in-game hero, enemy or pet exists, passes that unit to its helper, and
 * lays out the grids. Reset also sets battleWindow.mainIndex to the first shown hero's number if
 * it is still -1.
 */
using UnityEngine;
using UI.InGame;

namespace UI.InGame
{
    public class BattleCombatSlot : MonoBehaviour
    {
        GameObject cachedObj;

        UIGrid heroGrid;
        UIGrid enemyGrid;
        UIGrid skillGrid;

        /// <summary>
        /// The parent of each hero's two skill buttons. It is hidden together with that hero's
        /// slot.
        /// </summary>
        Transform[] skillHeroTran = new Transform[3];

        public BattleHeroHelper[] heroHelper = new BattleHeroHelper[3];
        public BattleHeroHelper[] enemyHelper = new BattleHeroHelper[3];
        /// <summary>
        /// Slots 0 to 5 are hero skills, two per hero at index hero*2+skill. Slot 6 is the pet
        /// skill.
        /// </summary>
        public BattleSkillHelper[] skillHelper = new BattleSkillHelper[7];
        public BattlePetHelper enemyPetHelper;

        public void Init()
        {
            Transform t = transform;

            cachedObj = t.gameObject;

            heroGrid = t.Find("Hero").GetComponent<UIGrid>();
            enemyGrid = t.Find("Enemy").GetComponent<UIGrid>();
            skillGrid = t.Find("Skill").GetComponent<UIGrid>();

            for (int i = 0; i<3; i++)
            {
                heroHelper[i] = t.Find(string.Format("Hero/{0}", i)).GetComponent<BattleHeroHelper>();
                enemyHelper[i] = t.Find(string.Format("Enemy/{0}", i)).GetComponent<BattleHeroHelper>();

                skillHeroTran[i] = t.Find(string.Format("Skill/{0}", i));

                for (int j = 0; j < 2; j++)
                {
                    // For example, hero 2's second skill goes to slot 2*2+1 = 5.
                    int idx = i * 2 + j;
                    skillHelper[idx] = t.Find(string.Format("Skill/{0}/Skill{1}", i, j)).GetComponent<BattleSkillHelper>();
                }
            }
            skillHelper[6] = t.Find("Pet/Skill").GetComponent<BattleSkillHelper>();

            enemyPetHelper = t.Find("EnemyPet/Skill").GetComponent<BattlePetHelper>();
            enemyPetHelper.Init();
        }

        public void Reset()
        {
            if (Extensions.GetBattleUIType() == BattleUIType.Combat)
            {
                cachedObj.SetActive(true);

                bool showSkillUI = Extensions.showSkillUI();
                skillGrid.gameObject.SetActive(showSkillUI);

                // Counts only heroes that are present, so if hero 0 is missing, the hero in slot 1
                // gets 0. The count also becomes the name of that hero's indexTran object.
                int mainIndex = 0;
                for (int i=0;i<3;i++)
                {
                    Hero hero = Extensions.GetIngameHero(i);

                    if (hero == null)
                    {
                        heroHelper[i].cachedObj.SetActive(false);
                        skillHeroTran[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        heroHelper[i].cachedObj.SetActive(true);
                        skillHeroTran[i].gameObject.SetActive(true);

                        if (BattleUIManager.Instance.battleWindow.mainIndex == -1)
                        {
                            BattleUIManager.Instance.battleWindow.mainIndex = mainIndex;
                        }
                        heroHelper[i].indexTran.gameObject.name = mainIndex.ToString();

                        heroHelper[i].Invalidate(hero);
                        mainIndex++;

                        if (showSkillUI)
                        {
                            for (int j=0;j<2;j++)
                            {
                                int idx = i * 2 + j;
                                // The icon comes from the level-1 data of the skill and is parsed
                                // as an int. A non-numeric Icon makes int.Parse throw a
                                // FormatException.
                                skillHelper[idx].Invalidate(
                                    int.Parse(SkillDataManager.Instance.GetSkill(j == 0 ? hero.Data.firstSkill : hero.Data.secondSkill, 1).Icon),
                                    j == 0 ? hero.Data.firstSkill : hero.Data.secondSkill,
                                    idx
                                );
                            }
                        }
                    }

                    Hero enemy = Extensions.GetIngameEnemy(i);

                    if (enemy == null)
                    {
                        enemyHelper[i].cachedObj.SetActive(false);
                    }
                    else
                    {
                        enemyHelper[i].cachedObj.SetActive(true);
                        enemyHelper[i].Invalidate(enemy);
                    }
                }

                Pet pet = Extensions.GetIngamePet();

                if (pet != null)
                {
                    skillHelper[6].gameObject.SetActive(true);
                    // The pet skill button takes the pet's data index as its icon and always uses
                    // the PET_SKILL_INDEX slot.
                    skillHelper[6].Invalidate(pet.Data.index, (int)pet.Data.activeSkill, Globals.PET_SKILL_INDEX);
                }
                else
                {
                    skillHelper[6].gameObject.SetActive(false);
                }

                Pet enemyPet = Extensions.GetIngameEnemyPet();

                // The grids are enabled and repositioned only after the slots are shown or hidden
                // above.
                heroGrid.enabled = true;
                heroGrid.Reposition();

                enemyGrid.enabled = true;
                enemyGrid.Reposition();

                // The skill grid is laid out only when the skill UI is shown.
                if (showSkillUI)
                {
                    skillGrid.enabled = true;
                    skillGrid.Reposition();
                }
            
            }
            else
            {
                cachedObj.SetActive(false);
            }
        }
    }
}
