/*
 * Drives one skill button in battle. Init caches the child widgets, and Invalidate sets the icon
 * and clears the cooldown, status and reservation overlays. The other methods turn those overlays
 * on as events arrive. InvalidateCooltime only updates the text and fill, while SetActiveCooltime
 * decides whether they are visible. SetActiveDebuff maps debuff types to colored sprites, with
 * death using its own sprite, and isReserved mirrors whether the reservation marker is shown.
 */
using System;
using UnityEngine;

namespace UI.InGame
{
    //-----------------------------------------------
    //<<<<<< 전투 스킬 UI 슬롯 
    //-----------------------------------------------
    public class BattleSkillHelper : MonoBehaviour, IBattleSkill
    {
        UITexture iconTex;
        UISprite cooltimeSpr;                // 쿨타임
        UILabel cooltimeLab;
        /// <summary>
        /// debuffSpr carries the colored status overlay; dieSpr is shown on its own on death.
        /// </summary>
        UISprite debuffSpr, dieSpr;                  // 상태 이상
        GameObject reserveObj;                // 스킬 예약 오브젝트
        UILabel reserveLab;

        static readonly string DEBUFF_SPRITENAME_BLUE    = "ui_screen_conditionerror_skill_blue";
        static readonly string DEBUFF_SPRITENAME_GRAY    = "ui_screen_conditionerror_skill_gray";
        static readonly string DEBUFF_SPRITENAME_GREEN   = "ui_screen_conditionerror_skill_green";
        static readonly string DEBUFF_SPRITENAME_PURPLE  = "ui_screen_conditionerror_skill_purple";
        static readonly string DEBUFF_SPRITENAME_RED     = "ui_screen_conditionerror_skill_red";
        static readonly string DEBUFF_SPRITENAME_YELLOW  = "ui_screen_conditionerror_skill_yellow";


        /// <summary>
        /// 사용 예약 여부
        /// </summary>
        public bool isReserved { get; private set; }

        public void Init()
        {
            Transform tran          = transform;
            iconTex                 = tran.Find("Icon").GetComponent<UITexture>();
            cooltimeSpr             = tran.Find("CoolTimeSpr").GetComponent<UISprite>();
            cooltimeLab             = tran.Find("CoolTimeLab").GetComponent<UILabel>();
            debuffSpr               = tran.Find("Debuff").GetComponent<UISprite>();
            dieSpr                  = tran.Find("Die").GetComponent<UISprite>();
            reserveObj              = tran.Find("Reserve").gameObject;
            reserveLab              = tran.Find("Reserve/Label").GetComponent<UILabel>();
        }

        /// <summary>
        /// 초기 셋팅
        /// </summary>
        public void Invalidate(int iconIndex, int skillIndex, int skillNum)
        {
            // Init must have run first, since every widget used here is cached there.
            iconTex.ItemIcon(iconIndex);

            cooltimeSpr.enabled = false;
            cooltimeLab.enabled = false;

            debuffSpr.enabled = false;
            dieSpr.enabled = false;

			reserveObj.SetActive (false);

			// The child is renamed to skillNum, so later calls find no Button/Index child and the
			// first name stays.
			Transform skillIndexTran = transform.Find ("Button/Index");
			if (skillIndexTran != null) {
				transform.Find ("Button/Index").gameObject.name = skillNum.ToString ();
			}
        }

        /// <summary>
        /// 쿨타임 갱신
        /// </summary>
        public void InvalidateCooltime(SkillCooltimeInfo sci)
        {
            // Remaining seconds round up for display: curTime 2.3 shows 3, and curTime 0.4 shows
            // 1.
            cooltimeLab.text    = ((int)sci.curTime + 1).ToString();
            // invMaxTime is used as the reciprocal of the full cooldown, so the overlay shrinks
            // from 1 toward 0; curTime 2.5 with invMaxTime 0.2 gives 0.5.
            cooltimeSpr.fillAmount = sci.curTime * sci.invMaxTime;
        }

        /// <summary>
        /// 쿨타임 연출 해제
        /// </summary>
        public void CooltimeRemove()
        {
            SetActiveCooltime(false);
        }

        /// <summary>
        /// 쿨타임 관련 슬롯 활성화
        /// </summary>
        public void SetActiveCooltime(bool active)
        {
            cooltimeSpr.enabled = active;
            cooltimeLab.enabled = active;
        }

        /// <summary>
        /// 디버프 이미지 활성화
        /// </summary>
        /// <param name="dt">디버프 종류</param>
        public void SetActiveDebuff(DebuffType dt)
        {
            // Die and None are handled before the switch, so neither sets a colored sprite; Die
            // hides the debuff overlay and shows only the death one.
            if(DebuffType.Die == dt)
            {
                debuffSpr.enabled = false;
                dieSpr.enabled = true;
            }
            else if(DebuffType.None == dt)
            {
                debuffSpr.enabled = false;
                dieSpr.enabled = false;
            }
            else
            {
                // A type with no case here keeps the previous sprite name but is still enabled
                // below.
                switch (dt)
                {
                    // 푸른 계열
                    case DebuffType.AirBind:
                    case DebuffType.IceBind:
                        debuffSpr.spriteName = DEBUFF_SPRITENAME_BLUE;
                        break;

                    // 빨간 계열
                    case DebuffType.Bleeding:
                    case DebuffType.Burn:
                        debuffSpr.spriteName = DEBUFF_SPRITENAME_RED;
                        break;

                    // 녹색 계열
                    case DebuffType.LandBind:
                    case DebuffType.Poison:
                        debuffSpr.spriteName = DEBUFF_SPRITENAME_GREEN;
                        break;

                    // 노란 계열
                    case DebuffType.Paralyze:
                    case DebuffType.Shock:
                        debuffSpr.spriteName = DEBUFF_SPRITENAME_YELLOW;
                        break;

                    // 회색 계열
                    case DebuffType.Petrification:
                        debuffSpr.spriteName = DEBUFF_SPRITENAME_GRAY;
                        break;

                    // 보라 계열
                    case DebuffType.Sleep:
                        debuffSpr.spriteName = DEBUFF_SPRITENAME_PURPLE;
                        break;
                }
                debuffSpr.enabled = true;
            }
        }

        /// <summary>
        /// 예약 연출 활성화
        /// </summary>
        public void SetActiveReserve(bool active)
        {
            // The flag and the marker change together; InvalidateReserve only updates the count
            // text.
            isReserved = active;
            reserveObj.SetActive(active);
        }
        /// <summary>
        /// 예약 횟수
        /// </summary>
        public void InvalidateReserve(int num)
        {
            reserveLab.text = num.ToString();
        }
    }
}
