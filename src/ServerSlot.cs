/*
 * Fills one row of the server list from a GameServerInfo and connects to that server when its
 * select button is pressed. Invalidate runs the one-time child lookup and shows the server's
 * state, its name and the user's name on that server. For the server already connected, the row
 * hides the select button and shows the check mark instead. SelectButton stores the server number
 * in Globals and reopens the intro window in its server select state.
 */
using UnityEngine;

public class ServerSlot : MonoBehaviour
{
    private const string ON_STATE_SPRITENAME = "server_icon";       // 원
    private const string ALERT_STATE_SPRITENAME = "server_icon1";   // 삼각형
    private const string OFF_STATE_SPRITENAME = "server_icon2";     // 십자가

    private GameServerInfo data;

    private UISprite stateSpr;
    private UILabel stateLab;

    private UILabel serverLab;
    private UILabel userNameLab;
    private GameObject selectBtnObj;

    private UISprite checkSpr;
    
    private bool isInit = false;
    private void Init()
    {
        if (isInit == true) return;
        else isInit = true;

        Transform tr = transform;
        stateSpr = tr.Find("State").GetComponent<UISprite>();
        stateLab = tr.Find("StateLab").GetComponent<UILabel>();

        serverLab = tr.Find("ServerName").GetComponent<UILabel>();
        userNameLab = tr.Find("UserName").GetComponent<UILabel>();

        selectBtnObj = tr.Find("SelectBtn").gameObject;
        checkSpr = tr.Find("Check").GetComponent<UISprite>();
    }

    public void Invalidate(GameServerInfo gsi)
    {
        Init();

        data = gsi;

        Extensions.SetServerState(stateLab, stateSpr, gsi.serverState, gsi.serverConfusion);
        // A result of "unknown" is shown as an empty label.
        string userName = Globals.ServerUserName(gsi.serverNo) == "unknown" ? string.Empty : Globals.ServerUserName(gsi.serverNo);

        serverLab.text = gsi.serverName;
        userNameLab.text = userName;

        selectBtnObj.SetActive(gsi.serverNo == Globals.ConnectServer ? false : true);
        checkSpr.enabled = gsi.serverNo == Globals.ConnectServer;
    }

	public void SelectButton()
    {
        Globals.ConnectServer = data.serverNo;

        IntroUIManager.Instance.introWindow.ShowIntro(IntroWindow.IntroType.ServerSelect);
        NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("ConfirmServerSelectWindow");
    }
}
