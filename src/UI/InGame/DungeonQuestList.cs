/*
 * Shows the current dungeon quest in the first of three slots and routes slot clicks. Init wraps
 * each numbered Grid child in a DungeonQuestSlot. Invalidate fills only slot 0, with the current
 * quest, or with null when there is none. A click toggles the quest popup for a slot holding a
 * quest, and otherwise forwards to the open world slot's quest button.
 */
using UnityEngine;

namespace UI.InGame
{
    public class DungeonQuestList : MonoBehaviour
    {
        /// <summary>
        /// 던전 퀘스트 목록 그리드
        /// </summary>
        private UIGrid questGrid;
        /// <summary>
        /// 던전 퀘스트 목록 슬롯 모음
        /// </summary>
        private DungeonQuestSlot[] questSlot = new DungeonQuestSlot[3];


        public void Init()
        {
            Transform thisTransform = transform;
            for (int i = 0; i < 3; ++i)
            {
                questSlot[i] = new DungeonQuestSlot(thisTransform.Find(string.Format("Grid/{0}", i)));
            }

            questGrid = thisTransform.Find("Grid").GetComponent<UIGrid>();
        }

        public void Invalidate()
        {
            DungeonQuestInfo dungeonQuest = DungeonQuestDataHelper.Instance.GetCurrentQuest();

            if (dungeonQuest == null)
            {
                questSlot[0].Invalidate(true, null);
            }
            else
            {
                questSlot[0].Invalidate(true, dungeonQuest);
            }
        }

        public void SlotButtonClick(string _index)
        {
            // The slot index arrives as a string such as "0". A non-integer string makes int.Parse
            // throw, and the value must be 0 to 2 to index questSlot.
            int idx = int.Parse(_index);

            DungeonQuestInfo questInfo = questSlot[idx].data;

            if (questInfo != null)
            {
                if (!BattleUIManager.Instance.dungeonQuestWindow.questPopup.onShow)
                {
                    BattleUIManager.Instance.dungeonQuestWindow.questPopup.ShowPopup(questInfo);
                }
                else
                {
                    BattleUIManager.Instance.dungeonQuestWindow.questPopup.HidePopup();
                }
            }
            else
            {
                BattleUIManager.Instance.battleWindow.openWorldSlot.QuestButtonClick();
            }
        }
    }
}
