/*
 * Draws one card of the daily dungeon list from a DailyDungeonData entry and opens the detail
 * window for it. The card's state comes from data.open, data.clear, and endTime compared with
 * GameKeyManager.CurTime. An open dungeon shows its boss; a closed or cleared one shows a mask
 * with clear, fail or opening-time text. Update keeps the remaining-time label counting down while
 * the dungeon is open and not cleared.
 */
using UnityEngine;

public class DailyDungeonSlot : MonoBehaviour {
    private DailyDungeonData data;
    private DungeonInfo dungeonInfo;

    private GameObject MaskObj;
    private GameObject clearObj;
    private GameObject failObj;
    private GameObject bossObj;
    private UILabel difficultLab;
    private UILabel timeLab;
    private UILabel titleLab;

    private UITexture bossIcon;
    private UILabel bossName;
    private UISlider bossGauge;
    private UILabel bossGaugeLab;

    private UITexture ticketIconTex;
    private UILabel ticketCountLab;

    private LocalizeHelper localHelper;

    private bool isInit;

    private void Init() {
        if (isInit) return;

        isInit = true;

        var trans = transform;

        MaskObj = trans.Find("Mask").gameObject;
        clearObj = trans.Find("Mask/Clear").gameObject;
        failObj = trans.Find("Mask/Fail").gameObject;

        bossObj = trans.Find("Boss").gameObject;
        difficultLab = trans.Find("Difficult/Label").GetComponent<UILabel>();
        timeLab = trans.Find("Time").GetComponent<UILabel>();
        titleLab = trans.Find("Title/Label").GetComponent<UILabel>();

        bossIcon = trans.Find("Boss/Icon/Texture").GetComponent<UITexture>();
        bossName = trans.Find("Boss/Title/Name").GetComponent<UILabel>();
        bossGauge = trans.Find("Boss/Gauge").GetComponent<UISlider>();
        bossGaugeLab = trans.Find("Boss/Gauge/Label").GetComponent<UILabel>();

        ticketIconTex = trans.Find("TicketIcon").GetComponent<UITexture>();
        ticketCountLab = trans.Find("TicketIcon/Label").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void Invaildate(DailyDungeonData _data) {
        Init();
        data = _data;

        // The mask covers the card when the dungeon is closed or cleared, and the boss panel is
        // shown exactly when the mask is hidden.
        MaskObj.SetActive(!data.open || data.clear);
        bossObj.SetActive(!MaskObj.activeSelf);

        clearObj.SetActive(data.clear);

        // A closed dungeon counts as failed only after its end time has passed without a clear;
        // before that, it is waiting to open. While the dungeon is open, failObj keeps whatever
        // state it had before.
        if (!data.open) {
            if (GameKeyManager.Instance.CurTime.Ticks < data.endTime.Ticks) {
                failObj.SetActive(false);
            } else {
                if(!data.clear)
                    failObj.SetActive(true);
            }
        }

        if (!MaskObj.activeSelf) {
            difficultLab.text = string.Format(localHelper.GetWord(0), data.level);
        }
        else {
            if (clearObj.activeSelf) {
                difficultLab.text = localHelper.GetWord(1);
                timeLab.text = string.Format(localHelper.GetWord(3), data.startTime);
            }
            else if (failObj.activeSelf) {
                difficultLab.text = localHelper.GetWord(2);
                timeLab.text = string.Format(localHelper.GetWord(3), data.startTime);
            }
            else {
                // A dungeon that is not yet open shows its time window in NGUI colour markup, for
                // example "[FFD400]09:00 ~ 12:00[-]".
                difficultLab.text = string.Format("[FFD400]{0:HH:mm} ~ {1:HH:mm}[-]", data.startTime, data.endTime);
                timeLab.text = string.Format(localHelper.GetWord(3), data.startTime);
            }
        }
        
        dungeonInfo = data.GetDungeonInfo();
        // The boss gauge, icon and name are updated only for an open, uncleared dungeon, the only
        // case in which the boss panel is visible.
        if (data.open && !data.clear) {
            bossGauge.value = dungeonInfo.BossRatio;
            bossGaugeLab.text = string.Format("{0:F2}%", bossGauge.value*100f);

            var monster = MonsterDataHelper.Instance.monsterDic[dungeonInfo.bossId];
            bossIcon.ItemIcon(dungeonInfo.bossId);
            bossName.text = LocalizationData.Instance.GetWord(monster.nameCode);
        }

        ticketIconTex.ItemIcon(dungeonInfo.ticketIndex);

        // An item ticket shows its inventory count, for example "X5"; any other ticket type shows
        // a goods point count.
        if (dungeonInfo.ticketType == RewardDataType.Item) {
            ticketCountLab.text = string.Format("X{0}", ItemDataHelper.Instance.GetItem(dungeonInfo.ticketIndex));
        }
        else {
            ticketCountLab.text = string.Format("X{0}", GameDataManager.Instance.GetGoodsPoint(dungeonInfo.ticketType));
        }
    }

    void Update() {
        // isInit guards the label references, which exist only after Invaildate has run Init.
        if(data != null && data.open && !data.clear && isInit) {
            var lTime = data.endTime - GameKeyManager.Instance.CurTime;

            // Shows the hours and two-digit minutes left, so 2 h 5 min appears as "2:05" after the
            // localized prefix.
            timeLab.text = string.Format("{0} {1}:{2:00}", localHelper.GetWord(4), lTime.Hours, lTime.Minutes);
        }
    }

    /// <summary>
    /// Hides the list and opens the detail window with this card's data; the detail window's close
    /// event shows the list again.
    /// </summary>
    public void EnterButton() {
        BaseUIManager<DailyDungeonUIManager>.Instance.dailyDungeonWindow.gameObject.SetActive(false);
        BaseUIManager<DailyDungeonUIManager>.Instance.dailyDungeonDetailWindow.ShowUI(data);
    }
}
