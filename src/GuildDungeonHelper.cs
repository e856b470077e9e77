/*
 * Drives the guild dungeon panel: its info labels, its play state and the enter button with its
 * free or ruby cost. Invaildate sets up the view once, then chains a guild info fetch into a
 * dungeon info fetch. That second fetch stores the dungeon's table entry on GameManager and fills
 * the labels. Play state and play count reach the view through subscriptions made in Init, so
 * UpdatePlay and UpdatePlayCount redraw whenever those values publish. EnterButton runs a fixed
 * series of checks and asks for ruby confirmation past the free plays. StartGame then sends the
 * start request and loads the dungeon map.
 */
using UnityEngine;
using UniRx;
using Sfs2X.Entities.Data;
using Script.Data.Enum;


public class GuildDungeonHelper : MonoBehaviour
{
    DungeonInfo dungeonInfo;

    UILabel playTitleLab;
    UILabel playCountLab;
    UILabel scoreLab;

    UILabel fightPointLab;

    UILabel bossNameLab;
    UITexture bossIconTex;

    UILabel[] infoLab = new UILabel[2];

    UISprite recommedElementSpr;
    UILabel elementLab;

    GameObject btnMask;
    UILabel freeLab;
    GameObject rubyObj;
    UILabel rubyLab;
    UILabel enterLab;

    GameObject elementPopup;

    LocalizeHelper localHelper;

    /// <summary>
    /// Guards Init, so repeated Invaildate calls neither search for children again nor add
    /// duplicate subscriptions.
    /// </summary>
    bool init = false;
    private void Init()
    {
        if (init) return;
        init = true;

        Transform t = transform;

        playTitleLab = t.Find("EnterButton/State").GetComponent<UILabel>();
        playCountLab = t.Find("Boss/Count").GetComponent<UILabel>();

        fightPointLab = t.Find("FightPoint/Label").GetComponent<UILabel>();

        scoreLab = t.Find("Boss/Score").GetComponent<UILabel>();

        bossNameLab = t.Find("Boss/Title/Name").GetComponent<UILabel>();
        bossIconTex = t.Find("Boss/Icon/Texture").GetComponent<UITexture>();

        for (int i = 0; i < 2; ++i)
        {
            infoLab[i] = t.Find(string.Format("Boss/Info{0}", i + 1)).GetComponent<UILabel>();
        }

        recommedElementSpr = t.Find("Element/Sprite").GetComponent<UISprite>();
        elementLab = t.Find("Element/Label").GetComponent<UILabel>();

        btnMask = t.Find("EnterButton/Mask").gameObject;

        freeLab = t.Find("EnterButton/Free").GetComponent<UILabel>();
        rubyObj = t.Find("EnterButton/Ruby").gameObject;
        rubyLab = t.Find("EnterButton/Ruby/Label").GetComponent<UILabel>();
        enterLab = t.Find("EnterButton/Label").GetComponent<UILabel>();

        elementPopup = t.Find("ElementPopup").gameObject;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        // AddTo(this) ties both subscriptions to this component's GameObject and ends them when it
        // is destroyed.
        GuildData.Instance.guildDungeonInfo.canPlay.Subscribe(UpdatePlay).AddTo(this);
        GuildData.Instance.guildDungeonInfo.playCount.Subscribe(UpdatePlayCount).AddTo(this);
    }

    public void Invaildate()
    {
        Init();

        // Dungeon info is requested only after the guild info returns.
        GuildData.Instance.GetGuildInfo(() => {
            GetGuildDungeonInfo();
        }
        );
    }

