/*
 * Runs the guild message board window. ShowWindow resets to page 0 and replaces boardList with the
 * server's first page. NextPage asks for the following page and appends it. The list view reads
 * boardList through the OnGetBoardCount and OnUpdateBoard callbacks bound in Awake_Board. Writing
 * checks the text's byte length and sends WriteToGuildBoard. On success it inserts a locally built
 * entry at the front. On Android, typing goes through AndroidKeyboard delegates:
 * ClickInputForAndroid installs them, and TextCompleted or any list reload clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using SealServerCommon.DataWraper.Guild;

/// <summary>
/// Serializable so Unity can store and show its fields in the inspector.
/// </summary>
[System.Serializable]
public class BoardInfo
{
    public int iconId;
    public string nicName;
    public string message;
    public System.DateTime time;
}

public class BoardWindow : MonoBehaviour
{
    private bool awake;
    
    private LocalizeHelper localHelper;
    public CUIListView boardListView;
    private UIInput inputInp;
    private UILabel inputLab;

    private UIButton inputBtnForAndroid;

    /// <summary>
    /// Used as the denominator of the count label, for example "12/100".
    /// </summary>
    private const int MaxMessageCount = 100;
    
    private UILabel messageCountLab;
    
    /// <summary>
    /// Shared by page loads, local writes and deletes; its Count is the row count the list view
    /// asks for.
    /// </summary>
    private List<GuildBoardData> boardList = new List<GuildBoardData>();
    /// <summary>
    /// Page index starts at 0. NextPage moves it forward only after a successful response.
    /// </summary>
    private int curPage = 0;
    /// <summary>
    /// Taken from the server's byte under key "2". When it is false, NextPage sends no request.
    /// </summary>
    private bool isNextPage = true;

    private void Awake()
    {
        awake = true;
        
        Awake_Board();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void Init()
    {
        if(!awake)
            Awake();

        HideWindow();
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);

        // The window is activated before this check, so a player outside the guild still sees it,
        // but nothing is requested.
        if (GuildData.Instance.IsExitGuild())
            return;

        curPage = 0;

        ISFSObject msg = SFSObject.NewInstance();
        msg.PutInt("1", curPage);
        Protocol.GetGuildBoardList.Send(msg, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                isNextPage = (sfsObject.GetByte("2") != 0);

                // Clearing happens inside the success branch, so a failed request leaves the
                // previous entries in place.
                boardList.Clear();
                ISFSArray array = sfsObject.GetSFSArray("1");
                for (int i = 0; i < array.Count; i++)
                {
                    ISFSObject data = array.GetSFSObject(i);
                    GuildBoardData wrapper = new GuildBoardData();
                    wrapper.id = data.GetInt("1");
                    wrapper.name = data.GetUtfString("2");
                    wrapper.leaderHeroId = data.GetInt("3");
                    wrapper.text = data.GetUtfString("4");
                    // Each entry's fields come from numeric keys "1" to "5", and the date is
                    // converted from a long.
                    wrapper.date = data.GetLong("5").ToDateTime();
                    boardList.Add(wrapper);
                    wrapper.Log();
                }


                // The list view is rebuilt from the new count. The input is reset and the keyboard
                // delegates are detached, so a late Android callback cannot write into the cleared
                // field.
                boardListView.Init(true);
                inputInp.isSelected = false;
                inputInp.value = string.Empty;
                AndroidKeyboard.delegateTextChanged = null;
                AndroidKeyboard.delegateTextCompleted = null;
            }
            else
                LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the window and rebuilds the list view from the current boardList, then resets input as
    /// ShowWindow does.
    /// </summary>
    public void SetGuildBoardList(List<GuildBoardWrapper> data)
    {
        gameObject.SetActive(true);
        boardListView.Init(true);
        inputInp.isSelected = false;
        inputInp.value = string.Empty;
        AndroidKeyboard.delegateTextChanged = null;
        AndroidKeyboard.delegateTextCompleted = null;
    }

    /// <summary>
    /// Removes only the first entry with a matching id; when no entry matches, the list stays
    /// unchanged.
    /// </summary>
    public void RemoveGuildBoard(int id)
    {
        int count = boardList.Count;

        for (int i = 0; i < count; i++)
        {
            if (boardList[i].id.Equals(id))
            {
                boardList.RemoveAt(i);
                break;
            }
        }

        // count was read before the removal. With 6 entries, 5 remain and Refresh is used; with 5
        // entries, 4 remain and the view is rebuilt with Init(true).
        if (count >= 6)
            boardListView.Refresh();
        else
            boardListView.Init(true);
    }

    #region Board

    private void Awake_Board()
    {
        inputInp = transform.Find("Back_Board/Input").GetComponent<UIInput>();
        inputLab = transform.Find("Back_Board/Input/Label").GetComponent<UILabel>();
        inputBtnForAndroid = transform.Find("Back_Board/InputAndroid").GetComponent<UIButton>();
        // The UIInput's collider is turned off, so taps reach the InputAndroid button, which opens
        // the native keyboard through ClickInputForAndroid.
        inputInp.GetComponent<BoxCollider2D>().enabled = false;
        inputBtnForAndroid.gameObject.SetActive(true);
        boardListView.OnUpdateItem = OnUpdateBoard;
        boardListView.OnGetItemCount = OnGetBoardCount;

        messageCountLab = transform.Find("Back_Board/MessageCount").GetComponent<UILabel>();
        // The list is still empty at awake time, so this first shows "0/100"; writes update it
        // later.
        messageCountLab.text = boardList.Count + "/" + MaxMessageCount;
    }

    private void TextChanged(string str)
    {
        inputInp.value = str;
    }

    /// <summary>
    /// Posts only when the keyboard reports "submit" and the field holds text; any other result
    /// discards the text.
    /// </summary>
    private void TextCompleted(string result)
    {
        inputInp.isSelected = false;
        if (result.Equals("submit") && !string.IsNullOrEmpty(inputInp.value))
            WriteButtonClick();
        else
            inputInp.value = string.Empty;
        AndroidKeyboard.delegateTextChanged = null;
        AndroidKeyboard.delegateTextCompleted = null;
    }

    public void OnUpdateBoard(int index, GameObject go)
    {
        BoardHelper item = go.GetComponent<BoardHelper>();
    }

    public int OnGetBoardCount()
    {
        return boardList.Count;
    }

    #endregion

    public void CloseButtonClick()
    {
        HideWindow();
    }

    public void HelpButtonClick()
    {
    }

    public void WriteButtonClick()
    {
        if(inputInp.value == string.Empty)
            return;

        if(GuildData.Instance.IsExitGuild())
            return;

        // Length is measured in bytes of the platform default encoding, not in characters. A
        // single ASCII character gives 1 byte and is rejected, as is anything over 60 bytes.
        int len = System.Text.Encoding.Default.GetBytes(inputInp.value).Length;

        if (len < 2 || len > 60)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83100);
            return;
        }

        ISFSObject msg = SFSObject.NewInstance();
        msg.PutUtfString("1", inputInp.value);
        Protocol.WriteToGuildBoard.Send(msg, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
                WriteToGuildBoardComplete();
            else
                LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
    }

    /// <summary>
    /// Builds the new entry from the local player's nickname, leader hero and the client's current
    /// time, rather than from the server reply.
    /// </summary>
    private void WriteToGuildBoardComplete()
    {
        GuildBoardData data = new GuildBoardData();
        data.name = GameDataManager.Instance.userInfo.NicName;
        data.leaderHeroId = (int)HeroDataHelper.Instance.GetHero((int)GameDataManager.Instance.userInfo.LeaderID).ID;
        data.date = GameKeyManager.Instance.CurTime;
        data.text = inputInp.value;
        // Inserted at index 0, so the newest post is shown first.
        boardList.Insert(0, data);

        // This threshold is checked against the count after insertion: a fifth post refreshes the
        // view, while fewer posts rebuild it.
        if (boardList.Count >= 5)
            boardListView.Refresh();
        else
            boardListView.Init(true);

        messageCountLab.text = boardList.Count + "/" + MaxMessageCount;
        inputInp.isSelected = false;
        inputInp.value = string.Empty;
    }

    public void ClickInputForAndroid()
    {
        AndroidKeyboard.delegateTextChanged = new AndroidKeyboard.DelegateTextChanged(TextChanged);
        AndroidKeyboard.delegateTextCompleted = new AndroidKeyboard.DelegateTextCompleted(TextCompleted);
        AndroidKeyboard.Instance.Open(0, 0);
    }

    /// <summary>
    /// Appends the next page to the existing list. The page number is advanced only once the
    /// request succeeds.
    /// </summary>
    public void NextPage()
    {
        if(GuildData.Instance.IsExitGuild())
            return;

        if (isNextPage == false) return;

        // Requested as a local value and stored in curPage only on success, so a failed request
        // can be retried for the same page.
        int nextPage = curPage + 1;

        ISFSObject msg = SFSObject.NewInstance();
        msg.PutInt("1", nextPage);
        Protocol.GetGuildBoardList.Send(msg, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                curPage = nextPage;
                isNextPage = (sfsObject.GetByte("2") != 0);

                ISFSArray array = sfsObject.GetSFSArray("1");
                for (int i = 0; i < array.Count; i++)
                {
                    ISFSObject data = array.GetSFSObject(i);
                    GuildBoardData wrapper = new GuildBoardData();
                    wrapper.id = data.GetInt("1");
                    wrapper.name = data.GetUtfString("2");
                    wrapper.leaderHeroId = data.GetInt("3");
                    wrapper.text = data.GetUtfString("4");
                    wrapper.date = data.GetLong("5").ToDateTime();
                    boardList.Add(wrapper);
                    wrapper.Log();
                }

                boardListView.Refresh();
                // Focus moves to index curPage*10-1. After page 1 loads that is row 9; after page
                // 2 it is row 19.
                boardListView.SetFocus(curPage*10 - 1);
                inputInp.isSelected = false;
                inputInp.value = string.Empty;
                AndroidKeyboard.delegateTextChanged = null;
                AndroidKeyboard.delegateTextCompleted = null;
            }
            else
                LocalizationData.Instance.GetSeverErrorToString(code, result);
        });
    }
}
