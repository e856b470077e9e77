/*
 * Runs a paged board of user comments on one hero, sorted by best or latest. ShowWindow or a tab
 * click starts GetHeroBBS. It sends the sort, hero index and page, then rebuilds or extends
 * evaluationDataList from the reply, which CUIListView reads through the count and update
 * callbacks. Page 0 also reports the user's own comment, which masks the write button. Dragging
 * the scroll view far enough loads the next page. Writing a comment, or removing one by writing an
 * empty message, reloads page 0.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UI.Helper;
using UnityEngine;

using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Entities.Data;

public class HeroScoreWindow : MonoBehaviour
{
    /// <summary>
    /// The numeric values are sent to the server as the sort byte, so Best is 1 and Latest is 2.
    /// </summary>
    private enum SortType
    {
        Best = 1,
        Latest,
    }

    public class UserEvaluationData
    {
        public int id { get; private set; }
        public string userName { get; private set; }
        public string message { get; private set; }
        public int upCount { get; set; }
        public int downCount { get; set; }
        public bool isRecommend { get; set; }
        public int level { get; private set; }

        /// <summary>
        /// Reads fields by short keys from one board entry; isRecommend always starts false here.
        /// </summary>
        public UserEvaluationData(ISFSObject obj)
        {
            id = obj.GetInt("1");
            userName = obj.GetUtfString("3");
            message = obj.GetUtfString("4");
            upCount = obj.GetInt("5");
            downCount = obj.GetInt("6");
            level = obj.GetInt("7");
            isRecommend = false;
        }
    }

    [SerializeField]
    public CUIListView evaluationListView;

    /// <summary>
    /// Page 0 replaces this list; later pages are appended to it.
    /// </summary>
    private List<UserEvaluationData> evaluationDataList = new List<UserEvaluationData>();
    private ToggleButtonHelper[] toggleButton = new ToggleButtonHelper[2];

    private int curIndex = 0;
    private int curPage = 0;
    private SortType curSort = SortType.Best;
    private bool haveNextPage;
    /// <summary>
    /// Set only from a page-0 reply: true when the reply contains the user's own comment under "3".
    /// </summary>
    private bool wasEvaluated = false;
    private UserEvaluationData myEvaluationData = null;

    private GameObject evaluationBtnMaskObj;
    private UIInput evaluationInp;
    private UIScrollView scrollView;

    private LocalizeHelper localHelper;

    /// <summary>
    /// Must run before ShowWindow. It hooks the list view and scroll callbacks and caches
    /// localHelper, which ShowWindow uses right away.
    /// </summary>
    public void Init()
    {
        Transform t = this.transform;

        toggleButton[0] = t.Find("BestBtn/Button").GetComponent<ToggleButtonHelper>();
        toggleButton[1] = t.Find("LatestBtn/Button").GetComponent<ToggleButtonHelper>();

        evaluationBtnMaskObj = t.Find("EvaluationBtn/Button/Mask").gameObject;
        evaluationInp = t.Find("Input").GetComponent<UIInput>();
        scrollView = t.Find("Inner/Scroll").GetComponent<UIScrollView>();
        scrollView.onDragFinished = OnDragFinished;

        evaluationListView.OnUpdateItem = OnUpdateEvaluation;
        evaluationListView.OnGetItemCount = OnGetEvaluationCount;

        localHelper = GetComponent<LocalizeHelper>();
    }

    /// <summary>
    /// Each opening starts from the Best sort and page 0 for the given hero index.
    /// </summary>
    public void ShowWindow(int index)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");

        curSort = SortType.Best;
        curIndex = index;

        localHelper.Localize();
        RenewWindow();
    }

    public bool IsBest()
    {
        return curSort == SortType.Best;
    }

    /// <summary>
    /// Reloads page 0 with the current sort and hero.
    /// </summary>
    public void RenewWindow()
    {
        GetHeroBBS(curSort, curIndex);
    }

    private void Invalidate()
    {
        this.gameObject.SetActive(true);

        toggleButton[0].Enable(curSort == SortType.Best);
        toggleButton[1].Enable(curSort == SortType.Latest);

        // True is passed only when page 0 was loaded, so appending later pages is kept apart from
        // a fresh list.
        evaluationListView.Init(curPage == 0);
    }

    public bool IsMine(int id)
    {
        if (myEvaluationData == null) return false;

        if (myEvaluationData.id == id)
            return true;

        return false;
    }

    /// <summary>
    /// curPage is updated when the request is sent, not when the reply arrives. The page default of
    /// 0 makes every caller except NextPage reload from the start.
    /// </summary>
    private void GetHeroBBS(SortType sort, int index, int page = 0)
    {
        curIndex = index;
        curSort = sort;
        curPage = page;

        var sendObj = SFSObject.NewInstance();
        sendObj.PutByte("1", (byte)sort);
        sendObj.PutInt("2", index);
        sendObj.PutInt("3", page);

        Protocol.ShowHeroBBS.Send(sendObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // A zero byte in "2" means there are no more pages, which stops OnDragFinished
                // from asking for more.
                haveNextPage = sfsObject.GetByte("2") == 0 ? false : true;
                RenewEvaluationData(sfsObject.GetSFSArray("1"), page == 0);

                // The user's own comment is updated only from page 0, so later pages leave
                // myEvaluationData as it was.
                if (page == 0)
                {
                    if (sfsObject.ContainsKey("3"))
                    {
                        wasEvaluated = true;
                        myEvaluationData = new UserEvaluationData(sfsObject.GetSFSObject("3"));
                    }
                    else
                    {
                        wasEvaluated = false;
                        myEvaluationData = null;
                    }
                    // Once the user has a comment on this hero, the write button is masked.
                    evaluationBtnMaskObj.SetActive(wasEvaluated);
                }

                Invalidate();
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    private void RenewEvaluationData(ISFSArray arr, bool clear)
    {
        if (clear) evaluationDataList.Clear();

        for (int i = 0; i < arr.Count; i++)
        {
            UserEvaluationData data = new UserEvaluationData(arr.GetSFSObject(i));
            evaluationDataList.Add(data);
        }
    }

    private void NextPage()
    {
        GetHeroBBS(curSort, curIndex, curPage + 1);
    }

    /// <summary>
    /// Sends an empty message for the current hero, then reloads page 0 so the list and the button
    /// mask match the reply.
    /// </summary>
    public void RemoveMyEvaluation()
    {
        var sendObj = SFSObject.NewInstance();
        sendObj.PutInt("1", curIndex);
        sendObj.PutUtfString("2", string.Empty);

        Protocol.WriteHeroBBS.Send(sendObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                GetHeroBBS(curSort, curIndex);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    /// <summary>
    /// Loads more only while the server reports a next page.
    /// </summary>
    private void OnDragFinished()
    {
        if (haveNextPage)
        {
            // The threshold moves down 630 units per loaded page. At curPage 0 the center must
            // drop below -630, and at curPage 1 below -1260.
            if (scrollView.bounds.center.y < -630 * (curPage + 1))
            {
                NextPage();
            }
        }
    }

    private void OnUpdateEvaluation(int index, GameObject go)
    {
        HeroScoreHelper helper = go.GetComponent<HeroScoreHelper>();
        // The row at index 0 is flagged separately to the row helper.
        helper.RenewSlot(evaluationDataList[index], index == 0);
    }

    private int OnGetEvaluationCount()
    {
        return evaluationDataList.Count;
    }

    private void CloseEvent()
    {
        BaseUIManager<HeroScoreUIManager>.Instance.DestroyUI();
    }

    public void BestTabButtonClick()
    {
        GetHeroBBS(SortType.Best, curIndex);
    }

    public void LatesetTabButtonClick()
    {
        GetHeroBBS(SortType.Latest, curIndex);
    }

    public void CloseButtonClick()
    {
        CloseEvent();
    }

    public void EvaluationButtonClick()
    {
        // Removes NGUI markup, then replaces emoji surrogate pairs in the U+1F300–1F64F and
        // U+1F680–1F6FF ranges with "□". Each such two-unit pair then counts as one character in
        // the length checks.
        string message = Regex.Replace(NGUIText.StripSymbols(evaluationInp.value), @"\ud83c[\udf00-\udfff]|\ud83d[\udc00-\ude4f]|\ud83d[\ude80-\udeff]", "□");

        // An empty message after stripping is ignored silently, and anything over 30 UTF-16 units
        // shows message 83075.
        if (message.Length == 0)
        {
            return;
        }
        if(message.Length > 30)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83075);
            return;
        }

        var sendObj = SFSObject.NewInstance();
        sendObj.PutInt("1", curIndex);
        sendObj.PutUtfString("2", message);

        Protocol.WriteHeroBBS.Send(sendObj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // The input is cleared only after the server accepts the write, so a failed write
                // keeps the text.
                evaluationInp.value = string.Empty;

                GetHeroBBS(curSort, curIndex);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }
}