    private void GetGuildDungeonInfo()
    {
        Protocol.GetGuildDungeonInfo.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                GuildData.Instance.SetGuildDungeonInfo(sfsObject);

                // With no plays yet the score shows "-". Otherwise GetMyScore's score is formatted
                // with group separators, e.g. 1234567 becomes "1,234,567" under an English
                // culture.
                if (GuildData.Instance.guildDungeonInfo.playCount.Value == 0)
                {
                    scoreLab.text = "-";
                }
                else
                {
                    var score = GuildData.Instance.GetMyScore();
                    scoreLab.text = string.Format("{0:n0}", score.score);
                }

                // The dungeon entry is stored on GameManager; StartGame later reads its group and
                // map from there.
                NonCreateSingleton<GameManager>.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[GuildData.Instance.guildDungeonInfo.dungeonId.Value];
                fightPointLab.text = string.Format("[FF7F00]{0}[-] [FFD400]{1}[-]", localHelper.GetWord(4), NonCreateSingleton<GameManager>.Instance.dungeonInfo.recommendFightPoint);

                // A bossId of 0 skips the boss name and icon and leaves their previous contents.
                if (NonCreateSingleton<GameManager>.Instance.dungeonInfo.bossId != 0)
                {
                    Monster bossInfo = MonsterDataHelper.Instance.monsterDic[NonCreateSingleton<GameManager>.Instance.dungeonInfo.bossId];
                    bossNameLab.text = LocalizationData.Instance.GetWord(bossInfo.nameCode);
                    bossIconTex.ItemIcon(bossInfo.index);
                }

                recommedElementSpr.spriteName = NonCreateSingleton<GameManager>.Instance.dungeonInfo.recommnedElement.GetElementSpriteName();
                elementLab.text = NonCreateSingleton<GameManager>.Instance.dungeonInfo.recommnedElement.GetElement();

                infoLab[0].text = string.Format("{0} : {1}", localHelper.GetWord(9), LocalizationData.Instance.GetWord(NonCreateSingleton<GameManager>.Instance.dungeonInfo.bossInfo1));
                infoLab[1].text = string.Format("{0} : {1}", localHelper.GetWord(10), LocalizationData.Instance.GetWord(NonCreateSingleton<GameManager>.Instance.dungeonInfo.bossInfo2));
            }
        });
    }

    private void UpdatePlay(bool canPlay)
    {
        // Green text with word 7 when play is open, red text with word 8 otherwise; when play is
        // closed the mask covers the enter button.
        playTitleLab.text = canPlay ? string.Format("[5BE52F]● {0}[-]", localHelper.GetWord(7)) : string.Format("[FF4242]● {0}[-]", localHelper.GetWord(8));
        btnMask.SetActive(canPlay == false);
    }

    private void UpdatePlayCount(int count)
    {
        playCountLab.text = string.Format("{0} : {1}{2}", localHelper.GetWord(5), count, localHelper.GetWord(6));

        // Three cases: below the free count shows word 11, exactly the maximum shows word 12, and
        // anything else shows the ruby price of the next play.
        if (count < BasisType.GUILD_DUNGEON_FREE_PLAY_NUM.GetInt())
        {
            freeLab.text = localHelper.GetWord(11);
            rubyObj.SetActive(false);
        }
        else if (count == BasisType.GUILD_DUNGEON_MAX_PLAY_NUM.GetInt())
        {
            freeLab.text = localHelper.GetWord(12);
            rubyObj.SetActive(false);
        }
        else
        {
            freeLab.text = string.Empty;
            rubyObj.SetActive(true);
            // The price tier is count - free + 1: with 2 free plays, a count of 2 reads tier 1 and
            // a count of 3 reads tier 2.
            rubyLab.text = string.Format("x{0}", BasisType.GUILD_DUNGEON_PLAY_RUBY.GetInt(count - BasisType.GUILD_DUNGEON_FREE_PLAY_NUM.GetInt() + 1));
        }

        // The enter label shows plays used against GUILD_DUNGEON_MAX_PLAY_NUM, e.g. "(3/5)".
        enterLab.text = string.Format("{0}\n({1}/{2})", localHelper.GetWord(13), count, BasisType.GUILD_DUNGEON_MAX_PLAY_NUM.GetInt());
    }

    public void EnterButton()//NGUI EventDelegate
    {
        // Checks run in order: play open, maximum not reached, attendance, then CheckNobody. Each
        // failure shows a message and stops.
        if (GuildData.Instance.guildDungeonInfo.canPlay.Value == false)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(localHelper.GetWord(0));
            return;
        }

        if (GuildData.Instance.guildDungeonInfo.playCount.Value == BasisType.GUILD_DUNGEON_MAX_PLAY_NUM.GetInt())
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(localHelper.GetWord(1));
            return;
        }

        if (GuildData.Instance.MineMemberData.onAttendance == false)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(localHelper.GetWord(2));
            return;
        }

        if (Extensions.CheckNobody(E_InGameType.GuildDungeon))
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83054);
            return;
        }

        // From the free count on, each play costs rubies by the same tier formula as
        // UpdatePlayCount, so the confirmation matches the price on the button.
        if (GuildData.Instance.guildDungeonInfo.playCount.Value >= BasisType.GUILD_DUNGEON_FREE_PLAY_NUM.GetInt())
        {
            int useRuby = GuildData.Instance.guildDungeonInfo.playCount.Value - BasisType.GUILD_DUNGEON_FREE_PLAY_NUM.GetInt();
            int ruby = BasisType.GUILD_DUNGEON_PLAY_RUBY.GetInt(useRuby + 1);

            string text = string.Format(localHelper.GetWord(3), ruby, GuildData.Instance.guildDungeonInfo.playCount.Value, BasisType.GUILD_DUNGEON_MAX_PLAY_NUM.GetInt());
            RewardSimpleData rewardData = RewardSimpleData.GetRewardData(RewardDataType.Ruby, 0, ruby);

            BasisPopupUIManager.Instance.selectWindow.ShowPopup(string.Empty, text, UIWidget.Pivot.Center, (isYes) =>
            {
                if (isYes)
                {
                    // The balance is checked only after the player confirms; a shortfall returns
                    // without starting.
                    if (!GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.Ruby, ruby))
                        return;

                    StartGame();
                }
            });
        }
        else
        {
            StartGame();
        }
    }

    private void StartGame()
    {
        ISFSObject sendObject = SFSObject.NewInstance();
        sendObject.PutInt("1", GuildData.Instance.guildDungeonInfo.dungeonId.Value);

        Protocol.StartGuildDungeon.Send(sendObject, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                NonCreateSingleton<GameManager>.Instance.GuildDuneonInit();

                if (sfsObject.ContainsKey("1"))
                {
                    GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
                    gameUpdateData.Renew();
                }

                // Records whether the start came from the "Lobby_Town_RE" scene; the guild town is
                // exited first only when it did not.
                Globals.friendBattleInGuildTown = Application.loadedLevelName.Equals("Lobby_Town_RE");

                if (!Globals.friendBattleInGuildTown)
                {
                    NonCreateSingleton<MultiManager>.Instance.GuildTownExit(true);
                }

                NonCreateSingleton<GameManager>.Instance.GameType = E_GameType.Dungeon;

                // Dungeon groups are 1-based in the table, while this index is 0-based.
                MonsterGroupType.index = NonCreateSingleton<GameManager>.Instance.dungeonInfo.Group - 1;
                TownUIManager.Instance.DestotryUI();

                // The map comes from the entry stored by GetGuildDungeonInfo, so that reply must
                // have arrived first.
                LoadingManager.Load(NonCreateSingleton<GameManager>.Instance.dungeonInfo.Map, LoaingType.Basic);
            }
        });
    }

    public void ShowElementButton()
    {
        // Registers HideElementEvent with GameManager's UI handling before showing the popup.
        NonCreateSingleton<GameManager>.Instance.AddUI(HideElementEvent);
        elementPopup.SetActive(true);
    }

    public void CloseElementButton()
    {
        // Does not hide the popup directly; it calls BackUI, which pairs with the AddUI
        // registration made in ShowElementButton.
        NonCreateSingleton<GameManager>.Instance.BackUI();
    }

    private void HideElementEvent()
    {
        elementPopup.SetActive(false);
    }
}
