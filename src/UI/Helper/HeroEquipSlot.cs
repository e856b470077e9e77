/*
 * Shows a hero's eight equipment slots with lock markers, set-bonus highlights and plus markers
 * for parts that have items available. Invalidate sets the locks at once and draws the items
 * inside the callback passed to EquipmentDataHelper.LoadServerData. Check markers are looked up
 * only when isCheck is set before Init, and the click and check methods switch them.
 */
using System.Collections.Generic;
using Script.Data.Enum;
using UI.Helper;
using UnityEngine;

namespace UI.Helper
{
    public class HeroEquipSlot : MonoBehaviour
    {
        EquipmentIconHelper[] itemIcon = new EquipmentIconHelper[8];
        GameObject[] lockSpr = new GameObject[8];
        GameObject[] sptPlus = new GameObject[8];
        public bool isCheck;
        GameObject[] checkObj = new GameObject[8];

        Hero hero;

        bool init;
        private const int maxEquipCount = 8;

        public void Init()
        {
            if (init)
                return;

            init = true;
            Transform thisT = transform;
            for (int i = 0; i < maxEquipCount; i++)
            {
                itemIcon[i] = thisT.Find(string.Format("Item/{0}", i)).GetComponent<EquipmentIconHelper>();
                lockSpr[i] = thisT.Find(string.Format("Empty/{0}/Lock", i)).gameObject;
                sptPlus[i] = thisT.Find(string.Format("Empty/{0}/Plus", i)).gameObject;
                if (isCheck)
                    checkObj[i] = thisT.Find(string.Format("Empty/{0}/Check", i)).gameObject;
            }
        }

        public void Invalidate(Hero hero)
        {
            Init();

            this.hero = hero;

            // Only slots 4 to 7 can show a lock, and each one follows its own canEquip flag on the
            // hero.
            lockSpr[7].SetActive(!hero.canEquipSupportRelic);
            lockSpr[5].SetActive(!hero.canEquipDefendRelic);
            lockSpr[6].SetActive(!hero.canEquipAttackRelic);
            lockSpr[4].SetActive(!hero.canEquipWing);

            EquipmentDataHelper.Instance.LoadServerData(() =>
            {
                // Maps each set option id to the slots holding items of that set; for example,
                // slots 0 and 2 sharing id 10 give an entry for 10 listing 0 and 2.
                Dictionary<int, List<int>> setIndexList = new Dictionary<int, List<int>>();
                for (int i = 0; i < maxEquipCount; i++)
                {

                    Equipment equip = hero.equipment[i];

                    sptPlus[i].SetActive(false);
                    if (equip == null)
                        itemIcon[i].gameObject.SetActive(false);
                    else
                    {

                        itemIcon[i].gameObject.SetActive(true);
                        itemIcon[i].Invalidate(equip);

                        if (!setIndexList.ContainsKey(equip.Data.setOptionId))
                        {
                            setIndexList.Add(equip.Data.setOptionId, new List<int>() { i });
                        }
                        else
                        {
                            setIndexList[equip.Data.setOptionId].Add(i);
                        }
                    }
                }
                int setCnt = 0;
                foreach (KeyValuePair<int, List<int>> data in setIndexList)
                {
                    // A set with a single worn piece gets no highlight. Each set with two or more
                    // pieces gets the next setCnt number, so the first such set in enumeration
                    // order is 0 and the second is 1.
                    if (data.Value.Count < 2)
                        continue;
                    for (int i = 0; i < data.Value.Count; ++i)
                    {
                        itemIcon[data.Value[i]].InvaildateSet(setCnt);
                    }
                    setCnt++;
                }

                //플러스버튼
                for (int i = 0; i < maxEquipCount; ++i)
                {
                    // A slot shows the plus marker when the helper's list for the matching part
                    // has any item, whether or not the slot is already filled.
                    sptPlus[i].SetActive(EquipmentDataHelper.Instance.GetList(i.ToEnum<E_EquipmentParts>()).Count > 0);
                }
            });
        }

        public void SetButtonClick(string _index)
        {
            // The button's object name is the slot index. Only that slot's check marker stays on,
            // and the popup receives the item in that slot, which is null for an empty slot.
            int index = int.Parse(_index);

            for(int i=0;i<8;i++)
                checkObj[i].SetActive(i==index);

            Equipment temp = hero.equipment[index];
            PopupUIManager.Instance.setEquipWindow.ShowPopup(hero, temp);
        }

        public void UnCheckAll()
        {
            for (int i = 0; i < 8; i++)
                checkObj[i].SetActive(false);
        }

        public void SetCheck(int index)
        {
            for (int i = 0; i < 8; i++)
                checkObj[i].SetActive(i == index);
        }
    }
}
