/*
 * Shows a popup with the state of the three adventure kinds: dispatch, exploration and training.
 * ShowUI runs the one-time Init, registers CloseEvent with GameManager and asks the server for
 * progress. The reply callback stores each entry in GameDataManager, then recolours and relabels
 * the matching button. The window becomes active only after a successful reply. Each button
 * handler steps back through GameManager's UI stack and opens another window. The training handler
 * first reads the state cached by ShowUI; for a finished training it chains GetPassiveSkill,
 * sometimes ComplteAdventure, and a hero detail fetch before it opens the passive skill popup.
 */
using Script.Data.Enum;
using UnityEngine;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

public class AdventureWindow : MonoBehaviour
{
    /// <summary>
    /// The localized words form three rows (Can, Ing, Complete) of three columns (dispatch,
    /// exploration, training), so for example Ing for exploration is word 4.
    /// </summary>
    LocalizeHelper localHelper;
    UILabel dispatchLab;
    UILabel explorationLab;
    UILabel trainingLab;


    byte[] adventureState = new byte[3];

    /// <summary>
    /// Indexed by the server's adventure type minus one, so type 1 maps to "Button 0" and type 3
    /// maps to "Button 2".
    /// </summary>
    UIButton[] buttons = new UIButton[3];

    /// <summary>
    /// Makes the child lookups and Localize run only once, even though ShowUI can be called many
    /// times.
    /// </summary>
    bool isInit;

    void Init()
    {
        if(isInit)
        {
            return;
        }

        isInit = true;
        // Every label and button is found by its path under "Back". The paths must match the
        // hierarchy, because Find returns null for a missing child and the following GetComponent
        // call then throws.
        Transform back = transform.Find("Back");
        dispatchLab = back.Find("Button 0/Label").GetComponent<UILabel>();
        explorationLab = back.Find("Button 1/Label").GetComponent<UILabel>();
        trainingLab = back.Find("Button 2/Label").GetComponent<UILabel>();

        for (int i = 0; i < 3; ++i)
        {
            buttons[i] = back.Find(string.Format("Button {0}", i)).GetComponent<UIButton>();
        }

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowUI()
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        // Init must run before the reply arrives, because the callback writes to the labels and
        // buttons it caches.
        Init();
        // Registers CloseEvent so that stepping back through GameManager's UI stack later
        // deactivates this popup.
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);

        // Sent with no parameters. On failure the window stays inactive and only the code and
        // result are passed to GetSeverErrorToString.
        Protocol.GetAdventureProgressInfo.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // Key "1" holds one object per adventure, with the type byte under "1" and the
                // state byte under "2".
                ISFSArray array = sfsObject.GetSFSArray("1");

                for (int i = 0; i < array.Count; ++i)
                {
                    ISFSObject obj = array.GetSFSObject(i);

                    byte type = obj.GetByte("1");
                    byte state = obj.GetByte("2");

                    // Types 0 and 4 are skipped, so only types 1 to 3 reach buttons[type - 1],
                    // which keeps the index within 0..2.
                    if (type == 0 || type == 4) continue;
                    // Caching the state here is what TrainingButton reads later, so TrainingButton
                    // depends on a successful ShowUI having run first.
                    GameDataManager.Instance.SetAdventureData(type.ToEnum<AdventureType>(), state.ToEnum<AdventureState>());

                    // Blue for Can, green for Ing, purple for Complete. Any other state leaves the
                    // sprite that was already set.
                    if (state.ToEnum<AdventureState>() == AdventureState.Can)
                    {
                        buttons[type - 1].normalSprite = "ui_btn_blue_003";
                    }
                    else if (state.ToEnum<AdventureState>() == AdventureState.Ing)
                    {
                        buttons[type - 1].normalSprite = "ui_btn_green_003";
                    }
                    else if (state.ToEnum<AdventureState>() == AdventureState.Complete)
                    {
                        buttons[type - 1].normalSprite = "ui_btn_purple_003";
                    }
                    // The label is chosen by both type and state. A state outside the three
                    // handled cases leaves the label text unchanged.
                    switch (type.ToEnum<AdventureType>())
                    {
                        case AdventureType.Dispatch:
                            switch (state.ToEnum<AdventureState>())
                            {
                                case AdventureState.Can:
                                    dispatchLab.text = localHelper.GetWord(0);
                                    break;
                                case AdventureState.Ing:
                                    dispatchLab.text = localHelper.GetWord(3);
                                    break;
                                case AdventureState.Complete:
                                    dispatchLab.text = localHelper.GetWord(6);
                                    break;
                            }
                            break;
                        case AdventureType.Exploration:
                            switch (state.ToEnum<AdventureState>())
                            {
                                case AdventureState.Can:
                                    explorationLab.text = localHelper.GetWord(1);
                                    break;
                                case AdventureState.Ing:
                                    explorationLab.text = localHelper.GetWord(4);
                                    break;
                                case AdventureState.Complete:
                                    explorationLab.text = localHelper.GetWord(7);
                                    break;
                            }
                            break;
                        case AdventureType.Training:
                            switch (state.ToEnum<AdventureState>())
                            {
                                case AdventureState.Can:
                                    trainingLab.text = localHelper.GetWord(2);
                                    break;
                                case AdventureState.Ing:
                                    trainingLab.text = localHelper.GetWord(5);
                                    break;
                                case AdventureState.Complete:
                                    trainingLab.text = localHelper.GetWord(8);
                                    break;
                            }
                           break;
                    }
                }

