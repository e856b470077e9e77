/*
 * Fills six stat rows for a hero, showing either final stats with their bonuses or basic stats
 * alone. Init must run first, since it builds one StatDescSlot for each Grid child 0 to 5.
 * Invalidate recomputes final stats unless a dispatch screen exists, then picks the stat set by
 * isDetail.
 */
using Script.Data.Enum;
using UI.Helper;
using UnityEngine;

public class HeroStatInfoSlot : MonoBehaviour
{
    bool isInit;
    public bool isDetail;

    Hero hero;

    public class StatDescSlot
    {
        UILabel statLab;
        UILabel plusLab;
        public void Init(Transform t)
        {
            statLab = t.Find("Stat").GetComponent<UILabel>();
            plusLab = t.Find("Plus").GetComponent<UILabel>();
        }

        /// <summary>
        /// A positive bonus colors the total with a second tag and writes the bonus as (+n); a zero
        /// or negative bonus leaves the Plus label empty. Values print with no decimals, so a total
        /// of 1234 with a bonus of 56 shows 1234 and (+56).
        /// </summary>
        public void Invalidate(E_StatType stat, float totalValue, float plusValue)
        {
            statLab.text = plusValue > 0 ? 
                string.Format("[E5CFB8]{0}:[-] [FFD400]{1:0}[-]", StatTypeExtensions.ToString(stat), totalValue) :
                string.Format("[E5CFB8]{0}: {1:0}[-]", StatTypeExtensions.ToString(stat), totalValue);
            plusLab.text = plusValue > 0 ? string.Format("(+{0:0})", plusValue) : string.Empty;
        }
    }

    StatDescSlot[] statDesc = new StatDescSlot[6];

    public void Init()
    {
        if (isInit)
            return;

        isInit = true;
        Transform t = transform;
        for (int i = 0; i < 6; i++)
        {
            statDesc[i] = new StatDescSlot();
            statDesc[i].Init(t.Find(string.Format("Grid/{0}", i)));
        }
    }

    public void Invalidate(Hero hero)
    {
        this.hero = hero;
        // Skipped while a dispatch screen instance exists, so the Final values already held by the
        // hero are shown as they are.
        if (!DispatchUIManager.IsInstance) 
        {
            hero.ForceRenewFinalStat(GameDataManager.Instance.GetHeroSettingType());
        }
        
        
        if (isDetail)
        {
            statDesc[0].Invalidate(E_StatType.HP, (int)hero.FinalHp, (int)hero.addHp);
            statDesc[1].Invalidate(E_StatType.Att, (int)hero.FinalAtt, (int)hero.addAtt);
            statDesc[2].Invalidate(E_StatType.Dex, (int)hero.FinalDex, (int)hero.addDex);
            statDesc[3].Invalidate(E_StatType.Hit, (int)hero.FinalHit, (int)hero.addHit);
            statDesc[4].Invalidate(E_StatType.Avoid, (int)hero.FinalAvoid, (int)hero.addAvoid);
            statDesc[5].Invalidate(E_StatType.Speed, (int)hero.FinalSpeed, (int)hero.addSpeed);
        }
        else
        {
            // Basic stats pass a zero bonus, which clears every Plus label.
            statDesc[0].Invalidate(E_StatType.HP, (int)hero.basicHp, 0);
            statDesc[1].Invalidate(E_StatType.Att, (int)hero.basicAtt, 0);
            statDesc[2].Invalidate(E_StatType.Dex, (int)hero.basicDex, 0);
            statDesc[3].Invalidate(E_StatType.Hit, (int)hero.basicHit, 0);
            statDesc[4].Invalidate(E_StatType.Avoid, (int)hero.basicAvoid, 0);
            statDesc[5].Invalidate(E_StatType.Speed, (int)hero.basicSpeed, 0);
        }
    }
}
