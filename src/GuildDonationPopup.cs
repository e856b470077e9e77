/*
 * Lets a guild member donate currency at one of four fixed tiers, in return for guild points and
 * an energy reward, up to a maximum count. RenewWindow builds the four tiers from configuration,
 * asks the server for the current donation count, and redraws when it arrives. Costs and energy
 * rewards are scaled by event multipliers on every draw and again when a donation is checked.
 * While a request is pending, buttonLock blocks closing and further donations. A successful reply
 * adds to the guild window's points and experience and raises the local count.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;


public class GuildDonationPopup : MonoBehaviour
{
    UILabel donateLab;
    DonateSlot[] donateSlot = new DonateSlot[4];

    LocalizeHelper localHelper;
    /// <summary>
    /// View references for one donation row, found under its transform.
    /// </summary>
    public class DonateSlot
    {
        public UITexture iconTex;
        public UILabel nameLab;
        public UILabel rewardLab;
        public GameObject donateBtnMaskObj;

        public DonateSlot(Transform t)
        {
            iconTex = t.Find("Icon/Icon").GetComponent<UITexture>();
            nameLab = t.Find("Label").GetComponent<UILabel>();
            rewardLab = t.Find("Reward").GetComponent<UILabel>();
            donateBtnMaskObj = t.Find("DonateBtn/Mask").gameObject;
        }
    }

    public class DonateData
    {
        public int reqId;
        public int reqCount;
        public int rewardPoint;
        public int rewardEnergy;

        public DonateData(int id, int count, int point, int energy)
        {
            reqId = id;
            reqCount = count;
            rewardPoint = point;
            rewardEnergy = energy;
        }

        /// <summary>
        /// A reqId of 49001 maps to Segel and any other id maps to Ruby; the result picks which
        /// balance is checked.
        /// </summary>
        public RewardDataType GetReqType()
        {
            if (reqId == 49001)
                return RewardDataType.Segel;
            else
                return RewardDataType.Ruby;
        }
    }

    DonateData[] donateData = new DonateData[4];
    int currentDonationCount;

    bool buttonLock;

    public void Init()
    {
        Transform tr = transform;
        donateLab = tr.Find("Inner1/Count").GetComponent<UILabel>();

        for (int i = 0; i < 4; ++i)
        {
            donateSlot[i] = new DonateSlot(tr.Find(string.Format("Inner2/Grid/{0}", i)));
        }

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);

        RenewWindow();
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    private void RenewWindow()
    {
        for (int i = 0; i < 4; ++i)
        {
            // Slots 0 and 1 require item 49001, and slots 2 and 3 require item 49002.
            int id = (i == 0 || i == 1) ? 49001 : 49002;
            // Configuration entries are 1-based, so slot i reads entry i + 1.
            int count = BasisType.GUILD_CONTRIBUTE_BUY_GOODS.GetInt(i + 1);
            int point = BasisType.GUILD_DONATION_POINT.GetInt(i + 1);
            int energy = BasisType.GUILD_CONTRIBUTE_REWARD.GetInt(i + 1);

            donateData[i] = new DonateData(id, count, point, energy);
        }

        Protocol.GetGuildContributeInfo.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // The server sends the count as a byte.
                currentDonationCount = sfsObject.GetByte("1");
                Invalidate();
            }
        });
    }

    private void Invalidate()
    {
        // The header shows the current count against GUILD_DONATE_MAX.
        donateLab.text = string.Format("{0}: {1}/[FFD400]{2}[-]", localHelper.GetWord(0), currentDonationCount, BasisType.GUILD_DONATE_MAX.GetInt());

        for (int i = 0; i < 4; ++i)
        {
            donateSlot[i].iconTex.ItemIcon(donateData[i].reqId);
            // The cost is the base count times the discount multiplier, truncated to an int: 15 at
            // 0.5 shows 7. DonateButtonClick checks the same product.
            donateSlot[i].nameLab.text = string.Format(localHelper.GetWord(1), (int)(donateData[i].reqCount * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Guild_Donation_Discount)), LocalizationData.Instance.GetWord(donateData[i].reqId));
            // Only the energy reward is scaled; the point reward is shown as configured.
            donateSlot[i].rewardLab.text = string.Format(localHelper.GetWord(2), donateData[i].rewardPoint, (int)(donateData[i].rewardEnergy * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Guild_Donation_Reward)));
            // Once the count reaches GUILD_DONATE_MAX, every slot's button is masked.
            donateSlot[i].donateBtnMaskObj.SetActive(currentDonationCount >= BasisType.GUILD_DONATE_MAX.GetInt());
        }
    }

    public void CloseButtonClick() //NGUI EventDelegate
    {
        if (buttonLock) return;

        HideWindow();
    }

    public void DonateButtonClick(string _index) //NGUI EventDelegate
    {
        if (buttonLock) return;

        int index = int.Parse(_index);
        // Returns before locking if the player lacks the discounted amount; the helper handles any
        // shop popup.
        if (!GameDataManager.Instance.HaveGoodsPointAndShopPopup(donateData[index].GetReqType(), (int)(donateData[index].reqCount * EventDataHelper.Instance.GetActionSpecialEventFloat(GameEventType.Guild_Donation_Discount)))) return;

        buttonLock = true;

        ISFSObject sendObject = SFSObject.NewInstance();
        // The tier is sent 1-based, matching the configuration index.
        sendObject.PutByte("1", (byte)(index + 1));
        Protocol.GuildContribute.Send(sendObject, (isSuccess, sfsObject, code, result) =>
        {
            // A failed reply only releases the lock; a successful one adds points, raises
            // the count and releases the lock.
            if (!isSuccess || sfsObject == null)
            {
                buttonLock = false;
                return;
            }

            if (sfsObject.ContainsKey("1"))
            {
                // When the reply holds an update object, it is applied and a reward popup is
                // shown.
                GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
                gameUpdateData.Renew();
                gameUpdateData.ShowRewardPopup(false);
            }

            // Adds the unscaled reward point to the guild window's cached points and experience,
            // then redraws that panel.
            BaseUIManager<GuildUIManager>.Instance.guildWindow.guildInfoData.point += donateData[index].rewardPoint;
            BaseUIManager<GuildUIManager>.Instance.guildWindow.guildInfoData.RenewExp(donateData[index].rewardPoint);

            BaseUIManager<GuildUIManager>.Instance.guildWindow.Invalidate_GuildInfo();
            // The count is raised locally instead of refetched, so the masks update at once.
            currentDonationCount++;
            Invalidate();

            buttonLock = false;
        });
    }
}