                gameObject.SetActive(true);
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }

        });
    }

    public void CloseButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    void CloseEvent()
    {
        gameObject.SetActive(false);
    }

    public void DispatchButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
        DispatchUIManager.Instance.dispatchWindow.ShowWindow();
    }

    public void ExplorationButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
        DispatchUIManager.Instance.dispatchWindow.ShowWindow();
    }

    public void TrainingButton()
    {
        // Reads the state stored by ShowUI's reply rather than asking the server again.
        var tmpData = GameDataManager.Instance.GetAdventureData(AdventureType.Training);

        // Can opens the training window. Ing opens the training info popup. Every other state goes
        // to the passive skill request below.
        if (tmpData.state == AdventureState.Can)
        {
            NonCreateSingleton<GameManager>.Instance.BackUI(true);
            TrainingUIManager.Instance.trainingWindow.ShowWindow();
        }
        else if (tmpData.state == AdventureState.Ing)
        {

            NonCreateSingleton<GameManager>.Instance.BackUI(true);
            PopupUIManager.Instance.trainingInfoWindow.ShowWindow();
        }
        else
        {
            SFSObject sfs = SFSObject.NewInstance();
            // The request carries only the training type byte under "1".
            sfs.PutByte("1", tmpData.type.ToByte());

            Protocol.GetPassiveSkill.Send(sfs, (isSuccess, sfsObject, code, result) =>
            {
                if(isSuccess)
                {
                    ISFSArray array = (ISFSArray)sfsObject.GetSFSArray("3");

                    // The first object in array "3" supplies the hero id (its "1"). Every later
                    // lookup in this chain uses the id stored in heroIndex[0].
                    tmpData.heroIndex[0] = array.GetSFSObject(0).GetInt("1");

                    // When the reply already contains "4", that value goes straight to the passive
                    // window. Otherwise ComplteAdventure is sent, and the "2" field of the first
                    // object in its array "3" is used instead.
                    if (sfsObject.ContainsKey("4"))
                    {
                        // The popup only steps back and opens after the hero details have been
                        // fetched, so GetHero returns the fetched hero.
                        HeroDataHelper.Instance.GetHeroDetailInfo(tmpData.heroIndex[0], () =>
                        {
                            NonCreateSingleton<GameManager>.Instance.BackUI(true);
                            Hero hero = HeroDataHelper.Instance.GetHero(tmpData.heroIndex[0]);
                            PopupUIManager.Instance.passiveWindow.ShowWindow(hero, sfsObject.GetInt("4"));

                        });
                    }
                    else
                    {
                        SFSObject sfs1 = SFSObject.NewInstance();
                        sfs1.PutByte("1", tmpData.type.ToByte());
                        sfs1.PutByte("2", (byte)0);

                        // A failed ComplteAdventure reply does nothing, so no window opens.
                        Protocol.ComplteAdventure.Send(sfs1, (isSuccess1, sfsObject1, code1, result1) =>
                        {
                            if (isSuccess1)
                            {
                                ISFSArray array1 = (ISFSArray)sfsObject1.GetSFSArray("3");
                                ISFSObject obj = array1.GetSFSObject(0);


                                HeroDataHelper.Instance.GetHeroDetailInfo(tmpData.heroIndex[0], () =>
                                {
                                    NonCreateSingleton<GameManager>.Instance.BackUI(true);
                                    Hero hero = HeroDataHelper.Instance.GetHero(tmpData.heroIndex[0]);
                                    PopupUIManager.Instance.passiveWindow.ShowWindow(hero, obj.GetInt("2"));

                                });
                            }
                        });
                    }
                }
            });
        }
    }
}
