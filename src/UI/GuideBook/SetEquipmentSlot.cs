/*
 * Lists the equipment sets of one grade. Invalidate keeps each set option whose first equipment
 * piece has grade idx, then reinitializes the list view, which pulls its rows through
 * OnGetCountSetEquip and OnUpdateSetEquip. Init hooks up those callbacks once, on the first
 * Invalidate.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UI.GuideBook
{
	public class SetEquipmentSlot : MonoBehaviour
	{
		public CUIListView setEquipListView;
		List<SetOptionInfoData> optionList;
        private bool init = false;
		void Init()
		{
			if(init) return;
			init = true;
			setEquipListView.OnUpdateItem = OnUpdateSetEquip;
			setEquipListView.OnGetItemCount = OnGetCountSetEquip;
			optionList = new List<SetOptionInfoData>();
		}

		public void Invalidate( int idx )
		{
			Init();
			optionList.Clear();
            EquipmentInfoData[] equips;
            foreach (SetOptionInfoData data in SetOptionDataHelper.Instance.setOptionList)
            {
                equips = EquipmentDataHelper.Instance.GetSetEquips(data.id);
                // A set's grade is taken from its first piece. For example, idx 3 keeps only sets
                // whose equips[0].grade is 3.
                if(idx == equips[0].grade)
                {
                    optionList.Add(data);
                }
            }

            setEquipListView.Init();
		}
		
		void OnUpdateSetEquip(int index, GameObject go)
		{
			SetOptionInfoData soid = optionList[index];

			SetEquipmentHelper eButton = go.GetComponent<SetEquipmentHelper>();
			eButton.Invalidate( soid );
		}
		
		int OnGetCountSetEquip()
		{
			return optionList.Count;
		}
	}
}
