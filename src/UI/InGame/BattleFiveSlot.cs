/*
 * Shows two rows of up to five portraits for the five-versus-five battle layout, the player's
 * heroes in one and the enemies in the other. Init caches the two grids, the ten portrait helpers
 * and the two pet helpers by child path, so it has to run before Reset. Reset hides the whole slot
 * unless the battle UI type is Five. Otherwise it fills each row from the in-game hero and enemy
 * lists, hides empty positions and then lays both grids out again.
 */
using UnityEngine;

namespace UI.InGame
{
    public class BattleFiveSlot : MonoBehaviour
    {
        GameObject cachedObj;
        
        UIGrid heroGrid;
        public BattleHeroHelper[] heroHelper = new BattleHeroHelper[5];
 
        UIGrid enemyGrid;
        public BattleHeroHelper[] enemyHelper = new BattleHeroHelper[5];

        public BattlePetHelper heroPetHelper;
        public BattlePetHelper enemyPetHelper;
        
        public void Init()
        {
            Transform tr = transform;
            cachedObj = tr.gameObject;
            
            heroGrid = tr.Find("Hero").GetComponent<UIGrid>();
            enemyGrid = tr.Find("Enemy").GetComponent<UIGrid>();

            for (int i = 0; i < 5; i++)
            {
                // Children must be named "0" to "4" under Hero and Enemy, because each helper is
                // found by its loop index.
                heroHelper[i] = tr.Find("Hero/" + i).GetComponent<BattleHeroHelper>();
                enemyHelper[i] = tr.Find("Enemy/" + i).GetComponent<BattleHeroHelper>();
            }

            heroPetHelper = tr.Find("Pet/Skill").GetComponent<BattlePetHelper>();
            heroPetHelper.Init();

            enemyPetHelper = tr.Find("EnemyPet/Skill").GetComponent<BattlePetHelper>();
            enemyPetHelper.Init();
        }

        public void Reset()
        {
            if (Extensions.GetBattleUIType() == BattleUIType.Five)
            {
                cachedObj.SetActive(true);

                // Counts only heroes that are present, which gives a packed order. For example, if
                // position 1 is empty, heroes at positions 0, 2 and 3 get indexes 0, 1 and 2.
                int index = 0;
                for (int i = 0; i < 5; i++)
                {
                    Hero hero = Extensions.GetIngameHero(i);
                    if (hero == null)
                        heroHelper[i].cachedObj.SetActive(false);
                    else
                    {              
                        heroHelper[i].cachedObj.SetActive(true);

                        // -1 means no main hero is chosen yet. The first hero shown gets picked,
                        // at packed index 0, and later heroes are skipped because the value is no
                        // longer -1.
                        if (BattleUIManager.Instance.battleWindow.mainIndex == -1)
                        {
                            // 트윈중에 이걸로 넘어오는 경우가 있음
                            BattleUIManager.Instance.battleWindow.mainIndex = index;
                        }
                        
                        // The packed index is stored as the name of the Index object, not as a
                        // field.
                        heroHelper[i].indexTran.gameObject.name = index.ToString();

                        heroHelper[i].Invalidate(hero);
                            
                        index++;
                    }

                    // Enemy
                    Hero enemyHero = Extensions.GetIngameEnemy(i);
                    if (enemyHero == null)
                        enemyHelper[i].cachedObj.SetActive(false);
                    else
                    {
                        enemyHelper[i].cachedObj.SetActive(true);
                        enemyHelper[i].Invalidate(enemyHero);
                    }
                }

                Pet heroPet = Extensions.GetIngamePet();
                Pet enemyPet = Extensions.GetIngameEnemyPet();

                // The grid is enabled and repositioned after the visibility changes above, so it
                // lays out the entries as they are now.
                heroGrid.enabled = true;
                heroGrid.Reposition();

                enemyGrid.enabled = true;
                enemyGrid.Reposition();
            }
            else
            {
                cachedObj.SetActive(false);
            }
        }

        
    }
}
