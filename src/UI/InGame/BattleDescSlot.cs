/*
 * Holds the battle screen's skill description popup. Init builds a SkillDescHelper on the
 * Bottom/SkillDesc child, and Reset hides it. The helper's Invalidate overloads fill in the icon
 * and text for a hero skill or a pet's active skill, and ShowWindow then shows it.
 */
using UnityEngine;

namespace UI.InGame
{
    public class BattleDescSlot : MonoBehaviour
    {
        public SkillDescHelper skillDesc;

        public void Init()
        {
            Transform t = transform;
            
            skillDesc = new SkillDescHelper();
            skillDesc.Init(t.Find("Bottom/SkillDesc"));
        }

        public void Reset()
        {
            skillDesc.HideWindow();
        }

        public class SkillDescHelper
        {
            GameObject cachedObj;
            UILabel infoLab;
            UITexture iconTex;

            public void Init(Transform t)
            {
                cachedObj = t.gameObject;
                infoLab = t.Find("Info").GetComponent<UILabel>();
                iconTex = t.Find("Profile/Icon").GetComponent<UITexture>();
            }

            public void ShowWindow()
            {
                cachedObj.SetActive(true);
            }

            public void HideWindow()
            {
                cachedObj.SetActive(false);
            }

            /// <summary>
            /// A _number of 0 picks the first skill at skill1Level. Any other value picks the
            /// second skill at skill2Level.
            /// </summary>
            public void Invalidate(Hero _h, int _number)
            {
                SkillInfo skillInfo = SkillDataManager.Instance.GetSkill(_number == 0 ? _h.Data.firstSkill : _h.Data.secondSkill, _number == 0 ? _h.skill1Level : _h.skill2Level);
                SkillWord skillWord = LocalizationData.Instance.GetSkillWord(skillInfo.skillDescIndex);

                iconTex.ItemIcon(_h.ID);
                // The text is the title and cooldown, followed by the localized seconds word, all
                // in yellow NGUI color markup [FFE400]...[-], and then the skill info.
                infoLab.text = string.Format("[FFE400]{0} ({1}{2})[-] {3}", skillWord.Title, skillInfo.cooltime, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC), skillWord.GetInfo(_h, skillInfo));
            }

            public void Invalidate(Pet _p)
            {
                // The pet skill is read straight from skillDic by activeSkill, with no level. A
                // missing key throws a KeyNotFoundException.
                SkillInfo skillInfo = SkillDataManager.Instance.skillDic[(int)_p.Data.activeSkill];
                SkillWord skillWord = LocalizationData.Instance.GetSkillWord(skillInfo.skillDescIndex);

                iconTex.ItemIcon(_p.GetNameCode());
                infoLab.text = string.Format("[FFE400]{0} ({1}{2})[-] {3}", skillWord.Title, skillInfo.cooltime, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC), skillWord.GetInfo(_p, skillInfo));
            }
        }
    }
}
