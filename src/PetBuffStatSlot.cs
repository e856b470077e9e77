/*
 * Shows one of a pet's stats as a gauge and a number and, when isButton is set, feeds the pet for
 * as long as the button is held. UpgradeButton starts the hold, Update calls Click each frame
 * while isPress is true, and ReleseButton ends the hold. Click sends an UpgradePet request only
 * once its timer has passed and no earlier request is still pending. The response refreshes the
 * pet, plays the success or fail effect and redraws the pet evolution slot. The hold stops by
 * itself when the chosen feed runs out, the pet's exp reaches MaxExpNomal, the stat is maxed or
 * the server returns an error.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameDB;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;
using Random = UnityEngine.Random;

public class PetBuffStatSlot : MonoBehaviour
{
    /// <summary>
    /// Chooses which pet field this row shows, and is sent to the server as the stat to raise.
    /// </summary>
    public E_StatType buffType;
    public bool isButton;
    public bool isEffect;

    Pet mPet;

    UISliderExtention gageSil;
    UILabel buffStatLab;
    UILabel statLab;

    GameObject buttonObj;
    GameObject upEffectObj;
    GameObject failEffectObj;
    TweenPosition tp;
    UILabel effectLab;


    ItemInfoData normalFeed;
    ItemInfoData rareFeed;

    bool init;
    void Init()
    {
        if (init)
            return;

        init = true;

        Transform tr = transform;

        gageSil = tr.Find("Gage").GetComponent<UISliderExtention>();
        buffStatLab = tr.Find("Gage/Label").GetComponent<UILabel>();
        statLab = tr.Find("Label").GetComponent<UILabel>();
        if (isButton)
        {
            buttonObj = tr.Find("Button").gameObject;
        }

        // With isEffect off, the effect fields stay null, yet both the response handler and
        // PlayEffect use them.
        if (isEffect)
        {
            tp = tr.Find("Effect").GetComponent<TweenPosition>();
            effectLab = tr.Find("Effect").GetComponent<UILabel>();
            upEffectObj = tr.Find("StatUpEffect").gameObject;
            failEffectObj = tr.Find("StatFailEffect").gameObject;
        }
        normalFeed = ItemDataHelper.Instance.GetItemData(eItemType.PetFeed, ePetFeed.Nomal.ToInt());
        rareFeed = ItemDataHelper.Instance.GetItemData(eItemType.PetFeed, ePetFeed.Rare.ToInt());
    }

    public void Invalidate(Pet pet)
    {
        Init();
        mPet = pet;

        // Each case divides the stat by a per-stat BasisType.PET_STAT value to fill the gauge and
        // prints the stat with no decimal places. A buffType outside these six cases leaves the
        // row as it was.
        switch (buffType)
        {
            case E_StatType.Att:
                gageSil.value = pet.att / BasisType.PET_STAT.GetInt(1);
                statLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.ATT);
                buffStatLab.text = string.Format("{0:0}", pet.att);
                break;

            case E_StatType.HP:
                gageSil.value = pet.hp / BasisType.PET_STAT.GetInt(2);
                statLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HP);
                buffStatLab.text = string.Format("{0:0}", pet.hp);
                break;

            case E_StatType.Hit:
                gageSil.value = pet.hit / BasisType.PET_STAT.GetInt(3);
                statLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HIT);
                buffStatLab.text = string.Format("{0:0}", pet.hit);
                break;

            case E_StatType.Dex:
                gageSil.value = pet.dex / BasisType.PET_STAT.GetInt(4);
                statLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.DEF);
                buffStatLab.text = string.Format("{0:0}", pet.dex);
                break;

            case E_StatType.Speed:
                gageSil.value = pet.speed / BasisType.PET_STAT.GetInt(5);
                statLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SPEED);
                buffStatLab.text = string.Format("{0:0}", pet.speed);
                break;

            case E_StatType.Avoid:
                gageSil.value = pet.avoid / BasisType.PET_STAT.GetInt(6);
                statLab.text = LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.AVOID);
                buffStatLab.text = string.Format("{0:0}", pet.avoid);
                break;

        }



        if (isButton)
        {
            // The upgrade button is hidden once the pet has maxed this stat.
            buttonObj.SetActive(!pet.IsMaxStat(buffType));
        }

    }

    /// <summary>
    /// Resetting count makes the first request of a new hold use the longest wait. clickTimer, set
    /// to 0 on release, lets that first request go out at once.
    /// </summary>
    public void UpgradeButton()
    {
        isPress = true;
        count = 0;
    }

    public void ReleseButton()
    {
        isPress = false;
        clickTimer = 0;
    }

    public void finishEffect()
    {
        effectLab.text = string.Empty;
    }

    float clickTimer = 0;
    void Click()
    {
        if (Time.unscaledTime > clickTimer && !isSend)
        {
            // The wait is 1 s after the first request of a hold, 0.5 s after the second and 0.3 s
            // after that. Holding from time 0 therefore sends at about 0, 1, 1.5, 1.8 and 2.1 s,
            // and each send also waits for the previous response.
            if (count == 0)
                clickTimer = Time.unscaledTime + 1f;
            else if (count == 1)
                clickTimer = Time.unscaledTime + 0.5f;
            else if (count >= 2)
                clickTimer = Time.unscaledTime + 0.3f;

            // The timer is already pushed forward before these checks; a stop here clears isPress
            // without sending anything.
            if (mPet.totalExp >= mPet.MaxExpNomal)
            {
                isPress = false;
                return;
            }

            // Feed type 1 is the normal feed and 2 the rare feed, chosen by Globals.isNormalFeed
            // from the feed popup. A zero count of the chosen feed ends the hold.
            byte eatItemType = 1;

            if (Globals.isNormalFeed)
            {
                if (normalFeed.GetItemCount() <= 0)
                {
                    isPress = false;
                    return;
                }

                eatItemType = 1;
            }
            else
            {
                if (rareFeed.GetItemCount() <= 0)
                {
                    isPress = false;
                    return;
                }

                eatItemType = 2;
            }

            // The pet's NetID goes under key "1", the stat type under "2" and the feed type under
            // "3".
            SFSObject data = SFSObject.NewInstance();
            data.PutInt("1", (int)mPet.NetID);
            data.PutByte("2", (byte)buffType);
            data.PutByte("3", eatItemType);

            // isSend is set before sending so that Update cannot fire a second request. The
            // callback clears it on both the success and the error branch.
            isSend = true;
            count++;

            Protocol.UpgradePet.Send(
                data,
                (isSuccess, sfsObject, code, result) =>
                {
                    if(isSuccess)
                    {
                        // The response carries the stat gain under "3", the result byte under "1"
                        // and update data under "4".
                        float upStat = sfsObject.GetShort("3");
                        bool isSuccess2 = sfsObject.GetByte("1") == 1; // 1:성공 0:실패

                        GameUpdateData updateData = new GameUpdateData(sfsObject.GetSFSObject("4"));
                        updateData.Renew();

                        // After Renew runs, mPet is replaced with the pet that PetDataHelper
                        // returns for the netId of the first pet in the update. The max checks and
                        // the redraw below use that object.
                        mPet = PetDataHelper.Instance.GetPet(updateData.updateData.petDatas[0].netId);

                        // Both effects are switched off first, so the chosen one is re-enabled and
                        // restarts even if it was already showing.
                        failEffectObj.SetActive(false);
                        upEffectObj.SetActive(false);

                        if (isSuccess2)
                            upEffectObj.SetActive(true);
                        else
                            failEffectObj.SetActive(true);

                        if (upStat > 0)
                        {
                            // The format "0.##" shows up to two decimals, so a gain of 1.5 reads
                            // "1.5" and a gain of 2 reads "2". The tween is reset so that each
                            // gain moves from its start position.
                            effectLab.text = string.Format("{0:0.##}", upStat);
                            tp.ResetToBeginning();
                            tp.PlayForward();
                        }
                        else
                        {
                            effectLab.text = string.Empty;
                        }

                        PetSelectionUIManager.Instance.petSelectionWindow.petEvolutionSlot.Invalidate(mPet);

                        if (mPet.IsMaxStat(buffType))
                            isPress = false;

                        if (mPet.totalExp >= mPet.MaxExpNomal)
                        {
                            isPress = false;
                        }

                        isSend = false;
                    }
                    else
                    {
                        // On a server error, code and result go to LocalizationData, and both
                        // flags are cleared. This ends the hold and allows a new one to start.
                        LocalizationData.Instance.GetSeverErrorToString(code, result);
                        isPress = false;
                        isSend = false;
                    }
                }
            );
        }
    }

    /// <summary>
    /// Repeats the success part of the response handling for a caller that supplies its own result;
    /// it does nothing on failure. Turning upEffectObj off and then on again makes the effect start
    /// over.
    /// </summary>
    public void PlayEffect(bool isSuccess, float upStat)
    {
        if (!isSuccess)
            return;

        upEffectObj.SetActive(false);
        upEffectObj.SetActive(true);

        if (upStat > 0)
        {
            effectLab.text = string.Format("{0:0.##}", upStat);
            tp.ResetToBeginning();
            tp.PlayForward();
        }
        else
        {
            effectLab.text = string.Empty;
        }
    }

    /// <summary>
    /// True while the button is held; Update keeps calling Click while it is set.
    /// </summary>
    bool isPress;
    /// <summary>
    /// True while a request is waiting for its response.
    /// </summary>
    bool isSend;
    /// <summary>
    /// Counts the requests sent during the current hold and picks the next wait.
    /// </summary>
    int count;
    void Update()
    {
        if (isPress)
        {
            Click();
        }
    }
}
