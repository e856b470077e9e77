/*
 * Drives the pet growth panel. Invalidate redraws the experience gauge, the six stat rows, the
 * feed stock labels and the evolution cost from the given pet. Successful feed replies call
 * Invalidate again through the selection window, so the view follows the updated pet. Feeding
 * takes two paths: holding a feed button sets flags that Update turns into one UpgradePet request
 * at a time, faster the longer it is held, while the max buttons send a single request sized to
 * fill the gauge. Once experience is full, the evolve button sends EvolutePet, which swaps the
 * pet's id and resets its experience. Invalidate calls Init and sets the pet the other members
 * read, so it must run first.
 */
using Script.Data.Enum;
using UnityEngine;
using Sfs2X.Entities.Data;
using CodeStage.AntiCheat.ObscuredTypes;

public class PetEvolutionSlot : MonoBehaviour
{
    private UISliderExtention expGage;
    private UILabel expLab;

    private UILabel normalLab;
    private UILabel rareLab;

    private GoodPointSlot goodPoint;
    /// <summary>
    /// Six stat rows in the fixed order HP, Att, Dex, Hit, Avoid, Speed, which matches the indices
    /// the feed replies pass to PlayEffect; Init fills them from the children BuffStat/0 to
    /// BuffStat/5.
    /// </summary>
    private PetBuffStatSlot[] petBuffStatSlot = new PetBuffStatSlot[6];

    /// <summary>
    /// Item records of the two feed kinds, looked up once in Init; their GetItemCount drives the
    /// labels, the masks and the feed limits.
    /// </summary>
    private ItemInfoData normalFeed;
    private ItemInfoData rareFeed;


    private GameObject bottomObj;
    private GameObject normalFeedMask;
    private GameObject rareFeedMask;
    private GameObject evolutionBtnMask;
    private GameObject gaugeEffectObj;

    /// <summary>
    /// Pet last passed to Invalidate; every button handler and Update reads or changes it.
    /// </summary>
    private Pet mPet;
    private bool init;

    /// <summary>
    /// Hold-to-feed state. isPress is true while a feed button is held, and isSend while an
    /// UpgradePet request waits for its reply. isNormalFeed picks the feed kind, clickTimer is the
    /// unscaled time after which the next request may go out, and count is how many requests this
    /// hold has sent.
    /// </summary>
    private bool isPress;
    private bool isSend;
    private bool isNormalFeed;
    private float clickTimer;
    private int count;

    /// <summary>
    /// Runs once; later calls return at the guard. Each Find path must exist under this object, or
    /// GetComponent on the missing child throws.
    /// </summary>
    public void Init()
    {
        if (init)
            return;

        init = true;

        Transform t = transform;

        for (int i = 0; i < 6; i++)
            petBuffStatSlot[i] = t.Find(string.Format("BuffStat/{0}", i)).GetComponent<PetBuffStatSlot>();

        expGage = t.Find("Exp/Gage").GetComponent<UISliderExtention>();
        expLab = t.Find("Exp/Gage/Label").GetComponent<UILabel>();

        bottomObj = t.Find("Bottom").gameObject;
        evolutionBtnMask = bottomObj.transform.Find("EvolutionBtn/Button/Mask").gameObject;


        normalFeedMask = t.Find("Feed/Max/Normal").gameObject;
        rareFeedMask = t.Find("Feed/Max/Rare").gameObject;

        goodPoint = t.Find("Bottom/GoodPoint").GetComponent<GoodPointSlot>();

        normalLab = t.Find("Feed/GoodPoint0/Label").GetComponent<UILabel>();
        rareLab = t.Find("Feed/GoodPoint1/Label").GetComponent<UILabel>();

        gaugeEffectObj = t.Find("Exp/ExpEffect").gameObject;

        normalFeed = ItemDataHelper.Instance.GetItemData(eItemType.PetFeed, Constant.ToInt(ePetFeed.Nomal));
        rareFeed = ItemDataHelper.Instance.GetItemData(eItemType.PetFeed, Constant.ToInt(ePetFeed.Rare));
    }

