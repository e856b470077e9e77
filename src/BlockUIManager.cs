/*
 * Holds several separate pieces of Unity UI code built on NGUI widgets and SmartFox data objects:
 * a cooldown record, the blocked-user list, the bonus reward window with its row slots, and a
 * rising bubble effect. Both UI managers find their window under the child "Window". Both windows
 * wire a CUIListView by assigning OnUpdateItem and OnGetItemCount, rebuild the backing data, then
 * call Init(true) so the list queries the count and fills each row. Row components look up their
 * child widgets lazily on the first Invalidate, guarded by an isInit flag. Reward buttons send a
 * request and, on success, store the returned stat, redraw the row, show any update data and
 * recompute the tab badges.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps a running cooldown. curTime is the time left and invMaxTime is the reciprocal of the full
/// length, so multiplying them gives the fraction left: 2 s left of 4 s is 2 × 0.25 = 0.5.
/// </summary>
public class SkillCooltimeInfo
{
    public bool isCooling;

    /// <summary>
    /// Stored as 1/length so a ratio needs a multiply rather than a divide.
    /// </summary>
    public float invMaxTime;

    public float curTime;
    
    /// <summary>
    /// With isGlobalCool the previous invMaxTime is kept and only curTime changes. After
    /// SetInfo(4), invMaxTime is 0.25; a following SetInfo(1, true) leaves it at 0.25 with curTime
    /// 1. A non-global call with time 0 makes invMaxTime infinite, because float division does not
    /// throw.
    /// </summary>
    public void SetInfo(float time, bool isGlobalCool = false) {
        isCooling = true;
        if (!isGlobalCool) {
            invMaxTime = 1.0f / time;
        }
        curTime = time;
    }

    /// <summary>
    /// Clears the flag and the time but leaves invMaxTime, so a later global call still reuses the
    /// last full length.
    /// </summary>
    public void CooltimeRemove() {
        isCooling = false;
        curTime = 0.0f;
    }

}
//차단 슬롯
public class BlockSlot : MonoBehaviour
{
    /// <summary>
    /// The row keeps its ChatBlock so the unblock button knows which userId to remove.
    /// </summary>
    private ChatBlock data;
    private UITexture iconTex;
    private UILabel guildnameLab;
    private UILabel nameLab;

    private LocalizeHelper localHelper = null;

    private bool isInit = false;

    void Init()
    {
        // Localization runs on every Invalidate, ahead of the guard; only the lookups of "Icon",
        // "Label" and "Name" happen once.
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        if (isInit == true)
            return;
        isInit = true;

        Transform t = transform;
        iconTex = t.Find("Icon").GetComponent<UITexture>();
        guildnameLab = t.Find("Label").GetComponent<UILabel>();
        nameLab = t.Find("Name").GetComponent<UILabel>();
    }

    /// <summary>
    /// Called from BlockWindow.OnUpdateItem for each row shown; a reused row object is overwritten
    /// with the new entry.
    /// </summary>
    public void Invalidate(ChatBlock data)
    {
        Init();
        this.data = data;
        
        iconTex.ItemIcon(data.iconId);
        guildnameLab.text = data.GetGuildName();
        nameLab.text = data.GetName();
    }
    
    //차단 해제
    public void RemoveBlockButton()
    {
        // The user is removed from ChattingManager first, so the window's Invalidate, which
        // rebuilds from chatBlockDic, no longer lists this row; the message popup comes last.
        NonCreateSingleton<ChattingManager>.Instance.RemoveBlockUser(data.userId);
        BaseUIManager<BlockUIManager>.Instance.blockWindow.Invalidate();
        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85016);
    }
}
/// <summary>
/// Owns the blocked-user window. Init registers DestoryEvent with GameManager.AddUI, and DestroyUI
/// only calls BackUI; DestoryEvent is the method that clears the singleton and destroys the object.
/// </summary>
public class BlockUIManager : BaseUIManager<BlockUIManager>, IBaseUI
{
    public BlockWindow blockWindow = null;

    public void Init()
    {
        blockWindow = transform.Find("Window").GetComponent<BlockWindow>();
        NonCreateSingleton<GameManager>.Instance.AddUI(DestoryEvent);
    }

    public void DestroyUI()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    private void DestoryEvent()
    {
        // _instance is cleared before the destroy so the static reference no longer points at the
        // destroyed manager.
        _instance = null;
        GameObject.Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        // Explicit interface member that forwards to the inherited DestroyForNextScene.
        DestroyForNextScene();
    }
}
//차단유저 윈도우
public class BlockWindow : MonoBehaviour
{
    public CUIListView listView = null;

    /// <summary>
    /// Snapshot of the block dictionary's values; CUIListView reads it through the two callbacks.
    /// </summary>
    private List<ChatBlock> blockList;

    private LocalizeHelper localHelper = null;

    private bool isInit = false;

    private void Init()
    {
        if (isInit == true)
            return;
        isInit = true;

        Transform t = transform;
        listView.OnUpdateItem = OnUpdateItem;
        listView.OnGetItemCount = OnGetItemCount;
    }

    /// <summary>
    /// Init must run before listView.Init so the item callbacks are assigned when the list queries
    /// them.
    /// </summary>
    public void ShowWindw()
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f);

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        Init();
        ListInit();
        listView.Init(true);
    }

    /// <summary>
    /// The list is reused and cleared, not reallocated; its order follows the dictionary's
    /// enumeration order.
    /// </summary>
    private void ListInit()
    {
        if (blockList == null)
            blockList = new List<ChatBlock>();
        blockList.Clear();

        foreach (var item in NonCreateSingleton<ChattingManager>.Instance.chatBlockDic)
        {
            blockList.Add(item.Value);
        }
    }

    /// <summary>
    /// Chooses by count: 7 or more entries call Refresh, and 6 or fewer call Init(true). After
    /// unblocking one of 7 users, the list has 6 and is fully re-initialized.
    /// </summary>
    public void Invalidate()
    {
        ListInit();
        if (6 < blockList.Count)
            listView.Refresh();
        else
            listView.Init(true);
    }

    /// <summary>
    /// index must be below blockList.Count, the value OnGetItemCount reports.
    /// </summary>
    public void OnUpdateItem(int index, GameObject go)
    {
        BlockSlot s = go.GetComponent<BlockSlot>();
        s.Invalidate(blockList[index]);
    }

    public int OnGetItemCount()
    {
        return blockList.Count;
    }
    
    //닫기
    public void CloseButton()
    {
        BaseUIManager<BlockUIManager>.Instance.DestroyUI();
    }
}
//보너스 UI메니저
public class BonusUIManager : BaseUIManager<BonusUIManager>, IBaseUI
{
    public BonusWindow window;

    /// <summary>
    /// Only locates and prepares the window; no tab is loaded until ShowWindow is called.
    /// </summary>
    public void Init()
    {
        window = transform.Find("Window").GetComponent<BonusWindow>();
        window.Init();
    }
    
    //파괴
    public void DestroyUI()
    {
        // Clears the singleton, makes the top menu re-check the bonus notice, then destroys the
        // object.
        _instance = null;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Bonus);
        GameObject.Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
//보너스 윈도우
public class BonusWindow : MonoBehaviour
{
    public CUIListView eventListView = null;
    //슬롯
    public GameObject[] slots;
    //보너스 탭
    private BonusTab TabType = BonusTab.AccountLevel;

    /// <summary>
    /// The size comes from MAX_TAB, a const, so declaring it below the field is allowed.
    /// </summary>
    private UI.Helper.TabButtonHelper[] tabButton = new UI.Helper.TabButtonHelper[MAX_TAB];
    private const int MAX_TAB = 4;

    private GameObject noEventObj = null;

    private LocalizeHelper localHelper = null;

    private UILabel titleLab = null;

    private GameObject spoonBtn = null;

    /// <summary>
    /// Filled only when its tab is shown; OnGetItemCount and OnUpdateItem read it.
    /// </summary>
    private List<Reward> levelReward = null;
    private List<Reward> mapClearReward = null;

    private bool isInit = false;

    public void Init()
    {
        if (isInit == true)
            return;
        isInit = true;

        Transform t = transform;
        //버튼 할당
        for (int i = 0; i < MAX_TAB; ++i)
        {
            // Children must be named "0" to "3" under TabGrid, since TapButton parses the button
            // name back into this index.
            tabButton[i] = t.Find(string.Format("TabGrid/{0}", i)).GetComponent<UI.Helper.TabButtonHelper>();
        }

        eventListView.OnUpdateItem = OnUpdateItem;
        eventListView.OnGetItemCount = OnGetItemCount;

        noEventObj = t.Find("NoEvent").gameObject;

        titleLab = t.Find("Main/Title").GetComponent<UILabel>();
        spoonBtn = t.Find("Main/Button").gameObject;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f);
    }
    //보너스 탭별로 대표하는 윈도우
    public void ShowWindow(BonusTab type)
    {
        // The level and map clear tabs read local reward tables and fill the list at once. The two
        // event tabs ask the server and rebuild the list only in the response callback; on a
        // failed response the list is not rebuilt.
        TabType = type;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
        // CloseEvent, handed to GameManager here, is the method that destroys this UI; CloseButton
        // only calls BackUI.
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);

        for (int i = 0; i < MAX_TAB; ++i)
        {
            // Only the button at index (int)TabType is enabled.
            tabButton[i].Enable((int)TabType == i);
        }

        // New표시
        Invaildate_New();

        // 은수저 여부 확인
        spoonBtn.SetActive(TabType == BonusTab.MapClear);

        if(TabType == BonusTab.AccountLevel)
        {
            // m_Item is set before Init(true) so the rows are built from this tab's prefab.
            eventListView.m_Item = slots[0];
            levelReward = RewardDataHelper.Instance.GetRewardList(RewardCategoryType.LevelUp);
            eventListView.Init(true);
            noEventObj.SetActive(false);

            titleLab.text = string.Format("[BF6000]{0}[-]", localHelper.GetWord(0));
        }
        else if(TabType == BonusTab.MapClear)
        {
            eventListView.m_Item = slots[1];
            mapClearReward = RewardDataHelper.Instance.GetRewardList(RewardCategoryType.MapClear);
            eventListView.Init(true);
            noEventObj.SetActive(false);

            titleLab.text = string.Format("[BF6000]{0}[-]", localHelper.GetWord(1));
        }
        else if(TabType == BonusTab.ConsumeEvent || TabType == BonusTab.PaymentEvent)
        {
            SFSObject inObj = SFSObject.NewInstance();
            // The tab type goes as a byte under key "1". The reply's array under "1" is stored per
            // tab, and the (evenTab)TabType casts rely on both enums sharing these numeric values.
            inObj.PutByte("1", (byte)TabType);
            Protocol.GetGameEventList.Send(inObj, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess == true)
                {
                    EventDataHelper.Instance.SetEventData((evenTab)TabType, sfsObject.GetSFSArray("1"));

                    switch (TabType)
                    {
                        case BonusTab.ConsumeEvent:
                            eventListView.m_Item = slots[3];
                            EventData consumeData = EventDataHelper.Instance.GetEventData(evenTab.ConsumeEvent, 0);
                            // The date range is added only when the server returned at least one
                            // entry; with none, only the tab title is shown.
                            if(eventListView.OnGetItemCount() == 0)
                            {
                                titleLab.text = string.Format("[BF6000]{0}[-]", localHelper.GetWord(3));
                            }
                            else
                            {
                                titleLab.text = string.Format("[BF6000]{0}[-]({1:yyyy.MM.dd HH:mm} ~ {2:yyyy.MM.dd HH:mm})", localHelper.GetWord(3), consumeData.startTime.ToLocal(), consumeData.endTime.ToLocal());
                            }
                            break;
                        case BonusTab.PaymentEvent:
                            eventListView.m_Item = slots[2];
                            EventData paymentData = EventDataHelper.Instance.GetEventData(evenTab.PaymentEvent, 0);
                            if (eventListView.OnGetItemCount() == 0)
                            {
                                titleLab.text = string.Format("[BF6000]{0}[-]", localHelper.GetWord(2));
                            }
                            else
                            {
                                titleLab.text = string.Format("[BF6000]{0}[-]({1:yyyy.MM.dd HH:mm} ~ {2:yyyy.MM.dd HH:mm})", localHelper.GetWord(2), paymentData.startTime.ToLocal(), paymentData.endTime.ToLocal());
                            }
                            break;
                    }

                    // The "no event" object shows only for an empty event list; the level and map
                    // tabs always hide it.
                    noEventObj.SetActive(eventListView.OnGetItemCount() == 0);
                    eventListView.Init(true);
                }
            });
        }
    }

    /// <summary>
    /// Dispatches on the current tab. The level and map tabs index lists loaded by ShowWindow, and
    /// the event tabs read from EventDataHelper by position.
    /// </summary>
    public void OnUpdateItem(int index, GameObject go)
    {
        switch (TabType)
        {
            case BonusTab.AccountLevel:
                LevelSlot l = go.GetComponent<LevelSlot>();
                l.Invaildate(levelReward[index]);
                break;
            case BonusTab.MapClear:
                MapClearSlot s = go.GetComponent<MapClearSlot>();
                s.Invaildate(mapClearReward[index]);
                break;
            case BonusTab.PaymentEvent:
                PaymentSlot p = go.GetComponent<PaymentSlot>();
                p.Invalidate(EventDataHelper.Instance.GetEventReward2((evenTab)TabType, index));
                break;
            case BonusTab.ConsumeEvent:
                ConsumeSlot c = go.GetComponent<ConsumeSlot>();
                c.Invalidate(EventDataHelper.Instance.GetEventReward2((evenTab)TabType, index));
                break;
        }
    }

    /// <summary>
    /// The level and map counts dereference lists set only by ShowWindow for that tab, so the list
    /// must not be initialized for them before ShowWindow has run. Any other tab value falls
    /// through to EventDataHelper.
    /// </summary>
    public int OnGetItemCount()
    {
        switch (TabType)
        {
            case BonusTab.AccountLevel:
                return levelReward.Count;
            case BonusTab.MapClear:
                return mapClearReward.Count;
            default:
                return EventDataHelper.Instance.GetCount((evenTab)TabType);
        }
    }

    public void Refresh()
    {
        eventListView.Init(true);
    }

    // 레벨보상 New
    public void Invaildate_New()
    {
        // Only the first two tabs get New badges, from GameManager's reward flags.
        tabButton[0].Invalidate_New(NonCreateSingleton<GameManager>.Instance.isNewLevelUpReward());
        tabButton[1].Invalidate_New(NonCreateSingleton<GameManager>.Instance.IsNewMapClearReward());
    }

    //탭(레벨업추가보상,스테이지클리어보상,결재이벤트,사용이벤트)
    public void TapButton(string name)
    {
        // name is the button's index as text; int.Parse throws on anything that is not an integer.
        int idx = int.Parse(name);

        // Clicking the tab already shown does nothing, so its data is not reloaded or
        // re-requested.
        if (tabButton[idx].IsActive())
            return;

        ShowWindow(Constant.ToEnum<BonusTab>(idx));
    }
    //닫기 
    public void CloseButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }
    //파괴
    private void CloseEvent()
    {
        BaseUIManager<BonusUIManager>.Instance.DestroyUI();
    }
    //도움말
    public void HelpButton()
    {
        BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73034);
    }
    //은수저 구매
    public void GoSpoonButton()
    {
        // Open UI is torn down first, then the ruby shop opens on its sponsor tab.
        Extensions.DestroyUIForGoShortcut();
        BaseUIManager<RubyShopUIManager>.Instance.rubyShopWindow.ShowWindow(ShopType.Sponser);
    }
}
/// <summary>
/// Row for one level-up reward; condition1 is the level shown and sent to the server.
/// </summary>
public class LevelSlot : MonoBehaviour
{
    private Reward          reward;

    private UILabel         levelLab;
    private UILabel         infoLab;

    private UI.Helper.RewardIconHelper[] rewards = new UI.Helper.RewardIconHelper[MAX_REWARD];

    private const int       MAX_REWARD = 3;

    private UILabel         buttonLab;

    private GameObject      maskObj;
    private GameObject      onObj;
    private GameObject      markObj;

    private LocalizeHelper  localHelper = null;

    private bool isInit = false;

    private void Init()
    {
        if (isInit == true)
            return;
        isInit = true;

        Transform t     = transform;
        levelLab        = t.Find("Level/Label").GetComponent<UILabel>();
        infoLab         = t.Find("Info").GetComponent<UILabel>();
        for (int i = 0; i < MAX_REWARD; ++i)
        {
            rewards[i] = t.Find(string.Format("Reward/{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();
        }
        buttonLab       = t.Find("Button/Label").GetComponent<UILabel>();
        maskObj         = t.Find("Button/Mask").gameObject;
        onObj           = t.Find("On").gameObject;
        markObj         = t.Find("Mark").gameObject;
        
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }
    
    /// <summary>
    /// Expects reward.rewardData to hold at least three entries. Button state comes from
    /// IsGetLevelUpReward. -1 masks the button with word 0, and 0 is the only value that removes
    /// the mask and shows the On highlight. Any other value shows word 1 with both the mask and the
    /// Mark.
    /// </summary>
    public void Invaildate(Reward r)
    {
        Init();

        reward = r;

        levelLab.text = reward.condition1.ToString();
        infoLab.text = string.Format("[AAFF00][Lv.{0}][-] [FFFFFF]{1}[-]", reward.condition1, localHelper.GetWord(2));

        // 보상 아이템 처리
        for (int j = 0; j < MAX_REWARD; ++j)
        {
            rewards[j].Invalidate(reward.rewardData[j]);
        }

        // 받기버튼
        if (NonCreateSingleton<GameManager>.Instance.IsGetLevelUpReward(reward.condition1) == -1)
        {
            buttonLab.text = localHelper.GetWord(0);
            maskObj.SetActive(true);
            onObj.SetActive(false);
            markObj.SetActive(false);
        }
        else if (NonCreateSingleton<GameManager>.Instance.IsGetLevelUpReward(reward.condition1) == 0)
        {
            buttonLab.text = localHelper.GetWord(0);
            maskObj.SetActive(false);
            onObj.SetActive(true);
            markObj.SetActive(false);
        }
        else
        {
            buttonLab.text = localHelper.GetWord(1);
            maskObj.SetActive(true);
            onObj.SetActive(false);
            markObj.SetActive(true);
        }
    }

    public void RewardButtonClick()
    {
        SFSObject reqObj = SFSObject.NewInstance();
        // The level is sent under key "1".
        reqObj.PutInt("1", reward.condition1);

        Protocol.GetLevelUpReward.Send(reqObj, (isSuccess, resObj, code, result) =>
        {
            if (isSuccess == true)
            {
                int level = resObj.GetInt("1");

                // The response's level picks the stat key: up to 30 uses IS_GET_LEVEL_UP_REWARD1,
                // and above uses IS_GET_LEVEL_UP_REWARD31. For example, 30 goes to the first and
                // 31 to the second. The stored value is response key "2".
                if (level <= 30)
                    GameDataManager.Instance.SetStatData(GameStatKey.IS_GET_LEVEL_UP_REWARD1, resObj.GetInt("2"));
                else
                    GameDataManager.Instance.SetStatData(GameStatKey.IS_GET_LEVEL_UP_REWARD31, resObj.GetInt("2"));

                // Redrawn after the stat update so IsGetLevelUpReward sees the new value.
                Invaildate(reward);

                if (resObj.ContainsKey("3"))    // New 아이템이 있는 경우
                {
                    GameUpdateData data = new GameUpdateData(resObj.GetSFSObject("3"));
                    data.Renew();
                    data.ShowRewardPopup();
                }

                // The window's New badges are recomputed from the updated stats.
                BaseUIManager<BonusUIManager>.Instance.window.Invaildate_New();
            }
        });
    }
}
/// <summary>
/// Row for one map clear reward. condition1 picks the difficulty (1 normal, 2 hard, 3 hell), and
/// condition2 is the map number.
/// </summary>
public class MapClearSlot : MonoBehaviour
{
    private Reward          reward;

    private UILabel         normalLab;
    private UILabel         hardLab;
    private UILabel         infoLab;

    private UI.Helper.RewardIconHelper[] rewards = new UI.Helper.RewardIconHelper[MAX_REWARD];

    private const int       MAX_REWARD = 4;

    private UILabel         buttonLab;
    private UILabel         button2xLab;

    private GameObject      maskObj;
    private GameObject      mask2xObj;
    private GameObject      onObj;
    private GameObject      markObj;

    private LocalizeHelper  localHelper = null;

    private bool isInit = false;

    private void Init()
    {
        if (isInit == true)
            return;
        isInit = true;

        Transform t     = transform;
        normalLab       = t.Find("Stage/Normal").GetComponent<UILabel>();
        hardLab         = t.Find("Stage/Hard").GetComponent<UILabel>();
        infoLab         = t.Find("Info").GetComponent<UILabel>();
        for (int i = 0; i < MAX_REWARD; ++i)
        {
            rewards[i] = t.Find(string.Format("Reward/{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();
        }
        buttonLab       = t.Find("Button/Label").GetComponent<UILabel>();
        button2xLab     = t.Find("Button2X/Label").GetComponent<UILabel>();
        maskObj         = t.Find("Button/Mask").gameObject;
        mask2xObj       = t.Find("Button2X/Mask").gameObject;
        onObj           = t.Find("On").gameObject;
        markObj         = t.Find("Mark").gameObject;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// Expects four reward entries. For condition2 = 4, the stage label reads "4-10" and the name
    /// comes from GetStageName(3, -1). A condition1 outside 1..3 leaves the labels and buttons as
    /// the reused row last had them.
    /// </summary>
    public void Invaildate(Reward r)
    {
        Init();

        reward = r;

        // 보상 아이템 처리
        for (int j = 0; j < MAX_REWARD; ++j)
        {
            rewards[j].Invalidate(reward.rewardData[j]);
        }

        // 받기버튼
        if (1 == reward.condition1) // 보상 획득 방식 1이면 노말 클리어 보상
        {
            normalLab.text = string.Format("{0}-10", reward.condition2);
            hardLab.text = "";
            infoLab.text = string.Format("[FFD400][Normal] [FFFFFF]{0} 10 Stage Clear[-]", Extensions.GetStageName(reward.condition2 - 1, -1));
            // The same three states as the level row, except that both buttons mask together and
            // the claimed state puts word 2 on both.
            if (NonCreateSingleton<GameManager>.Instance.IsGetNormalReward(reward.condition2) == -1)
            {
                buttonLab.text = localHelper.GetWord(0);
                button2xLab.text = localHelper.GetWord(1);
                maskObj.SetActive(true);
                mask2xObj.SetActive(true);
                onObj.SetActive(false);
                markObj.SetActive(false);
            }
            else if (NonCreateSingleton<GameManager>.Instance.IsGetNormalReward(reward.condition2) == 0)
            {
                buttonLab.text = localHelper.GetWord(0);
                button2xLab.text = localHelper.GetWord(1);
                maskObj.SetActive(false);
                mask2xObj.SetActive(false);
                onObj.SetActive(true);
                markObj.SetActive(false);
            }
            else
            {
                buttonLab.text = localHelper.GetWord(2);
                button2xLab.text = localHelper.GetWord(2);
                maskObj.SetActive(true);
                mask2xObj.SetActive(true);
                onObj.SetActive(false);
                markObj.SetActive(true);
            }
        }
        else if (2 == reward.condition1) // 보상 획득 방식 2이면 하드 클리어 보상
        {
            normalLab.text = "";
            hardLab.text = string.Format("{0}-10", reward.condition2);
            infoLab.text = string.Format("[FF2A00][Hard] [FFFFFF]{0} 10 Stage Clear[-]", Extensions.GetStageName(reward.condition2 - 1, -1));
            if (NonCreateSingleton<GameManager>.Instance.IsGetHardReward(reward.condition2) == -1)
            {
                buttonLab.text = localHelper.GetWord(0);
                button2xLab.text = localHelper.GetWord(1);
                maskObj.SetActive(true);
                mask2xObj.SetActive(true);
                onObj.SetActive(false);
                markObj.SetActive(false);
            }
            else if (NonCreateSingleton<GameManager>.Instance.IsGetHardReward(reward.condition2) == 0)
            {
                buttonLab.text = localHelper.GetWord(0);
                button2xLab.text = localHelper.GetWord(1);
                maskObj.SetActive(false);
                mask2xObj.SetActive(false);
                onObj.SetActive(true);
                markObj.SetActive(false);
            }
            else
            {
                buttonLab.text = localHelper.GetWord(2);
                button2xLab.text = localHelper.GetWord(2);
                maskObj.SetActive(true);
                mask2xObj.SetActive(true);
                onObj.SetActive(false);
                markObj.SetActive(true);
            }
        }
        else if (3 == reward.condition1) // 보상 획득 방식 3이면 헬 클리어 보상
        {
            normalLab.text = "";
            // Hell rows put the stage label in hardLab, as hard rows do.
            hardLab.text = string.Format("{0}-10", reward.condition2);
            infoLab.text = string.Format("[B95AFF][Hell] [FFFFFF]{0} 10 Stage Clear[-]", Extensions.GetStageName(reward.condition2 - 1, -1));
            if (NonCreateSingleton<GameManager>.Instance.IsGetHellReward(reward.condition2) == -1)
            {
                buttonLab.text = localHelper.GetWord(0);
                button2xLab.text = localHelper.GetWord(1);
                maskObj.SetActive(true);
                mask2xObj.SetActive(true);
                onObj.SetActive(false);
                markObj.SetActive(false);
            }
            else if (NonCreateSingleton<GameManager>.Instance.IsGetHellReward(reward.condition2) == 0)
            {
                buttonLab.text = localHelper.GetWord(0);
                button2xLab.text = localHelper.GetWord(1);
                maskObj.SetActive(false);
                mask2xObj.SetActive(false);
                onObj.SetActive(true);
                markObj.SetActive(false);
            }
            else
            {
                buttonLab.text = localHelper.GetWord(2);
                button2xLab.text = localHelper.GetWord(2);
                maskObj.SetActive(true);
                mask2xObj.SetActive(true);
                onObj.SetActive(false);
                markObj.SetActive(true);
            }
        }
    }


    public void RewardButtonClick()
    {
        SFSObject reqObj = SFSObject.NewInstance();
        // Byte casts keep only the low 8 bits, so condition values must stay within 0–255; key "3"
        // false asks for the single reward.
        reqObj.PutByte("1", (byte)reward.condition1);
        reqObj.PutByte("2", (byte)reward.condition2);
        reqObj.PutBool("3", false);

        Protocol.GetMapClearReward.Send(reqObj, (isSuccess, resObj, code, result) =>
        {
            if (isSuccess == true)
            {
                 // Response key "3" is stored under the stat key for this row's difficulty; key
                 // "4", when present, carries update data for the reward popup.
                 if (1 == reward.condition1)
                {
                    GameDataManager.Instance.SetStatData(GameStatKey.IS_GET_NORMAL_CLEAR_REWARD, resObj.GetInt("3"));
                }
                else if (2 == reward.condition1)
                {
                    GameDataManager.Instance.SetStatData(GameStatKey.IS_GET_HARD_CLEAR_REWARD, resObj.GetInt("3"));
                }
                else if (3 == reward.condition1)
                {
                    GameDataManager.Instance.SetStatData(GameStatKey.IS_GET_HELL_CLEAR_REWARD, resObj.GetInt("3"));
                }
                 
                Invaildate(reward);

                if (resObj.ContainsKey("4"))    // New 아이템이 있는 경우
                {
                    GameUpdateData data = new GameUpdateData(resObj.GetSFSObject("4"));
                    data.Renew();
                    data.ShowRewardPopup();
                }

                BaseUIManager<BonusUIManager>.Instance.window.Invaildate_New();
            }
        });
    }

    // 2배 보상 받기
    public void RewardButton2xClick()
    {
        // The ruby price for the doubled reward comes from the per-difficulty basis table, indexed
        // by condition2. tempData stays null if condition1 is outside 1..3.
        RewardSimpleData tempData = null;
        if (1 == reward.condition1)
        {
            tempData = RewardSimpleData.GetRewardData(RewardDataType.Ruby, 0, Script.Data.Enum.BasisType.MAP_CLEAR_RUBY_NORMAL.GetInt(reward.condition2));
        }
        else if (2 == reward.condition1)
        {
            tempData = RewardSimpleData.GetRewardData(RewardDataType.Ruby, 0, Script.Data.Enum.BasisType.MAP_CLEAR_RUBY_HARD.GetInt(reward.condition2));
        }
        else if (3 == reward.condition1)
        {
            tempData = RewardSimpleData.GetRewardData(RewardDataType.Ruby, 0, Script.Data.Enum.BasisType.MAP_CLEAR_RUBY_HELL.GetInt(reward.condition2));
        }

        PopupData popupData = LocalizationData.Instance.GetPopupWord(84987);
        // The request is sent only when the player confirms, with key "3" set to true; the success
        // path repeats the single-reward handling.
        BaseUIManager<PopupUIManager>.Instance.directBuyWindow.ShowWindow(tempData, popupData.title, popupData.info, (isYes) =>
        {
            if (isYes == true)
            {
                SFSObject reqObj = SFSObject.NewInstance();
                reqObj.PutByte("1", (byte)reward.condition1);
                reqObj.PutByte("2", (byte)reward.condition2);
                reqObj.PutBool("3", true);

                Protocol.GetMapClearReward.Send(reqObj, (isSuccess, resObj, code, result) =>
                {
                    if (isSuccess == true)
                    {
                        if (1 == reward.condition1)         // 노멀
                        {
                            GameDataManager.Instance.SetStatData(GameStatKey.IS_GET_NORMAL_CLEAR_REWARD, resObj.GetInt("3"));
                        }
                        else if (2 == reward.condition1)    // 하드
                        {
                            GameDataManager.Instance.SetStatData(GameStatKey.IS_GET_HARD_CLEAR_REWARD, resObj.GetInt("3"));
                        }
                        else if (3 == reward.condition1)    // 헬
                        {
                            GameDataManager.Instance.SetStatData(GameStatKey.IS_GET_HELL_CLEAR_REWARD, resObj.GetInt("3"));
                        }

                        Invaildate(reward);

                        if (resObj.ContainsKey("4"))    // New 아이템이 있는 경우
                        {
                            GameUpdateData data = new GameUpdateData(resObj.GetSFSObject("4"));
                            data.Renew();
                            data.ShowRewardPopup();
                        }

                        BaseUIManager<BonusUIManager>.Instance.window.Invaildate_New();
                    }
                });
            }
        });
    }
}


/// <summary>
/// Loops idle and rising phases while enabled. During a rising phase, a coroutine fades the sprite
/// out while it grows and moves up from its rest position. Height and sizes are rolled only in
/// Reset, so all bubbles within one enabled period share them.
/// </summary>
public class BubbleHelper : MonoBehaviour
{
    //변수들
    public float minDuration = 1.0f;
    public float maxDuration = 2.0f;

    public float minHeight = 100.0f;
    public float maxHeight = 200.0f;

    public float minStartSize = 0.3f;
    public float maxStartSize = 0.5f;

    public float minFinalSize = 1.2f;
    public float maxFinalSize = 1.5f;

    private float           height;
    private float           startSize;
    private float           finalSize;
    private float           duration;

    private UISprite        bubbleSpr;

    /// <summary>
    /// Absolute Time.time at which the current phase ends.
    /// </summary>
    private float           timer           = 0.0f;
    /// <summary>
    /// True during the rising phase, false during the idle gap.
    /// </summary>
    private bool            isBubble        = false;

    private bool            init            = false;

    private Transform       cachedTran      = null;
    /// <summary>
    /// Rest position captured once on first enable; every bubble rises from its y.
    /// </summary>
    private Vector3         firstPos        = Vector3.zero;
    

    //초기화
    private void Init()     
    {
        if (init == true)
            return;
        init = true;

        // Init must come before Reset, which uses bubbleSpr and cachedTran.
        bubbleSpr   = GetComponent<UISprite>();
        cachedTran  = transform;
        firstPos    = cachedTran.localPosition;
    }

    //리셋
    private void Reset()    
    {
        height      = UnityEngine.Random.Range(minHeight, maxHeight);
        startSize   = UnityEngine.Random.Range(minStartSize, maxStartSize);
        finalSize   = UnityEngine.Random.Range(minFinalSize, maxFinalSize);

        isBubble                = false;
        // Returns to rest: sprite hidden, start scale and first position.
        bubbleSpr.enabled       = false;

        cachedTran.localPosition    = firstPos;
        cachedTran.localScale       = new Vector3(startSize, startSize, 1);
    }

    //활성화 됐을때
    private void OnEnable()
    {
        Init();
        Reset();
        // Starts an idle phase, so the first bubble appears after a random delay.
        ResetTimer();
    }

    //비활성화 됐을때
    private void OnDisable()
    {
        // Stops a bubble mid-rise; the next OnEnable restores the rest state.
        StopAllCoroutines();
    }

    //업데이트
    private void Update()       
    {
        // 타이머가 지나면 버블을 시작하거나 종료한다.
        if (Time.time > timer)
        {
            // Each phase's length comes from ResetTimer. Each rising animation is 0.05 s shorter
            // than its phase, so it finishes before the idle phase begins: a 1.5 s phase gives a
            // 1.45 s animation.
            if (isBubble == true)
            {
                isBubble = false;
                ResetTimer();
            }
            else
            {
                isBubble = true;
                duration = ResetTimer() - 0.05f;
                StartCoroutine(Bubble());
            }
        }
    }

    //움직이는 버블
    private IEnumerator Bubble()
    {
        float bubbleTimer = 0.0f;                                   //버블타이머
        // Progress runs from 0 to 1 at 1/duration per second; a duration of 1.45 gives about 0.69
        // per second.
        float invDuration = 1.0f / duration;

        Vector3 pos     = cachedTran.localPosition;
        Vector3 scale   = cachedTran.localScale;

        bubbleSpr.enabled = true;
        while (bubbleTimer < 1f)
        {
            yield return null;

            // The last step can pass 1, but Mathf.Lerp clamps its t, so the bubble ends at alpha
            // 0, scale finalSize and y of firstPos.y plus height.
            bubbleTimer += Time.deltaTime * invDuration;            //증가

            // 일정 시간 경과시 크기 및 위치를 변경
            bubbleSpr.alpha = Mathf.Lerp(1.0f, 0.0f, bubbleTimer);
            scale.x = scale.y = Mathf.Lerp(startSize, finalSize, bubbleTimer);
            cachedTran.localScale = scale;
            // y is recomputed from firstPos each frame rather than accumulated; x and z keep their
            // values from the start.
            pos.y = firstPos.y + Mathf.Lerp(0.0f, height, bubbleTimer);
            cachedTran.localPosition = pos;
        }

        // The sprite is hidden but stays at its final scale and position until the next bubble or
        // Reset overwrites them.
        bubbleSpr.enabled = false;
    }

    //다이머 리셋
    private float ResetTimer()
    {
        // Unity's float Random.Range can return either bound; the value sets the phase end and is
        // returned for the bubble length.
        float duration = UnityEngine.Random.Range(minDuration, maxDuration);
        timer          = Time.time + duration;
        return duration;
    }
}
