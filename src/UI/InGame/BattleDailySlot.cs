/*
 * The Daily-mode version of the combat panel. Init caches five hero helpers and the pet helper.
 * Only when the UI type is Daily does Reset show a slot for each in-game hero that exists, number
 * the shown heroes in order and lay out the grid. In any other mode it hides the panel.
 */
using UnityEngine;
using UI.InGame;

namespace UI.InGame
{
    public class BattleDailySlot : MonoBehaviour
    {
        GameObject cachedObj;

        UIGrid heroGrid;

        public BattleHeroHelper[] heroHelper = new BattleHeroHelper[5];
        public BattlePetHelper petHelper;

        public void Init()
        {
            Transform t = transform;

            cachedObj = t.gameObject;

            heroGrid = t.Find("Hero").GetComponent<UIGrid>();

            for (int i = 0; i < 5; i++)
            {
                heroHelper[i] = t.Find(string.Format("Hero/{0}", i)).GetComponent<BattleHeroHelper>();
            }
            petHelper = t.Find("Pet/Skill").GetComponent<BattlePetHelper>();
            petHelper.Init();
        }

        public void Reset()
        {
            if (Extensions.GetBattleUIType() == BattleUIType.Daily)
            {
                cachedObj.SetActive(true);

                int mainIndex = 0;
                for (int i = 0; i < 5; i++)
                {
                    Hero hero = Extensions.GetIngameHero(i);

                    if (hero == null)
                    {
                        heroHelper[i].cachedObj.SetActive(false);
                    }
                    else
                    {
                        heroHelper[i].cachedObj.SetActive(true);

                        // The first shown hero becomes battleWindow.mainIndex if none is set yet
                        // (-1). indexTran names carry the running count, so heroes in slots 0 and
                        // 2 are named 0 and 1.
                        if (BattleUIManager.Instance.battleWindow.mainIndex == -1)
                        {
                            BattleUIManager.Instance.battleWindow.mainIndex = mainIndex;
                        }
                        heroHelper[i].indexTran.gameObject.name = mainIndex.ToString();

                        heroHelper[i].Invalidate(hero);
                        mainIndex++;
                    }
                }
                Pet pet = Extensions.GetIngamePet();

                heroGrid.enabled = true;
                heroGrid.Reposition();
                
            }
            else
            {
                cachedObj.SetActive(false);
            }
        }
    }
}