    public void Invalidate(Pet pet)
    {
        Init();

        mPet = pet;

        for (int i = 0; i < 6; i++)
            petBuffStatSlot[i].Invalidate(pet);

        

        // The cast keeps the division in floating point. For example, totalExp 450 and MaxExpNomal
        // 600 give a gauge of 0.75 and a label ending in 75%, while 600 of 600 gives 100 and
        // unlocks evolving.
        float percent = (float)pet.totalExp / pet.MaxExpNomal * 100;
        expGage.value = (float)pet.totalExp / pet.MaxExpNomal;
        expLab.text = string.Format("{0} {1:0.##}%", LocalizationData.Instance.GetWord(90212), percent);

        // The evolve button stays masked until experience reaches the maximum.
        evolutionBtnMask.SetActive(percent < 100);

        // A full gauge masks both feeds because no more experience can be taken; otherwise each
        // feed is masked only when none is owned.
        if (percent >= 100)
        {
            normalFeedMask.SetActive(true);
            rareFeedMask.SetActive(true);
        }
        else
        {
            normalFeedMask.SetActive(normalFeed.GetItemCount() == 0);
            rareFeedMask.SetActive(rareFeed.GetItemCount() == 0);
        }

        // Mythic pets get no bottom area, so the evolve button and its cost are hidden.
        if (pet.curGrade == GradeGlobalType.Mythic) bottomObj.SetActive(false);
        else bottomObj.SetActive(true);

        setFeed();

        // Shows the cost from GetEvolutionCoin in the Shekel currency slot.
        goodPoint.Invalidate(Constant.ToInt(GoodsPointType.Shekel), pet.GetEvolutionCoin(), true, "ui_icon_money_gold");
    }

    /// <summary>
    /// Flips the global feed choice and refreshes the stock labels; the hold path uses isNormalFeed
    /// as set by the press handlers.
    /// </summary>
    public void FeedButton()
    {
        Globals.isNormalFeed = !Globals.isNormalFeed;
        setFeed();
    }

    /// <summary>
    /// Writes the current stock of both feeds into their labels.
    /// </summary>
    private void setFeed()
    {
        normalLab.text = normalFeed.GetItemCount().ToString();
        rareLab.text = rareFeed.GetItemCount().ToString();
    }

    /// <summary>
    /// When HaveGoodsPointAndShopPopup returns false, the click ends and nothing is sent.
    /// </summary>
    public void EvolutionButton()
    {
        if (!GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.Segel, mPet.GetEvolutionCoin()))
            return;

        // Fight power is saved before the request, so ShowFightPointChange in the popup callback
        // can show what evolving changed.
        GameDataManager.Instance.SaveBeforeFightPoint();

