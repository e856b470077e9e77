/*
 * Lists a hero's stat bonuses grouped by their source, one row for each source that has any. Init
 * builds a BuffDescSlot for each Table child 0 to 8 and caches the UITable. Invalidate refreshes
 * final stats unless a dispatch screen exists, fills the rows, then re-enables and repositions the
 * table so the layout follows the rows just shown or hidden.
 */
using UnityEngine;

namespace UI.HeroSelection
{
    public class HeroBuffInfoSlot : MonoBehaviour {

        /// <summary>
        /// Each member selects the title word and the Hero getter inside BuffDescSlot.Invalidate.
        /// Its number isn't used as an index; Invalidate pairs rows with members one by one.
        /// </summary>
        public enum BuffType
        {
            Element = 0,
            Class = 1,
            SetEquip = 2,
            Pet = 3,
            Collection = 4,
            Passive = 5,
            Friend = 6,
            Guild = 7,
            Leader = 8,
            Reputation = 9
        }

        Hero hero;

        /// <summary>
        /// One row for each Table child 0 to 8; Invalidate decides which source fills each row.
        /// </summary>
        BuffDescSlot[] buffDesc = new BuffDescSlot[9];

        /// <summary>
        /// Holds one bonus row: a title label on the Buff child and up to six value labels under
        /// Grid.
        /// </summary>
        public class BuffDescSlot
        {
            GameObject cachedObj;

            UILabel nameLab;
            UILabel[] buffLab = new UILabel[6];

            public void Init(Transform t)
            {
                cachedObj = t.gameObject;
                Transform statT = t.Find("Buff");
                nameLab = statT.GetComponent<UILabel>();
                for (int i = 0; i < 6; i++)
                {
                    buffLab[i] = t.Find(string.Format("Grid/{0}", i)).GetComponent<UILabel>();
                }
            }

            /// <summary>
            /// Each source sets the title from a localized word and fetches that source's bonus
            /// from the hero, passing true to the getter.
            /// </summary>
            public void Invalidate(BuffType bt, Hero hero)
            {
                StatDesc addStat = null;
                switch (bt)
                {
                    case BuffType.Element:
                        nameLab.text = string.Format("{0} : ", LocalizationData.Instance.GetWord(17061));
                        addStat = hero.GetElementBuff(true);
                        break;
                    case BuffType.Class:
                        nameLab.text = string.Format("{0} : ", LocalizationData.Instance.GetWord(17060));
                        addStat = hero.GetClassBuff(true);
                        break;
                    case BuffType.SetEquip:
                        nameLab.text = string.Format("{0} : ", LocalizationData.Instance.GetWord(85040));
                        addStat = hero.GetSetEquipBuff(true);
                        break;
                    case BuffType.Pet:
                        nameLab.text = string.Format("{0} : ", LocalizationData.Instance.GetWord(90386));
                        addStat = hero.GetPetBuff(true);
                        break;
                    case BuffType.Collection:
                        nameLab.text = string.Format("{0} : ", LocalizationData.Instance.GetWord(110011));
                        addStat = hero.GetCollectionBuff(true);
                        break;
                    case BuffType.Passive:
                        nameLab.text = string.Format("{0} : ", LocalizationData.Instance.GetWord(85041));
                        addStat = hero.GetPassiveSkillBuff(true);
                        break;
                    case BuffType.Friend:
                        nameLab.text = string.Format("{0} : ", LocalizationData.Instance.GetWord(85042));
                        addStat = hero.GetFriendBuff(true);
                        break;
                    case BuffType.Guild:
                        nameLab.text = string.Format("{0} : ", LocalizationData.Instance.GetWord(84359));
                        addStat = hero.GetGuildBuff(true);
                        break;
                    case BuffType.Leader:
                        nameLab.text = string.Format("{0} : ", LocalizationData.Instance.GetWord(110012));
                        addStat = hero.GetLeaderBuff(true);
                        break;
                    case BuffType.Reputation:
                        nameLab.text = string.Format("{0} : ", LocalizationData.Instance.GetWord(110013));
                        addStat = hero.GetReputationBuff(true);
                        break;
                }

                // The row hides when the bonus is empty. While a dispatch screen exists, only the
                // set-equipment and passive-skill bonuses are shown.
                if (addStat.IsEmpty() || 
                    (DispatchUIManager.IsInstance &&
                    bt != BuffType.SetEquip && bt != BuffType.Passive))
                {
                    cachedObj.SetActive(false);
                    return;
                }

                cachedObj.SetActive(true);

                // Scans stat indexes 0 to 11 and writes each positive stat into the next free
                // label; with only stats 2 and 7 positive, labels 0 and 1 show them and labels 2
                // to 5 hide. isPer picks the percentage formatter or the plain one.
                int buffIndex = 0;
                for (int i = 0; i < 12; i++)
                {
                    if (addStat.GetStat(i) > 0)
                    {
                        buffLab[buffIndex].gameObject.SetActive(true);
                        if (addStat.isPer)
                        {
                            buffLab[buffIndex].text =
                                StatTypeExtensions.ToString(
                                    StatTypeExtensions.GetStatFromIndex(i), addStat.GetStat(i));
                        }
                        else
                        {
                            buffLab[buffIndex].text =
                                StatTypeExtensions.ToStringNotPer(
                                    StatTypeExtensions.GetStatFromIndex(i), addStat.GetStat(i));
                        }
                        buffIndex++;
                    }
                }

                // Hides labels still holding text from an earlier hero that had more bonuses.
                for (int i = 0; i < 6; i++)
                {
                    buffLab[i].gameObject.SetActive(i < buffIndex);
                }
            }
        }

