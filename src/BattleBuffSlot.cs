/*
 * Runs a buff bar that, every frame, counts the active guild buff and each active in-game buff and
 * updates the count label. It also removes in-game buffs whose onBuff flag is off and, while the
 * bar is open, fills up to ten icon slots. SlotButtonClick toggles the bar, swaps the open and
 * close sprites and moves the right-hand button, and closing hides every description panel. Init
 * must run before the first Update because Update and RenewSlot use the widgets it caches.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleBuffSlot : MonoBehaviour
{
    private GameObject barObj;
    private UIGrid barGrid;

    private Transform rightTran;
    private UISprite openSpr;
    private UISprite closeSpr;

    private UILabel countLab;

    /// <summary>
    /// Fixed pool of ten icons, found as Grid children named 0 to 9; RenewSlot fills them in index
    /// order.
    /// </summary>
    private BattleBuffIconHelper[] buffIconHelper = new BattleBuffIconHelper[10];

    private bool isOpen;
    private int curBuffCount;
    /// <summary>
    /// Count shown last time, so the label text is rewritten only when the count changes.
    /// </summary>
    private int oldBuffCount;

    private readonly Vector3 CLOSE_RIGHT_POS = new Vector3(-280f, 10f, 0f);
    private readonly Vector3 OPEN_RIGHT_POS = new Vector3(284f, 10f, 0f);

    public void Init()
    {
        Transform myTransform = this.transform;

        this.barObj = myTransform.Find("TopAnchor/Bar").gameObject;
        this.barGrid = myTransform.Find("TopAnchor/Bar/Grid").GetComponent<UIGrid>();

        this.rightTran = myTransform.Find("TopAnchor/Right");
        this.openSpr = myTransform.Find("TopAnchor/Right/Open").GetComponent<UISprite>();
        this.closeSpr = myTransform.Find("TopAnchor/Right/Close").GetComponent<UISprite>();

        this.countLab = myTransform.Find("TopAnchor/Left/Count").GetComponent<UILabel>();

        for (int i = 0; i < 10; ++i)
        {
            this.buffIconHelper[i] = myTransform.Find(string.Format("TopAnchor/Bar/Grid/{0}", i)).GetComponent<BattleBuffIconHelper>();
            this.buffIconHelper[i].Init();
        }
    }

    void Update()
    {
        // The count is rebuilt from zero each frame: one for an active guild buff, plus one for
        // each in-game buff with onBuff set.
        this.curBuffCount = 0;

        // 길드 버프
        if (GuildData.Instance.guildBuff.onBuff)
        {
            this.curBuffCount++;
        }

        // 인게임 버프
        bool isExistDestroyBuff = false;
        IngameBuffInfo tmpBuff;
        for (int i = 0; i < GameDataManager.Instance.curIngameBuffs.Count; ++i)
        {
            tmpBuff = GameDataManager.Instance.curIngameBuffs[i];
            if (tmpBuff.onBuff)
            {
                this.curBuffCount++;
            }
            else
            {
                isExistDestroyBuff = true;
            }
        }

        if (this.curBuffCount != this.oldBuffCount)
        {
            this.countLab.text = this.curBuffCount.ToString();
            this.oldBuffCount = this.curBuffCount;
        }

        if (isExistDestroyBuff == true)
        {
            // Works from a copy so that removing buffs through RemoveIngameBuff cannot shift the
            // entries of the list being walked.
            List<IngameBuffInfo> tmpBuffs = new List<IngameBuffInfo>();

            for (int i = 0; i < GameDataManager.Instance.curIngameBuffs.Count; ++i)
            {
                tmpBuffs.Add(GameDataManager.Instance.curIngameBuffs[i]);
            }

            // 삭제 가능한 버프 리스트
            for (int i = 0; i < tmpBuffs.Count; ++i)
            {
                tmpBuff = tmpBuffs[i];
                if (tmpBuff.onBuff == false)
                {
                    GameDataManager.Instance.RemoveIngameBuff(tmpBuff);
                }
            }
        }

        this.RenewSlot();
    }
    
    public void SlotButtonClick()
    {
        this.isOpen = !this.isOpen;
        this.barObj.SetActive(this.isOpen);

        this.closeSpr.enabled = !this.isOpen;
        this.openSpr.enabled = this.isOpen;

        // The open position is x 284 and the closed position is x -280, both at y 10.
        this.rightTran.localPosition = this.isOpen ? this.OPEN_RIGHT_POS : this.CLOSE_RIGHT_POS;
        if(this.isOpen == false)
        {
            for (int i = 0; i < 10; ++i)
            {
                this.buffIconHelper[i].descObj.SetActive(false);
            }
        }
    }

    private void RenewSlot()
    {
        // Nothing is redrawn while the bar is closed; the slots keep their last content until the
        // next Update after the bar opens.
        if (this.isOpen)
        {
            // The guild buff takes slot 0 when active, then each in-game buff still in the list
            // follows in list order; for example, a guild buff plus three in-game buffs fill slots
            // 0 to 3, and slots 4 to 9 are hidden.
            int index = 0;

            // 길드 버프
            if (GuildData.Instance.guildBuff.onBuff)
            {
                this.buffIconHelper[index].RenewSlot(GuildData.Instance.guildBuff);
                this.buffIconHelper[index].gameObject.SetActive(true);
                index++;
            }

            // 인게임 버프
            for (int i = 0; i < GameDataManager.Instance.curIngameBuffs.Count; ++i)
            {
                IngameBuffInfo buff = GameDataManager.Instance.curIngameBuffs[i];

                this.buffIconHelper[index].RenewSlot(buff);
                this.buffIconHelper[index].gameObject.SetActive(true);
                index++;
            }

            for (int i = index; i < 10; ++i)
            {
                this.buffIconHelper[i].gameObject.SetActive(false);
            }
        }
    }
}
