/*
 * One selectable row in the dissolve ingredient list, for a hero, pet or equipment item. Each
 * RenewSlot overload records the kind, stores the object, and redraws through the shared
 * Invalidate. CheckButtonClick flips that object's onIngredient flag and redraws, so the check
 * mark always mirrors the flag.
 */
using UnityEngine;

namespace UI.Helper
{
    public class DissolveIngredientHelper : MonoBehaviour
    {
        bool init;

        /// <summary>
        /// Selects which of the three data fields Invalidate and CheckButtonClick read.
        /// </summary>
        RewardDataType type;
        Hero heroData;
        Pet petData;
        Equipment equipData;

        EquipmentIconHelper iconHelper;

        UILabel nameLab;
        UISprite checkSpr;
        UILabel[] statLab = new UILabel[3];

        void Init()
        {
            if (init)
                return;

            init = true;

            var trans = transform;

            iconHelper = trans.Find("Icon").GetComponent<EquipmentIconHelper>();

            // Stat lines are the children "Stat/0" to "Stat/2".
            for (int i = 0; i < 3; i++)
                statLab[i] = trans.Find(string.Format("Stat/{0}", i)).GetComponent<UILabel>();

            nameLab = trans.Find("Name").GetComponent<UILabel>();
            checkSpr = trans.Find("Check/On").GetComponent<UISprite>();
        }

        public void RenewSlot(Hero h)
        {
            Init();
            type = RewardDataType.Hero;
            heroData = h;

            Invalidate();
        }

        public void RenewSlot(Pet p)
        {
            Init();
            type = RewardDataType.Pet;
            petData = p;

            Invalidate();
        }

        public void RenewSlot(Equipment e)
        {
            Init();
            type = RewardDataType.Equipment;
            equipData = e;

            Invalidate();
        }

        void Invalidate()
        {
            if (type == RewardDataType.Hero)
            {
                iconHelper.Invalidate(heroData);

                // The bracketed hex codes are NGUI color tags, and "[-]" ends the color span.
                nameLab.text = string.Format("[FFD9B2]{0}[-]",heroData.Name);

                statLab[0].text = string.Format("[FFBF80]{0}[-] [FFFFFF]{1}[-]",LocalizationData.Instance.GetWord(84082), heroData.FightPoint);
                // Heroes and pets show a single fight-point line, so the other two stat lines are
                // cleared.
                statLab[1].text = statLab[2].text = string.Empty;

                checkSpr.enabled = heroData.onIngredient;
            }
            else if (type == RewardDataType.Pet)
            {
                iconHelper.Invalidate(petData);

                nameLab.text = string.Format("[FFD9B2]{0}[-]", petData.Name);

                statLab[0].text = string.Format("[FFBF80]{0}[-] [FFFFFF]{1}[-]", LocalizationData.Instance.GetWord(84082), petData.PetFightPoint);
                statLab[1].text = statLab[2].text = string.Empty;

                checkSpr.enabled = petData.onIngredient;
            }
            else if (type == RewardDataType.Equipment)
            {
                iconHelper.Invalidate(equipData);

                nameLab.text = string.Format("[FFD9B2]{0}[-]",equipData.Name);
                checkSpr.enabled = equipData.onIngredient;

                // Equipment fills all three stat lines from statOptions, and a None slot leaves
                // its line blank. statOptions needs at least three entries.
                for (int i = 0; i < 3; i++)
                {
                    if (equipData.statOptions[i] != Script.Data.Enum.E_StatType.None)
                    {
                        statLab[i].text = Globals.ToStringFromStat(equipData.statOptions[i], equipData, i);
                    }
                    else
                    {
                        statLab[i].text = string.Empty;
                    }
                }
            }
        }

        public void CheckButtonClick()
        {
            if(type == RewardDataType.Hero)
            {
                // The flag is flipped on the stored object, and the redraw below updates the check
                // sprite.
                heroData.onIngredient = !heroData.onIngredient;
            }
            else if(type == RewardDataType.Pet)
            {
                petData.onIngredient = !petData.onIngredient;
            }
            else if(type == RewardDataType.Equipment)
            {
                equipData.onIngredient = !equipData.onIngredient;
            }

            Invalidate();
        }
    }
}