		public void Init() 
        {
            Transform ta = transform;
            for (int i = 0; i < 9; i++)
            {
                buffDesc[i] = new BuffDescSlot();
                buffDesc[i].Init(ta.Find(string.Format("Table/{0}", i)));
            }

            buffTable =  ta.Find("Table").GetComponent<UITable>();
        }

        /// <summary>
        /// Closing goes through GameManager's back navigation with true; CloseButtonClick routes
        /// here.
        /// </summary>
        public void HideWindow()
        {
            GameManager.Instance.BackUI(true);
        }

        /// <summary>
        /// Turns this object off directly, without the back navigation that HideWindow uses.
        /// </summary>
        void CloseEvent()
        {
            gameObject.SetActive(false);
        }

        UITable buffTable;
        public void Invalidate(Hero hero)
        {
            this.hero = hero;
            // Skipped while a dispatch screen instance exists, leaving the final stats the hero
            // already holds.
            if (!DispatchUIManager.IsInstance) 
            {
                hero.RenewFinalStat(GameDataManager.Instance.GetHeroSettingType());
            }

            // Rows 0 to 7 follow the enum order from Element to Guild, and row 8 shows the
            // reputation bonus.
            buffDesc[0].Invalidate(BuffType.Element, hero);
            buffDesc[1].Invalidate(BuffType.Class, hero);
            buffDesc[2].Invalidate(BuffType.SetEquip, hero);
            buffDesc[3].Invalidate(BuffType.Pet, hero);
            buffDesc[4].Invalidate(BuffType.Collection, hero);
            buffDesc[5].Invalidate(BuffType.Passive, hero);
            buffDesc[6].Invalidate(BuffType.Friend, hero);
            buffDesc[7].Invalidate(BuffType.Guild, hero);
            buffDesc[8].Invalidate(BuffType.Reputation, hero);
            
            // Enabling the table and calling Reposition lays the rows out again after their active
            // states changed above.
            buffTable.enabled = true;
            buffTable.Reposition();
        }

        public void CloseButtonClick()
        {
            HideWindow();
        }
    }
}