        SFSObject packet = SFSObject.NewInstance();
        // Key 1 carries the pet's network id; the reply carries the new pet id under 1 and the new
        // currency total under 2.
        packet.PutInt("1", (int)mPet.NetID);
        Protocol.EvolutePet.Send(packet, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
            if (isSuccess)
            {
                // The ids from before and after SetId are both handed to the obtain popup.
                int beforeID = (int)mPet.ID;
                mPet.SetId(sfsObject.GetInt("1"));
                // Evolving starts the pet's experience over at zero.
                mPet.totalExp = 0;
                int afterID = (int)mPet.ID;

                GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, sfsObject.GetInt("2"));

                BaseUIManager<PetSelectionUIManager>.Instance.petSelectionWindow.ShowWindow(mPet);
                BaseUIManager<HeroUIManager>.Instance.window.PetRefrash(false);
                // The quest point, the fight-power change and the achievement unlock run only from
                // the popup's callback, after the result has been shown.
                BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Evolution, mPet, (int)mPet.curGrade,
                    delegate ()
                    {
                        QuestDataHelper.Instance.AddQuestPoint(QuestType.PetEvolution, 1);
                        GameDataManager.Instance.ShowFightPointChange(true);

                        AchievementManager.Instance.UnlockAchievement(AchievementManager.AchievementList.Evolute_pet.GetAchievementID());
                    }, beforeID, afterID);
            }
        });
    }

    /// <summary>
    /// Turns a held feed button into a stream of single-feed requests. A request goes out only
    /// while the button is held, the timer has passed and no reply is pending. The first request
    /// goes out at once, the second 1 s later, the third after 0.5 s and the fourth after 0.3 s.
    /// The fourth send no longer moves clickTimer, so each later request goes out on the first
    /// frame after the previous reply.
    /// </summary>
    private void Update()
    {
        if (isPress && Time.unscaledTime > clickTimer && !isSend)
        {
            if (count == 0)
                clickTimer = Time.unscaledTime + 1f;
            else if (count == 1)
                clickTimer = Time.unscaledTime + 0.5f;
            else if (count == 2)
                clickTimer = Time.unscaledTime + 0.3f;



            // Each stop check clears isPress, so the player must press again to resume.
            if (mPet.totalExp >= mPet.MaxExpNomal)
            {
                isPress = false;
                return;
            }

            if (isNormalFeed)
            {
                if (normalFeed.GetItemCount() <= 0)
                {
                    isPress = false;
                    return;
                }
            }
            else
            {
                if (rareFeed.GetItemCount() <= 0)
                {
                    isPress = false;
                    return;
                }
            }

            // The feed kind goes on the wire as 1 for normal and 2 for rare; key 3 is the feed
            // count, which is always 1 on this path.
            byte foodType = isNormalFeed ? (byte)1 : (byte)2;


            SFSObject packet = SFSObject.NewInstance();
            packet.PutInt("1", (int)mPet.NetID);
            packet.PutByte("2", foodType);
            packet.PutInt("3", 1);

            // isSend is set before Send, so later frames skip this block until the reply clears
            // it.
            isSend = true;
            count++;
            Protocol.UpgradePet.Send(packet, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
                if (isSuccess)
                {
                    float amount = 0f;

                    // The copy keeps the pet's stats from before Renew applies the server update.
                    // Each EqualsStat then compares old with current values and returns the
                    // difference through amount, and a row plays its effect only when its stat
                    // changed.
                    Pet beforeStat = mPet.DeepCopy();

                    var updata = new GameUpdateData(sfsObject.GetSFSObject("1"));
                    updata.Renew();

                    petBuffStatSlot[0].PlayEffect(!beforeStat.EqualsStat(E_StatType.HP, mPet, out amount), amount);
                    petBuffStatSlot[1].PlayEffect(!beforeStat.EqualsStat(E_StatType.Att, mPet, out amount), amount);
                    petBuffStatSlot[2].PlayEffect(!beforeStat.EqualsStat(E_StatType.Dex, mPet, out amount), amount);
                    petBuffStatSlot[3].PlayEffect(!beforeStat.EqualsStat(E_StatType.Hit, mPet, out amount), amount);
                    petBuffStatSlot[4].PlayEffect(!beforeStat.EqualsStat(E_StatType.Avoid, mPet, out amount), amount);
                    petBuffStatSlot[5].PlayEffect(!beforeStat.EqualsStat(E_StatType.Speed, mPet, out amount), amount);


                    // Redraws the panel through the selection window's slot with the updated pet.
                    BaseUIManager<PetSelectionUIManager>.Instance.petSelectionWindow.petEvolutionSlot.Invalidate(mPet);

                    // Ends the hold once this feed fills the gauge.
                    if (mPet.totalExp >= mPet.MaxExpNomal)
                        isPress = false;


                    // Turning the effect off and on restarts it, because SetActive(true) on an
                    // already active object does nothing.
                    gaugeEffectObj.SetActive(false);
                    gaugeEffectObj.SetActive(true);

                    isSend = false;
                }
                else
                {
                    // On failure the server error is looked up and both flags are cleared, which
                    // ends the hold.
                    LocalizationData.Instance.GetSeverErrorToString(code, result);
                    isPress = false;
                    isSend = false;
                }
            });


        }
    }

    public void PressNormalFeed()
    {
        // Starts a hold with normal feed; count resets so the timing starts again at the 1 s step.
        isPress = true;
        isNormalFeed = true;
        count = 0;
    }

    public void PressRareFeed()
    {
        isPress = true;
        isNormalFeed = false;
        count = 0;
    }

    /// <summary>
    /// Ending the hold zeroes clickTimer, so the next press sends on its first frame.
    /// </summary>
    public void ReleaseFeed()
    {
        isPress = false;
        clickTimer = 0f;
    }

    /// <summary>
    /// Opens the shortcut popup for pet-feed item 2, looked up fresh rather than through rareFeed.
    /// </summary>
    public void RareFeedIconButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(ItemDataHelper.Instance.GetItemData(eItemType.PetFeed, 2));
    }

    public void NormalFeedIconButtonClick()
    {
        BaseUIManager<PopupUIManager>.Instance.shortcutWindow.ShowWindow(ItemDataHelper.Instance.GetItemData(eItemType.PetFeed, 1));
    }

    /// <summary>
    /// Sends one normal-feed request sized to fill the gauge, capped by stock. The count needed is
    /// needExp divided by the exp per feed, rounded up. With needExp 250 and PET_EXP 100, 250/100
    /// gives 2 with 50 left over, so maxValue is 3. Owning 5 feeds sends 3; owning 2 sends 2.
    /// </summary>
    public void NormalFeedMaxButton()
    {
        if (normalFeed.GetItemCount() == 0)
            return;

        int needExp = mPet.MaxExpNomal - mPet.totalExp;

        if (needExp == 0)
            return;

        int maxValue = needExp / BasisType.PET_EXP.GetInt();

        if (needExp % BasisType.PET_EXP.GetInt() > 0)
            maxValue++;

        int amount = 0;

        if (normalFeed.GetItemCount() >= maxValue)
            amount = maxValue;
        else
            amount = normalFeed.GetItemCount();

        if (amount == 0)
            return;

        SFSObject packet = SFSObject.NewInstance();
        packet.PutInt("1", (int)mPet.NetID);
        packet.PutByte("2", 1);
        packet.PutInt("3", amount);
        Protocol.UpgradePet.Send(packet, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
            if (isSuccess)
            {
                float amount_t = 0f;

                // The same before-and-after stat comparison as in Update.
                Pet beforeStat = mPet.DeepCopy();

                var updata = new GameUpdateData(sfsObject.GetSFSObject("1"));
                updata.Renew();

                petBuffStatSlot[0].PlayEffect(!beforeStat.EqualsStat(E_StatType.HP , mPet, out amount_t),amount_t);
                petBuffStatSlot[1].PlayEffect(!beforeStat.EqualsStat(E_StatType.Att, mPet, out amount_t),amount_t);
                petBuffStatSlot[2].PlayEffect(!beforeStat.EqualsStat(E_StatType.Dex, mPet, out amount_t), amount_t);
                petBuffStatSlot[3].PlayEffect(!beforeStat.EqualsStat(E_StatType.Hit, mPet, out amount_t), amount_t);
                petBuffStatSlot[4].PlayEffect(!beforeStat.EqualsStat(E_StatType.Avoid, mPet, out amount_t), amount_t);
                petBuffStatSlot[5].PlayEffect(!beforeStat.EqualsStat(E_StatType.Speed, mPet, out amount_t), amount_t);


                BaseUIManager<PetSelectionUIManager>.Instance.petSelectionWindow.petEvolutionSlot.Invalidate(mPet);

                gaugeEffectObj.SetActive(false);
                gaugeEffectObj.SetActive(true);
            }
        });
    }

    /// <summary>
    /// Rare-feed counterpart of NormalFeedMaxButton: the same rounded-up count, capped by rare
    /// stock and sent with feed kind 2.
    /// </summary>
    public void RareFeedMaxButton()
    {
        if (rareFeed.GetItemCount() == 0)
            return;

        int needExp = mPet.MaxExpNomal - mPet.totalExp;

        if (needExp == 0)
            return;

        int maxValue = needExp / BasisType.PET_EXP.GetInt();

        if (needExp % BasisType.PET_EXP.GetInt() > 0)
            maxValue++;

        int amount = 0;

        if (rareFeed.GetItemCount() >= maxValue)
            amount = maxValue;
        else
            amount = rareFeed.GetItemCount();

        SFSObject packet = SFSObject.NewInstance();
        packet.PutInt("1", (int)mPet.NetID);
        packet.PutByte("2", 2);
        packet.PutInt("3", amount);
        Protocol.UpgradePet.Send(packet, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
            if (isSuccess)
            {
                float amount_t = 0f;

                Pet beforeStat = mPet.DeepCopy();

                var updata = new GameUpdateData(sfsObject.GetSFSObject("1"));
                updata.Renew();

                petBuffStatSlot[0].PlayEffect(!beforeStat.EqualsStat(E_StatType.HP, mPet, out amount_t), amount_t);
                petBuffStatSlot[1].PlayEffect(!beforeStat.EqualsStat(E_StatType.Att, mPet, out amount_t), amount_t);
                petBuffStatSlot[2].PlayEffect(!beforeStat.EqualsStat(E_StatType.Dex, mPet, out amount_t), amount_t);
                petBuffStatSlot[3].PlayEffect(!beforeStat.EqualsStat(E_StatType.Hit, mPet, out amount_t), amount_t);
                petBuffStatSlot[4].PlayEffect(!beforeStat.EqualsStat(E_StatType.Avoid, mPet, out amount_t), amount_t);
                petBuffStatSlot[5].PlayEffect(!beforeStat.EqualsStat(E_StatType.Speed, mPet, out amount_t), amount_t);


                BaseUIManager<PetSelectionUIManager>.Instance.petSelectionWindow.petEvolutionSlot.Invalidate(mPet);

                gaugeEffectObj.SetActive(false);
                gaugeEffectObj.SetActive(true);
            }
        });
    }
}
