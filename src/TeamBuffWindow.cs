/*
 * Shows the team buffs of one type. The buff currently applied sits in a separate slot at the top,
 * and every other buff of that type fills a scrolling list. OnUpdateItem draws the list rows from
 * buffList. ShowWindow rebuilds buffList before reinitializing the list view, and Refresh redraws
 * the rows after a level-up.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamBuffWindow : MonoBehaviour
{
    public CUIListView ItemList;

    UILabel titleLab;

    TeamBuffHelper teambuffSlot;

    List<TeamBuff> buffList = new List<TeamBuff>();

    LocalizeHelper localHelper;

    public void Init()
    {
        titleLab = transform.Find("Title").GetComponent<UILabel>();

        // The list view gets its row count and fills its rows through these callbacks, so they
        // must be set before ItemList.Init.
        ItemList.OnUpdateItem = OnUpdateItem;
        ItemList.OnGetItemCount = OnGetCount;

        teambuffSlot = transform.Find("TeamBuffSlot").GetComponent<TeamBuffHelper>();

        localHelper = GetComponent<LocalizeHelper>();
    }

    public void ShowWindow(int buffType)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");
        // buffType 1 means class, and any other value is treated as attribute. An applied buff id
        // of 0 hides the top slot.
        if (buffType == 1)
        {
            if (TeamBuffDataHelper.Instance.classBuff == 0)
            {
                teambuffSlot.gameObject.SetActive(false);
            }
            else
            {
                teambuffSlot.gameObject.SetActive(true);
                teambuffSlot.Init(TeamBuffDataHelper.Instance.teamBuffDic[TeamBuffDataHelper.Instance.classBuff]);
            }
        }
        else
        {
            if (TeamBuffDataHelper.Instance.atrributeBuff == 0)
            {
                teambuffSlot.gameObject.SetActive(false);
            }
            else
            {
                teambuffSlot.gameObject.SetActive(true);
                teambuffSlot.Init(TeamBuffDataHelper.Instance.teamBuffDic[TeamBuffDataHelper.Instance.atrributeBuff]);
            }

            // The attribute tutorial runs only the first time this window opens, recorded in
            // PlayerPrefs under TUTORIAL_ELEMENTBUFF.
            if (!PlayerPrefs.HasKey("TUTORIAL_ELEMENTBUFF"))
            {
                PlayerPrefs.SetInt("TUTORIAL_ELEMENTBUFF", 1);
                BaseUIManager<TutorialUIManager>.Instance.tutorialWindow.StartUITutorial(UITutorialPart.PropertyBuff);
            }
        }

        buffList.Clear();
        foreach (KeyValuePair<int, TeamBuff> pair in TeamBuffDataHelper.Instance.teamBuffDic)
        {
            if (pair.Value.teamType == buffType)
            {
                // The applied buff is skipped because the top slot already shows it. With class
                // buffs 101, 102 and 103 and 102 applied, the list holds 101 and 103 and the title
                // shows (2).
                if (pair.Value.id == (buffType == 1 ? TeamBuffDataHelper.Instance.classBuff : TeamBuffDataHelper.Instance.atrributeBuff))
                {
                    continue;
                }
                buffList.Add(pair.Value);
            }
        }

        // Runs after buffList is filled, so OnGetCount returns the new count.
        ItemList.Init(true);

        if (buffType == 1)
            this.titleLab.text = string.Format("{0}({1})", this.localHelper.GetWord(0), buffList.Count);
        else
            this.titleLab.text = string.Format("{0}({1})", this.localHelper.GetWord(1), buffList.Count);

        this.localHelper.Localize();
    }

    public void OnUpdateItem(int index, GameObject go)
    {
        TeamBuff t = buffList[index];
        // Each row uses the same TeamBuffHelper component as the top slot.
        TeamBuffHelper talentHelper = go.GetComponent<TeamBuffHelper>();
        talentHelper.Init(t);
    }

    public int OnGetCount()
    {
        return buffList.Count;
    }

    public void Refresh()
    {
        ItemList.Refresh();
    }

    public void CloseButtonClick()
    {
        // Closing goes through the manager's DestroyUI and GameManager.BackUI, which removes this
        // window together with TeamBuffUIManager.
        BaseUIManager<TeamBuffUIManager>.Instance.DestroyUI();
    }
}
