/*
 * Shows another player's hero lineup and level, fetched from the server. ShowPopup runs the
 * one-time Init and registers CloseEvent. For 3v3 it hides slots 3 and 4 so three remain, and
 * otherwise it shows them. It then requests play info with the user id and a mode byte. The reply
 * callback fills the heros array and the user level, and Invaildate redraws the label and icons.
 * Closing destroys the whole BattleHeroUIManager, not only this window.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class BattleHeroWindow : MonoBehaviour
{
    private UILabel userInfoLab;

    private UnitIcon[] heroIcon = new UnitIcon[5];
    private GameObject[] emptyIcon = new GameObject[5];
    private UIGrid[] iconGrid = new UIGrid[2];

    private int userLevel;
    private string userName;

    private E_InGameType type;

    private Hero[] heros = new Hero[5];
    private Pet pet = new Pet();

    private bool isInit;

    /// <summary>
    /// Guarded by isInit so the child lookups happen only once, since ShowPopup calls this each
    /// time.
    /// </summary>
    private void Init()
    {
        if (this.isInit)
        {
            return;
        }

        this.isInit = true;

        var t = transform;
        for (var i = 0; i < 5; i++)
        {
            this.heroIcon[i] = t.Find(string.Format("Info/HeroSlot/{0}", i)).GetComponent<UnitIcon>();
            this.emptyIcon[i] = t.Find(string.Format("Info/EmptySlot/{0}", i)).gameObject;
        }

        this.iconGrid[0] = t.Find("Info/HeroSlot").GetComponent<UIGrid>();
        this.iconGrid[1] = t.Find("Info/HeroSlot").GetComponent<UIGrid>();

        this.userInfoLab = t.Find("Info/Label").GetComponent<UILabel>();
    }

    public void ShowPopup(int userid, string name, E_InGameType type)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");
        this.Init();
        GameManager.Instance.AddUI(this.CloseEvent, false);
        this.userName = name;
        this.type = type;

        if (type == E_InGameType.PVP_3v3)
        {
            this.heroIcon[3].gameObject.SetActive(false);
            this.heroIcon[4].gameObject.SetActive(false);
            this.emptyIcon[3].SetActive(false);
            this.emptyIcon[4].SetActive(false);
        }
        else
        {
            this.heroIcon[3].gameObject.SetActive(true);
            this.heroIcon[4].gameObject.SetActive(true);
            this.emptyIcon[3].SetActive(true);
            this.emptyIcon[4].SetActive(true);
        }

        // Both grids are asked to reposition after the slot visibility changes.
        this.iconGrid[0].repositionNow = true;
        this.iconGrid[1].repositionNow = true;

        var param = SFSObject.NewInstance();
        param.PutInt("1", userid);
        // Mode byte sent to the server: 1 for 3v3, 2 for any other type.
        param.PutByte("2", (type == E_InGameType.PVP_3v3) ? (byte)1 : (byte)2);

        Protocol.GetPlayInfo.Send(param, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if (isSuccess)
            {
                var hArray = sfsObject.GetSFSArray("1");

                // An empty array clears all five entries, so Invaildate hides every hero icon.
                if (hArray.Count == 0)
                {
                    for (var i = 0; i < 5; i++)
                    {
                        this.heros[i] = null;
                    }
                }
                else
                {
                    // Entries fill slots in order. Each hero ID is expected to be a key of
                    // heroDic.
                    for (var i = 0; i < hArray.Count; i++)
                    {
                        var hObject = hArray.GetSFSObject(i);

                        var ID = hObject.GetInt("1");
                        var grade = hObject.GetByte("2");
                        var level = hObject.GetByte("3");
                        var strength = hObject.GetByte("4");
                        var transcend = hObject.GetByte("5");
                        var netId = hObject.GetInt("6");

                        this.heros[i] = new Hero();
                        this.heros[i].Data = HeroDataHelper.Instance.heroDic[ID];
                        this.heros[i].ID = ID;
                        this.heros[i].curGrade = grade;
                        this.heros[i].curLevel = level;
                        this.heros[i].curStrength = strength;
                        this.heros[i].curTranscend = transcend;
                        this.heros[i].NetID = netId;
                    }
                }

                this.userLevel = sfsObject.GetInt("2");

                this.Invaildate();
            }
        });
    }

    private void Invaildate()
    {
        // The level and name are wrapped in an NGUI color tag, followed by localized word 84972.
        this.userInfoLab.text = string.Format("[FFD9B2FF]Lv.{0} {1}[-]", this.userLevel, this.userName) + LocalizationData.Instance.GetWord(84972);

        for (var i = 0; i < 5; i++)
        {
            // Null slots are hidden, and the matching empty-slot objects stay as ShowPopup set
            // them.
            if (this.heros[i] == null)
            {
                this.heroIcon[i].gameObject.SetActive(false);
            }
            else
            {
                this.heroIcon[i].SetHeroIcon(this.heros[i]);
                this.heroIcon[i].gameObject.SetActive(true);
            }
        }
    }

    private void CloseEvent()
    {
        // Clears the manager's singleton instance and destroys its object, instead of only hiding
        // this window.
        BaseUIManager<BattleHeroUIManager>.Instance.DestroyUI();
    }

    #region ButtonEvents

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI(true);
    }

    #endregion
}
