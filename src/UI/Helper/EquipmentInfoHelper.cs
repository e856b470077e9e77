/*
 * Detail panel for one equipment item. It shows the item's icon, name and three stat lines, along
 * with the set, upgrade, evolution, equip and unequip buttons. RenewSlot stores the item and an
 * optional currently-worn item; when the worn item is given, the stats are drawn as a comparison
 * against it. The button handlers act differently depending on which of two UI managers exists:
 * HeroSelectionUIManager or GuildHeroUIManager.
 */
using UnityEngine;

namespace UI.Helper
{
    public class EquipmentInfoHelper : MonoBehaviour
    {
        bool init;

        // 현재 정보창이 나타내는 장비데이터
        Equipment data;

        // 현재 캐릭터에 착용되어있는 같은 파츠의 장비
        // 셋팅되어있지만 추가적으로 장비의 능력치를 증가하는 좌용을 보여주기 위해 셋팅
        Equipment curEquipData;

        // 장비 아이콘
        EquipmentIconHelper iconHelper;

        // 이름 라벨
        UILabel nameLab;

        // 세트장비 버튼
        GameObject setBtnObj;

        // 강화 버튼
        GameObject upgradeBtnObj;

        // 초월 버튼
        GameObject evolutionBtnObj;

        // 변경 버튼
        GameObject equipBtnObj;

        // 해제 버튼
        GameObject unequipBtnObj;

        // 능력치 3개 내용 라벨
        UILabel[] statLab = new UILabel[3];

        // (착용중) 이라는 단어가 필요할 때, 로컬라이징
        LocalizeHelper localHelper;

        void Init()
        {
            if (init)
                return;

            init = true;

            var trans = transform;

            iconHelper = trans.Find("Icon").GetComponent<EquipmentIconHelper>();
            nameLab = trans.Find("Name").GetComponent<UILabel>();

            for (int i = 0; i < statLab.Length; i++)
            {
                statLab[i] = trans.Find(string.Format("Stat/{0}", i)).GetComponent<UILabel>();
            }

            setBtnObj = trans.Find("SetBtn").gameObject;
            upgradeBtnObj = trans.Find("UpgradeBtn").gameObject;
            evolutionBtnObj = trans.Find("EvolutionBtn").gameObject;
            equipBtnObj = trans.Find("EquipBtn").gameObject;
            unequipBtnObj = trans.Find("UnequipBtn").gameObject;

            localHelper = GetComponent<LocalizeHelper>();
            // Localization runs once, so localHelper.GetWord(0) is ready for the equipped label.
            localHelper.Localize();
        }

        public void RenewSlot(Equipment e, Equipment equip = null)
        {
            Init();

            data = e;
            // A null equip, the default, switches Invalidate to plain stat text instead of
            // comparison text.
            curEquipData = equip;

            Invalidate();
        }

        void Invalidate()
        {
            iconHelper.Invalidate(data);
            if (data.isEquip)
            {
                // The leading "[-]" closes any color span the name carries, and the localized
                // equipped marker is then appended in FFD400.
                nameLab.text = string.Format("{0}[-] [FFD400]({1})", LocalizationData.Instance.GetWord(data.Data.nameCode),localHelper.GetWord(0));
            }
            else
            {
                nameLab.text = string.Format("{0}", LocalizationData.Instance.GetWord(data.Data.nameCode));
            }

            for (int i = 0; i < statLab.Length; i++)
            {
                if (curEquipData == null)
                {
                    if (data.statOptions[i] != Script.Data.Enum.E_StatType.None)
                    {
                        statLab[i].text = Globals.ToStringFromStat(data.statOptions[i], data, i);
                    }
                    else
                    {
                        statLab[i].text = string.Empty;
                    }
                }
                else
                {
                    // With a worn item present, ToStringFromStatGap receives curEquipData so the
                    // text reflects the difference. None slots stay blank in either mode.
                    if (data.statOptions[i] != Script.Data.Enum.E_StatType.None)
                    {
                        statLab[i].text = Globals.ToStringFromStatGap(data.statOptions[i], data, i, curEquipData);
                    }
                    else
                    {
                        statLab[i].text = string.Empty;
                    }
                }
            }

            // The set button appears only when the item data has a positive setOptionId.
            setBtnObj.SetActive(data.Data.setOptionId > 0);

            if (BaseUIManager<HeroSelectionUIManager>.IsInstance)
            {
                // Strength 3 shows upgrade; strength 5 shows evolution; above 5, neither appears.
                // Outside HeroSelectionUIManager, these two buttons keep whatever active state
                // they already had.
                upgradeBtnObj.SetActive(data.curStrength < 5);
                evolutionBtnObj.SetActive(data.curStrength == 5);
            }

            // Exactly one of equip or unequip is visible, depending on isEquip.
            equipBtnObj.SetActive(data.isEquip == false);
            unequipBtnObj.SetActive(data.isEquip);
        }

        public void SetButtonClick()
        {
            // If neither manager exists, null is passed as the hero to the set popup.
            Hero selectHero = null;
            if (BaseUIManager<HeroSelectionUIManager>.IsInstance)
            {
                selectHero = BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero;
            }
            else if(BaseUIManager<GuildHeroUIManager>.IsInstance)
            {
                selectHero = BaseUIManager<GuildHeroUIManager>.Instance.guildHeroWindow.hero;
            }
            BaseUIManager<PopupUIManager>.Instance.setEquipWindow.ShowPopup(selectHero, data);
        }

        public void UpgradeButtonClick()
        {
            BaseUIManager<ConsolidationUIManager>.Instance.consolidatinoWindow.ShowWindow(data);
        }

        public void EvolutionButtonClick()
        {
            BaseUIManager<PopupUIManager>.Instance.equipSynthesisWindow.ShowPopup(data);
        }

        public void EquipButtonClick()
        {
            if (BaseUIManager<HeroSelectionUIManager>.IsInstance)
            {
                BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetEquipItem(data);
            }
            else if (BaseUIManager<GuildHeroUIManager>.IsInstance)
            {
                Hero hero = BaseUIManager<GuildHeroUIManager>.Instance.guildHeroWindow.hero;
                // The fight point is saved before the request, so ShowFightPointChange can compare
                // against it once the callback has redrawn the window.
                GameDataManager.Instance.SaveBeforeFightPoint();
                EquipmentDataHelper.Instance.EquipEquipment(hero, data, () =>
                {
                    BaseUIManager<GuildHeroUIManager>.Instance.guildHeroWindow.Invalidate();
                    GameDataManager.Instance.ShowFightPointChange(true);
                });
            }
        }

        public void UnequipButtonClick()
        {
            if (BaseUIManager<HeroSelectionUIManager>.IsInstance)
            {
                BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.SetUnequipItem(data);
            }
            else if (BaseUIManager<GuildHeroUIManager>.IsInstance)
            {
                Hero hero = BaseUIManager<GuildHeroUIManager>.Instance.guildHeroWindow.hero;
                // Same order as equipping: save the fight point, unequip, then redraw and show the
                // change in the callback.
                GameDataManager.Instance.SaveBeforeFightPoint();
                EquipmentDataHelper.Instance.UnequipEquipment(hero, data, () =>
                {
                    BaseUIManager<GuildHeroUIManager>.Instance.guildHeroWindow.Invalidate();
                    GameDataManager.Instance.ShowFightPointChange(true);
                });
            }
        }
    }
}
