/*
 * One hero portrait card, made of an icon, death and debuff overlays, an HP gauge, element and
 * class badges, and a selection highlight. Init has to run first: it caches the child widgets by
 * path and sets cachedObj and indexTran, which the slot classes toggle and rename. Invalidate puts
 * the card into a living, full-health, unselected state for a given hero. After that,
 * InvalidateDebuff, InvalidateHP and InvalidateMain each change one part as the battle goes on.
 * Most debuff types share one of six colored overlay sprites in pairs, while None and Die are
 * handled on their own.
 */
using UnityEngine;

namespace UI.InGame
{
    public class BattleHeroHelper : MonoBehaviour
    {
        /// <summary>
        /// These are the six overlay sprites InvalidateDebuff picks from. Several debuff types map
        /// to the same color.
        /// </summary>
        static readonly string DEBUFF_SPRITENAME_BLUE = "ui_screen_conditionerror_character_blue";
        static readonly string DEBUFF_SPRITENAME_GRAY = "ui_screen_conditionerror_character_gray";
        static readonly string DEBUFF_SPRITENAME_GREEN = "ui_screen_conditionerror_character_green";
        static readonly string DEBUFF_SPRITENAME_PURPLE = "ui_screen_conditionerror_character_purple";
        static readonly string DEBUFF_SPRITENAME_RED = "ui_screen_conditionerror_character_red";
        static readonly string DEBUFF_SPRITENAME_YELLOW = "ui_screen_conditionerror_character_yellow";

        /// <summary>
        /// Public so the slot classes can show or hide the whole card.
        /// </summary>
        public GameObject cachedObj;
        /// <summary>
        /// The slot classes write the hero's packed order index into this object's name.
        /// </summary>
        public Transform indexTran;

        UITexture iconTex;
        UISprite dieSpr;
        UISprite debuffSpr;
        UISlider gaugeSli;
        UISprite elementSpr;
        UISprite classSpr;
        UISprite elementDieSpr;

        UISprite mainSpr;


        public void Init()
        {
            Transform tr = transform;
            cachedObj = tr.gameObject;

            indexTran = tr.Find("Profile/Button/Index");
            iconTex = tr.Find("Profile/Icon").GetComponent<UITexture>();
            dieSpr = tr.Find("Profile/Die").GetComponent<UISprite>();
            debuffSpr = tr.Find("Profile/Debuff").GetComponent<UISprite>();
            gaugeSli = tr.Find("Profile/Gauge/Bar").GetComponent<UISlider>();
            elementSpr = tr.Find("Profile/Gauge/Element").GetComponent<UISprite>();
            classSpr = tr.Find("Profile/Gauge/Element/Class").GetComponent<UISprite>();
            elementDieSpr = tr.Find("Profile/Gauge/Element/Mask").GetComponent<UISprite>();

            mainSpr = tr.Find("Profile/Select").GetComponent<UISprite>();
        }

        public void Invalidate(Hero h)
        {
            // With the one-hero setting, the profile part is hidden and the two skill buttons move
            // onto the same row at y -47. Skill0 goes to x -24 and Skill1 to x 68, which puts them
            // 92 units apart.
            if (Extensions.IsOneHeroSetting)
            {
                transform.Find("Profile").gameObject.SetActive(false);
                transform.Find("Skill0").localPosition = new Vector3(68 - 92, -47f, 0);
                transform.Find("Skill1").localPosition = new Vector3 (68, -47f, 0);
            }
            
            // The hero ID, cast to int, chooses the icon.
            iconTex.ItemIcon((int)h.ID);
            dieSpr.enabled = false;
            debuffSpr.enabled = false;
            // A value of 1 shows a full gauge. Later changes come from InvalidateHP.
            gaugeSli.value = 1;
            elementSpr.spriteName = Extensions.GetElementSpriteName(h.elementType, true);
            classSpr.spriteName = Extensions.GetBattleStyleSpriteName(h.Data.eClass);
            elementDieSpr.enabled = false;
            // Every card starts unselected, so the main hero has to be marked again through
            // InvalidateMain after this call.
            mainSpr.enabled = false;
        }

        #region Debuff
        /// <summary>
        /// Passing revive as true clears both death marks first. Without it, a call with None hides
        /// only the debuff overlay, and any death marks stay on the card.
        /// </summary>
        public void InvalidateDebuff(DebuffType dt, bool revive = false)
        {
            if(true == revive)
            {
                dieSpr.enabled = false;
                elementDieSpr.enabled = false;
            }

            switch (dt)
            {
                case DebuffType.None:
                    debuffSpr.enabled = false;
                    break;
                // Die hides the colored overlay and turns on the death mask on both the portrait
                // and the element badge.
                case DebuffType.Die:
                    debuffSpr.enabled = false;
                    dieSpr.enabled = true;
                    elementDieSpr.enabled = true;
                    break;
                // The inner switch picks a color for the remaining types. A type it does not list
                // keeps the sprite name set last, and the overlay is still turned on.
                default:
                    switch (dt)
                    {
                        case DebuffType.AirBind:
                        case DebuffType.IceBind:
                            debuffSpr.spriteName = DEBUFF_SPRITENAME_BLUE;
                            break;
                        case DebuffType.Bleeding:
                        case DebuffType.Burn:
                            debuffSpr.spriteName = DEBUFF_SPRITENAME_RED;
                            break;
                        case DebuffType.LandBind:
                        case DebuffType.Poison:
                            debuffSpr.spriteName = DEBUFF_SPRITENAME_GREEN;
                            break;
                        case DebuffType.Paralyze:
                        case DebuffType.Shock:
                            debuffSpr.spriteName = DEBUFF_SPRITENAME_YELLOW;
                            break;
                        case DebuffType.Petrification:
                            debuffSpr.spriteName = DEBUFF_SPRITENAME_GRAY;
                            break;
                        case DebuffType.Sleep:
                            debuffSpr.spriteName = DEBUFF_SPRITENAME_PURPLE;
                            break;
                    }

                    debuffSpr.enabled = true;
                    break;
            }
        }

        

        /// <summary>
        /// The ratio goes straight into the slider. For example, 0.25 shows a quarter-full gauge.
        /// </summary>
        public void InvalidateHP(float ratio)
        {
            gaugeSli.value = ratio;
        }
        #endregion

        /// <summary>
        /// Turns the selection highlight on or off. Invalidate always turns it off.
        /// </summary>
        public void InvalidateMain(bool active)
        {
            mainSpr.enabled = active;
        }


        #region Buff
        public void InvalidateBuffIcon(PlayerController pc)
        {
        }

        private void SetBuffIcon(int _index, bool _active, int _iconIndex = 0)
        {
        }

        private void SetDebuffIcon(int _index, bool _active, int _iconIndex = 0)
        {
        }
        #endregion
    }
}
