/*
 * Shows a hero's or a pet's name and grade stars, plus level, strength and fight point as
 * configured. The isLevel, haveFightPoint and haveLevelTrans flags decide in Init which optional
 * labels are looked up, so they must be set before the first Invalidate.
 */
using UnityEngine;

namespace UI.Helper
{
    public class HeroProfileSlot : MonoBehaviour {

        public bool isLevel;
        public bool haveFightPoint;
        public bool haveLevelTrans;

        UILabel nameLab;
        UISprite[] gradeSpr = new UISprite[6];
        UIGrid grid;

        UILabel fightPointLab;
        GameObject levelTransObj;
        UILabel levelTransLab;
        UILabel upgradeLab;
        bool init;

        public void Init()
        {
            if (init)
                return;
            init = true;

            Transform transCache = transform;
            nameLab = transCache.Find("Name").GetComponent<UILabel>();
            // Grade star children are expected as 0 to 5 under Grade.
            for (int i = 0; i < 6; i++)
                gradeSpr[i] = transCache.Find("Grade/" + i).GetComponent<UISprite>();
            grid = transCache.Find("Grade").GetComponent<UIGrid>();
            if (haveFightPoint)
                fightPointLab = transCache.Find("FightPoint/Label").GetComponent<UILabel>();
            if (haveLevelTrans)
            {
                levelTransObj = transCache.Find("LevelTrans").gameObject;
                levelTransLab = transCache.Find("LevelTrans/Label").GetComponent<UILabel>();
            }
            if (isLevel)
                upgradeLab = transCache.Find("Name/Label").GetComponent<UILabel>();
        }

        public void Invalidate(Hero hero)
        {
            Init();

            string heroName = LocalizationData.Instance.GetWord(hero.Data.nameCode);
            // With isLevel set, the name reads like "Lv.30 Name", and the Name/Label child shows
            // +n strength, or nothing when strength is zero.
            nameLab.text = (isLevel ? string.Format("Lv.{0} {1}", hero.curLevel, heroName) : heroName);
            if(isLevel)
                upgradeLab.text = ((int)hero.curStrength == 0 ? string.Empty : string.Format("+{0}", hero.curStrength));
            gradeSpr.SetGrade(grid, (int)hero.curGrade, (int)hero.curTranscend);
            
            if (haveFightPoint)
            {
                // Final stats are renewed with no setting type before FightPoint is read, except
                // while a dispatch screen exists.
                if(!DispatchUIManager.IsInstance)
                    hero.RenewFinalStat(HeroSettingType.None);
                fightPointLab.text = string.Format("[FF7F00FF]{0}[-] [FFD400FF]{1}[-]",
                                                                            LocalizationData.Instance.GetWord(85018), hero.FightPoint);
            }
        }

        public void Invalidate(Pet pet)
        {
            Init();
            nameLab.text = LocalizationData.Instance.GetWord(pet.GetNameCode());
            // The pet overload passes the pet data's base grade and not the UIGrid. Basic stats
            // are renewed before final stats, and this path renews them whether or not a dispatch
            // screen exists.
            gradeSpr.SetGrade((int)pet.curGrade, pet.Data.grade ,(int)pet.curTranscend);

            pet.RenewBasicStat();

            if (haveFightPoint)
            {
                pet.RenewFinalStat(HeroSettingType.None);
                fightPointLab.text = string.Format("[FF7F00FF]{0}[-] [FFD400FF]{1}[-]",
                                                      LocalizationData.Instance.GetWord(85018), pet.PetFightPoint);
            }
        }
    }
}
