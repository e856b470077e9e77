/*
 * Holds client-side player state as a lazily created singleton and wraps the checks, popups and
 * server requests that act on it. Inventory space checks lead into InvenBuy, which prices a slot
 * expansion, confirms it with the player, sends AddInvenSlot and then takes the new MaxCount from
 * the reply. Currency reads and writes go through GetGoodsPoint and SetGoodsPoint, which split
 * storage between userInfo and GameKeyManager and warn when a balance nears its cap. Other regions
 * track per-mode team data, dia fund and seven-day card rewards, notice URLs kept in PlayerPrefs,
 * in-game buffs, dispatch slots and a pending training choice, several of them refreshed from
 * server replies keyed by short strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Script.Data.Enum;
using CodeStage.AntiCheat.ObscuredTypes;
using Sfs2X.Entities.Data;
using SealServerCommon.DataWraper;
using UnityEngine;

using SealServerCommon.DataWraper.Friend;

[Serializable]
public class GameDataManager
{
    #region Instance
    /// <summary>
    /// The shared instance. The constructor overwrites it, so the GameDataManager built most
    /// recently is the one Instance returns.
    /// </summary>
    private static GameDataManager instance = null;

    /// <summary>
    /// Registers itself as the singleton on construction. Creating a second object replaces the
    /// first as the value seen by Instance and IsInatance.
    /// </summary>
    public GameDataManager()
    {
        instance = this;
    }

    /// <summary>
    /// Lets callers test for an existing instance without triggering the lazy creation in Instance.
    /// </summary>
    public static bool IsInatance => instance != null;

    public static GameDataManager Instance
    {
        get
        {
            // Creates the object on first access. The constructor already stores it in instance,
            // so this assignment stores the same object again.
            if (instance == null)
                instance = new GameDataManager();

            return instance;
        }
    }
    #endregion

    #region Inventory
    /// <summary>
    /// Returns false when the requested kind of inventory has no room for num more entries. AllItem
    /// checks hero, equipment and pet in that order and stops at the first full one. Any other type
    /// falls through to true. With isInProcess set, a full inventory also shows a popup: if
    /// MaxCount already equals that kind's INVENTORY_MAX entry, so no more space can be bought, a
    /// select window offers GoInven; otherwise the inventory-full notice popup appears. Passing
    /// false checks silently.
    /// </summary>
    public bool CheckInvenSpace(RewardDataType type, int num = 1, bool isInProcess = true)
    {
        if (type == RewardDataType.Hero || type == RewardDataType.AllItem)
        {
            if (!HeroDataHelper.Instance.IsSpace(num))
            {
                if (isInProcess)
                {
                    // BuyTypeToInt turns the kind into the 1/2/3 index used to look up that kind's
                    // own INVENTORY_MAX row.
                    if (HeroDataHelper.Instance.MaxCount == BasisType.INVENTORY_MAX.GetInt(BuyTypeToInt(RewardDataType.Hero)))
                    {
                        BasisPopupUIManager.Instance.selectWindow.ShowPopup(84923, (bool isYes) =>
                        {
                            if (isYes)
                            {
                                GoInven(RewardDataType.Hero);
                            }
                        }, 85389);
                    }
                    else
                    {
                        PopupUIManager.Instance.invenFullNotiPopup.ShowPopup(RewardDataType.Hero);
                    }
                }

                // Returning here means that, for AllItem, the equipment and pet checks never run
                // once heroes are full.
                return false;
            }
        }

        if (type == RewardDataType.Equipment || type == RewardDataType.AllItem)
        {
            if (!EquipmentDataHelper.Instance.IsSpace(num))
            {
                if (isInProcess)
                {
                    if (EquipmentDataHelper.Instance.MaxCount == BasisType.INVENTORY_MAX.GetInt(BuyTypeToInt(RewardDataType.Equipment)))
                    {
                        BasisPopupUIManager.Instance.selectWindow.ShowPopup(84924, (bool isYes) =>
                        {
                            if (isYes)
                            {
                                GoInven(RewardDataType.Equipment);
                            }
                        }, 85389);
                    }
                    else
                    {
                        PopupUIManager.Instance.invenFullNotiPopup.ShowPopup(RewardDataType.Equipment);
                    }
                }

                return false;
            }
        }

        if (type == RewardDataType.Pet || type == RewardDataType.AllItem)
        {
            if (!PetDataHelper.Instance.IsSpace(num))
            {
                if (isInProcess)
                {
                    if (PetDataHelper.Instance.MaxCount == BasisType.INVENTORY_MAX.GetInt(BuyTypeToInt(RewardDataType.Pet)))
                    {
                        BasisPopupUIManager.Instance.selectWindow.ShowPopup(90008, (bool isYes) =>
                        {
                            if (isYes)
                            {
                                GoInven(RewardDataType.Pet);
                            }
                        }, 85389);
                    }
                    else
                    {
                        PopupUIManager.Instance.invenFullNotiPopup.ShowPopup(RewardDataType.Pet);
                    }
                }

                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Navigates to the inventory screen for the given kind. Inside battle it hands an OnUIType to
    /// BattleUIManager.GoTown. Outside battle it clears UI through DestroyUIForGoShortcut and jumps
    /// through the "Hero" shortcut. It then opens the inventory window for equipment, or switches
    /// to the pet tab for pets. Types other than hero, equipment and pet do nothing in battle;
    /// outside battle they only get the UI reset.
    /// </summary>
    public void GoInven(RewardDataType type)
    {
        if (BattleUIManager.IsInatance)
        {
            switch (type)
            {
                case RewardDataType.Hero:
                    BattleUIManager.Instance.GoTown(OnUIType.Hero);
                    break;
                case RewardDataType.Equipment:
                    BattleUIManager.Instance.GoTown(OnUIType.Equipment);
                    break;
                case RewardDataType.Pet:
                    BattleUIManager.Instance.GoTown(OnUIType.Pet);
                    break;
            }
        }
        else
        {
            Extensions.DestroyUIForGoShortcut();
            switch (type)
            {
                case RewardDataType.Hero:
                    Extensions.GoShortcut("Hero");
                    break;
                case RewardDataType.Equipment:
                    // Equipment and pets go through the same hero shortcut as heroes, and the
                    // extra call that follows picks their own view.
                    Extensions.GoShortcut("Hero");
                    InventoryUIManager.Instance.inventoryWindow.ShowWindow();
                    break;
                case RewardDataType.Pet:
                    Extensions.GoShortcut("Hero");
                    HeroUIManager.Instance.window.PetTabButton();
                    break;
            }
        }
    }

    /// <summary>
    /// Offers one slot expansion for the given inventory kind and buys it from the server if the
    /// player accepts. At the INVENTORY_MAX cap it only shows a message and returns. The price
    /// grows with earlier expansions. buyCount is how many INVENTORY_ADD_COUNT steps MaxCount sits
    /// above the kind's base maximum, and ruby = start price + step price * buyCount. For example,
    /// base 100, MaxCount 120 and step 10 give buyCount 2; with a start of 50 and a step price of
    /// 20 the cost is 90 rubies. callBack runs only after a successful purchase.
    /// </summary>
    public void InvenBuy(RewardDataType type, Action callBack = null)
    {
        int ruby = 0;
        int buyCount = 0;
        PopupData popup = null;
        switch (type)
        {
            case RewardDataType.Hero:
                if (HeroDataHelper.Instance.MaxCount == BasisType.INVENTORY_MAX.GetInt(BuyTypeToInt(type)))
                {
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85390);
                    return;
                }
                // Integer division, so a MaxCount that is not a whole number of steps above the
                // base rounds the count down.
                buyCount = (HeroDataHelper.Instance.MaxCount - BasisType.HERO_INVEN_MAX.GetInt()) / BasisType.INVENTORY_ADD_COUNT.GetInt(BuyTypeToInt(type));
                ruby = BasisType.INVENTORY_SATART_RUBY.GetInt(BuyTypeToInt(type)) + BasisType.INVENTORY_ADD_RUBY.GetInt(BuyTypeToInt(type)) * buyCount;
                popup = LocalizationData.Instance.GetPopupWord(90005);
                break;

            case RewardDataType.Equipment:
                if (EquipmentDataHelper.Instance.MaxCount == BasisType.INVENTORY_MAX.GetInt(BuyTypeToInt(type)))
                {
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85390);
                    return;
                }
                buyCount = (EquipmentDataHelper.Instance.MaxCount - BasisType.EQUIP_INVEN_MAX.GetInt()) / BasisType.INVENTORY_ADD_COUNT.GetInt(BuyTypeToInt(type));
                ruby = BasisType.INVENTORY_SATART_RUBY.GetInt(BuyTypeToInt(type)) + BasisType.INVENTORY_ADD_RUBY.GetInt(BuyTypeToInt(type)) * buyCount;
                popup = LocalizationData.Instance.GetPopupWord(90007);
                break;

            case RewardDataType.Pet:
                if (PetDataHelper.Instance.MaxCount == BasisType.INVENTORY_MAX.GetInt(BuyTypeToInt(type)))
                {
                    BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85390);
                    return;
                }
                buyCount = (PetDataHelper.Instance.MaxCount - BasisType.PET_INVEN_MAX.GetInt()) / BasisType.INVENTORY_ADD_COUNT.GetInt(BuyTypeToInt(type));
                ruby = BasisType.INVENTORY_SATART_RUBY.GetInt(BuyTypeToInt(type)) + BasisType.INVENTORY_ADD_RUBY.GetInt(BuyTypeToInt(type)) * buyCount;
                popup = LocalizationData.Instance.GetPopupWord(90006);
                break;
        }

        // The cost is shown as a ruby reward entry with id 0. The popup's info text receives the
        // step size as its format argument.
        RewardSimpleData costData = RewardSimpleData.GetRewardData(RewardDataType.Ruby, 0, ruby);
        string noticeString = string.Format(popup.info, BasisType.INVENTORY_ADD_COUNT.GetInt(BuyTypeToInt(type)));
        PopupUIManager.Instance.directBuyWindow.ShowWindow(costData, popup.title, noticeString, (bool isYes) =>
        {
            if (!isYes)
            {
                return;
            }

            // Key "1" carries the inventory kind as its 1/2/3 byte. The new size comes back from
            // the server rather than being computed locally.
            SFSObject sendData = SFSObject.NewInstance();
            sendData.PutByte("1", (byte)BuyTypeToInt(type));
            Protocol.AddInvenSlot.Send(sendData, (isSuccess, sfsObject, code, result) =>
            {
                if (!isSuccess)
                    return;
                string directString = string.Empty;
                switch (type)
                {
                    case RewardDataType.Hero:
                        // The message is built from the old MaxCount before the server's value
                        // from key "2" overwrites it, so it reads old -> old + step. Swapping the
                        // two lines would make it read new -> new + step.
                        directString = $"{LocalizationData.Instance.GetWord(85386)} {HeroDataHelper.Instance.MaxCount} -> {HeroDataHelper.Instance.MaxCount + BasisType.INVENTORY_ADD_COUNT.GetInt(BuyTypeToInt(type))}";
                        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(directString);
                        HeroDataHelper.Instance.MaxCount = sfsObject.GetInt("2");
                        break;

                    case RewardDataType.Equipment:
                        directString = $"{LocalizationData.Instance.GetWord(85387)} {EquipmentDataHelper.Instance.MaxCount} -> {EquipmentDataHelper.Instance.MaxCount + BasisType.INVENTORY_ADD_COUNT.GetInt(BuyTypeToInt(type))}";
                        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(directString);
                        EquipmentDataHelper.Instance.MaxCount = sfsObject.GetInt("2");
                        break;

                    case RewardDataType.Pet:
                        directString = $"{LocalizationData.Instance.GetWord(85388)} {PetDataHelper.Instance.MaxCount} -> {PetDataHelper.Instance.MaxCount + BasisType.INVENTORY_ADD_COUNT.GetInt(BuyTypeToInt(type))}";
                        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(directString);
                        PetDataHelper.Instance.MaxCount = sfsObject.GetInt("2");
                        break;
                }

                // Key "3", when present, holds further game state, which is applied with
                // Renew(false) before the callback runs.
                if (sfsObject.ContainsKey("3"))
                {
                    GameUpdateData data = new GameUpdateData(sfsObject.GetSFSObject("3"));
                    data.Renew(false);
                }

                callBack?.Invoke();
            });
        });
    }

    /// <summary>
    /// Maps an inventory kind to the index shared by the AddInvenSlot request byte and the
    /// BasisType table lookups: hero 1, equipment 2, pet 3. Any other type falls back to 1, the
    /// hero entry.
    /// </summary>
    int BuyTypeToInt(RewardDataType type)
    {
        switch (type)
        {
            case RewardDataType.Hero:
                return 1;

            case RewardDataType.Equipment:
                return 2;

            case RewardDataType.Pet:
                return 3;

            default:
                return 1;
        }
    }
    #endregion

    #region 재화
    /// <summary>
    /// Items are checked by count through HaveItemCountAndShowPopup, where isSimpleNoti picks the
    /// popup style. Every other reward type is treated as a currency and checked against its
    /// balance, and isSimpleNoti is ignored on that path.
    /// </summary>
    public bool HaveGoodsCountAndShowPopup(RewardSimpleData data, bool isSimpleNoti = false)
    {
        if (data.type == RewardDataType.Item)
            return HaveItemCountAndShowPopup(data.RewardId, data.count, isSimpleNoti);
        else
            return HaveGoodsPointAndShopPopup(data.type, data.count);
    }

    /// <summary>
    /// Compares the balance from the RewardDataType overload of GetGoodsPoint with amount. When the
    /// balance is short it shows that currency's shortage popup and returns false. Types without a
    /// balance read 0, so any positive amount fails for them.
    /// </summary>
    public bool HaveGoodsPointAndShopPopup(RewardDataType type, int amount)
    {
        int goodsPoint = GetGoodsPoint(type);
        if (goodsPoint < amount)
        {
            int indexNum = GetShortagePopupIndexFromGoodsType(type);
            BasisPopupUIManager.Instance.ShowMessagePopup(indexNum);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Item tickets are compared with the held item count and fail silently, with no popup. Every
    /// other ticket type is mapped to a GoodsPointType and checked with HaveGoodsPointAndShowPopup,
    /// which does show the shortage popup. A held amount equal to the ticket cost passes on both
    /// paths.
    /// </summary>
    public bool CheckDungeonEnterTicket(DungeonInfo info)
    {
        if (info.ticketType == RewardDataType.Item)
        {
            ItemInfoData data = ItemDataHelper.Instance.GetItemData(info.ticketIndex);
            int item = data.GetItemCount();
            if (item < info.Ticket)
            {
                return false;
            }
        }
        else
        {
            return HaveGoodsPointAndShowPopup(
                GetGoodsTypeFromRewardType(info.ticketType),
                info.Ticket
            );
        }

        return true;
    }

    /// <summary>
    /// When the player holds fewer than count of the item, shows one of two popups and returns
    /// false. The simple form is a notice naming the item. The other form is a select window naming
    /// the item and the shortcut of its first get point. Confirming clears UI and follows that
    /// shortcut, unless CheckShortcut rejects it. Only itemGetPoint[0] is read, so that list needs
    /// at least one entry when isSimpleNoti is false.
    /// </summary>
    public bool HaveItemCountAndShowPopup(int itemId, int count, bool isSimpleNoti = false)
    {
        ItemInfoData data = ItemDataHelper.Instance.GetItemData(itemId);
        int item = data.GetItemCount();

        if (item < count)
        {
            if (isSimpleNoti)
            {
                string noticeText = string.Format(
                    LocalizationData.Instance.GetWord(110106),
                    data.Name
                );
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(noticeText);
            }
            else
            {
                string selectWindowTitle = LocalizationData.Instance.GetWord(113003);

                string shortCutName = data.itemGetPoint[0].GetShortCutName();
                string selectWindowContent = string.Format(
                    LocalizationData.Instance.GetWord(113004),
                    data.GetItemName(),
                    shortCutName
                );

                BasisPopupUIManager.Instance.selectWindow.ShowPopup(
                    selectWindowTitle,
                    selectWindowContent,
                    UIWidget.Pivot.Center,
                    (confirm) =>
                    {
                        if (confirm)
                        {
                            if (!data.itemGetPoint[0].CheckShortcut())
                                return;
                            Extensions.DestroyUIForGoShortcut();
                            data.itemGetPoint[0].GoShortcut();
                        }
                    }
                );
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Performs the same count comparison as HaveItemCountAndShowPopup, without any popup.
    /// </summary>
    public bool HaveItemCount(int itemId, int count)
    {
        ItemInfoData data = ItemDataHelper.Instance.GetItemData(itemId);
        int item = data.GetItemCount();

        return item >= count;
    }

    /// <summary>
    /// GoodsPointType counterpart of HaveGoodsPointAndShopPopup, reached from
    /// CheckDungeonEnterTicket after the reward type has been mapped.
    /// </summary>
    public bool HaveGoodsPointAndShowPopup(GoodsPointType type, int amount)
    {
        int goodsPoint = GetGoodsPoint(type);
        if (goodsPoint < amount)
        {
            int indexNum = GetShortagePopupIndexFromGoodsType(type);
            BasisPopupUIManager.Instance.ShowMessagePopup(indexNum);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Translates a reward type into the currency that stores it. Ruby and WebRuby share Dia. Any
    /// type not listed maps to None, which GetGoodsPoint reads as 0.
    /// </summary>
    public GoodsPointType GetGoodsTypeFromRewardType(RewardDataType reward)
    {
        switch (reward)
        {
            case RewardDataType.Segel:
                return GoodsPointType.Shekel;

            case RewardDataType.Ruby:
            case RewardDataType.WebRuby:
                return GoodsPointType.Dia;

            case RewardDataType.Honer:
                return GoodsPointType.Honor;

            case RewardDataType.Key:
                return GoodsPointType.Energe;

            case RewardDataType.BattlePoint:
                return GoodsPointType.DungeonPoint;

            case RewardDataType.GuildPoint:
                return GoodsPointType.GuildPoint;

            case RewardDataType.SocialPoint:
                return GoodsPointType.SocialPoint;

            case RewardDataType.Fishing:
                return GoodsPointType.FishingPoint;

            case RewardDataType.OpenWorldPoint:
                return GoodsPointType.OpenWorldPoint;
        }

        return GoodsPointType.None;
    }

    /// <summary>
    /// Picks the popup index shown when the player lacks a currency. The RewardDataType overload
    /// below returns the same index for each matching reward type, so both routes show the same
    /// message. Unlisted types give 0.
    /// </summary>
    private int GetShortagePopupIndexFromGoodsType(GoodsPointType type)
    {
        switch (type)
        {
            case GoodsPointType.Shekel:
                return 83036;

            case GoodsPointType.Dia:
                return 83056;

            case GoodsPointType.Energe:
                return 83006;

            case GoodsPointType.Honor:
                return 83041;

            case GoodsPointType.GuildPoint:
                return 83046;

            case GoodsPointType.DungeonPoint:
                return 83047;

            case GoodsPointType.SocialPoint:
                return 83048;

            case GoodsPointType.FishingPoint:
                return 83049;

            case GoodsPointType.OpenWorldPoint:
                return 84927;
        }

        return 0;
    }

    private int GetShortagePopupIndexFromGoodsType(RewardDataType type)
    {
        switch (type)
        {
            case RewardDataType.Segel:
                return 83036;

            case RewardDataType.Ruby:
            case RewardDataType.WebRuby:
                return 83056;

            case RewardDataType.Key:
                return 83006;

            case RewardDataType.Honer:
                return 83041;

            case RewardDataType.GuildPoint:
                return 83046;

            case RewardDataType.BattlePoint:
                return 83047;

            case RewardDataType.SocialPoint:
                return 83048;

            case RewardDataType.Fishing:
                return 83049;

            case RewardDataType.OpenWorldPoint:
                return 84927;
        }

        return 0;
    }

    /// <summary>
    /// Currency spent in a given shop. Only the guild, dungeon, social, fishing and open-world
    /// shops have their own point; every other shop type falls back to Dia.
    /// </summary>
    public GoodsPointType GetGoodsTypeFromShopType(ShopType type)
    {
        switch (type)
        {
            case ShopType.Guild:
                return GoodsPointType.GuildPoint;

            case ShopType.Dungeon:
                return GoodsPointType.DungeonPoint;

            case ShopType.Social:
                return GoodsPointType.SocialPoint;

            case ShopType.Fishing:
                return GoodsPointType.FishingPoint;

            case ShopType.OpenWorld:
                return GoodsPointType.OpenWorldPoint;
        }

        return GoodsPointType.Dia;
    }

    /// <summary>
    /// True only for the nine listed goods indices. Every other index is treated as not being a
    /// currency.
    /// </summary>
    public bool IsGoodsPoint(int goodsIndex)
    {
        switch (goodsIndex)
        {
            case 49001:
            case 49002:
            case 49003:
            case 49004:
            case 49009:
            case 49012:
            case 49013:
            case 49014:
            case 49070:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Reads a balance by reward type. Shekel, Ruby and the point currencies live on userInfo,
    /// while keys and honor come from GameKeyManager. Unlisted types return 0. The GoodsPointType
    /// overload below reads the same sources, so both need updating when a currency is added.
    /// </summary>
    public int GetGoodsPoint(RewardDataType type)
    {
        switch (type)
        {
            case RewardDataType.Segel: return userInfo.Shekel;
            case RewardDataType.Ruby:
            case RewardDataType.WebRuby: return userInfo.Ruby;
            case RewardDataType.Key: return GameKeyManager.Instance.GetKeyPoint();
            case RewardDataType.Honer: return GameKeyManager.Instance.GetHonorPoint();
            case RewardDataType.Fishing: return userInfo.FishingPoint;
            case RewardDataType.GuildPoint: return userInfo.GuildPoint;
            case RewardDataType.BattlePoint: return userInfo.DungeonPoint;
            case RewardDataType.SocialPoint: return userInfo.SocialPoint;
            case RewardDataType.OpenWorldPoint: return userInfo.OpenWorldPoint;
        }

        return 0;
    }

    public int GetGoodsPoint(GoodsPointType type)
    {
        switch (type)
        {
            case GoodsPointType.Shekel: return userInfo.Shekel;
            case GoodsPointType.Dia: return userInfo.Ruby;
            case GoodsPointType.Energe: return GameKeyManager.Instance.GetKeyPoint();
            case GoodsPointType.Honor: return GameKeyManager.Instance.GetHonorPoint();
            case GoodsPointType.FishingPoint: return userInfo.FishingPoint;
            case GoodsPointType.GuildPoint: return userInfo.GuildPoint;
            case GoodsPointType.DungeonPoint: return userInfo.DungeonPoint;
            case GoodsPointType.SocialPoint: return userInfo.SocialPoint;
            case GoodsPointType.OpenWorldPoint: return userInfo.OpenWorldPoint;
        }

        return 0;
    }

    /// <summary>
    /// The int overloads convert a goods index to GoodsPointType with ToEnum and defer to the typed
    /// versions.
    /// </summary>
    public int GetGoodsPoint(int goodsIndex)
    {
        return GetGoodsPoint(goodsIndex.ToEnum<GoodsPointType>());
    }

    public void AddGoodsPoint(int id, int count)
    {
        AddGoodsPoint(id.ToEnum<GoodsPointType>(), count);
    }

    /// <summary>
    /// Adds value to the current balance and stores the sum through SetGoodsPoint, so the near-cap
    /// warning still runs. A negative value subtracts, and nothing clamps the result at zero or at
    /// the maximum. Types with no storage return before any write.
    /// </summary>
    public void AddGoodsPoint(GoodsPointType type, int value)
    {
        int count = 0;
        switch (type)
        {
            case GoodsPointType.Shekel:
                count = userInfo.Shekel + value;
                break;
            case GoodsPointType.Dia:
                count = userInfo.Ruby + value;
                break;
            case GoodsPointType.Energe:
                count = GameKeyManager.Instance.GetKeyPoint() + value;
                break;
            case GoodsPointType.Honor:
                count = GameKeyManager.Instance.GetHonorPoint() + value;
                break;
            case GoodsPointType.FishingPoint:
                count = userInfo.FishingPoint + value;
                break;

            case GoodsPointType.GuildPoint:
                count = userInfo.GuildPoint + value;
                break;

            case GoodsPointType.DungeonPoint:
                count = userInfo.DungeonPoint + value;
                break;

            case GoodsPointType.SocialPoint:
                count = userInfo.SocialPoint + value;
                break;

            case GoodsPointType.OpenWorldPoint:
                count = userInfo.OpenWorldPoint + value;
                break;

            default:
                return;
        }

        SetGoodsPoint(type, count);
    }

    public void SetGoodsPoint(int goodsIndex, int count)
    {
        SetGoodsPoint(goodsIndex.ToEnum<GoodsPointType>(), count);
    }

    /// <summary>
    /// Writes an absolute balance to userInfo or GameKeyManager, then checks it against that
    /// currency's cap. Unknown types return without the check.
    /// </summary>
    public void SetGoodsPoint(GoodsPointType type, int count)
    {
        switch (type)
        {
            case GoodsPointType.Shekel:
                userInfo.Shekel = count;
                break;

            case GoodsPointType.Dia:
                userInfo.Ruby = count;
                break;

            case GoodsPointType.Energe:
                GameKeyManager.Instance.SetKeyPoint(count);
                break;

            case GoodsPointType.Honor:
                GameKeyManager.Instance.SetHonorPoint(count);
                break;

            case GoodsPointType.FishingPoint:
                userInfo.FishingPoint = count;
                break;

            case GoodsPointType.GuildPoint:
                userInfo.GuildPoint = count;
                break;

            case GoodsPointType.DungeonPoint:
                userInfo.DungeonPoint = count;
                break;

            case GoodsPointType.SocialPoint:
                userInfo.SocialPoint = count;
                break;

            case GoodsPointType.OpenWorldPoint:
                userInfo.OpenWorldPoint = count;
                break;

            default:
                return;
        }

        checkMaxGoodsPoint(type);
    }

    /// <summary>
    /// Checks each currency in a fixed order and stops at the first one that triggers the near-cap
    /// notice, so a call shows at most one notice.
    /// </summary>
    public void CheckMaxGoodsPoint()
    {
        if (checkMaxGoodsPoint(GoodsPointType.Shekel)) return;
        if (checkMaxGoodsPoint(GoodsPointType.Dia)) return;
        if (checkMaxGoodsPoint(GoodsPointType.Energe)) return;
        if (checkMaxGoodsPoint(GoodsPointType.Honor)) return;
        if (checkMaxGoodsPoint(GoodsPointType.FishingPoint)) return;
        if (checkMaxGoodsPoint(GoodsPointType.GuildPoint)) return;
        if (checkMaxGoodsPoint(GoodsPointType.DungeonPoint)) return;
        if (checkMaxGoodsPoint(GoodsPointType.SocialPoint)) return;
        if (checkMaxGoodsPoint(GoodsPointType.OpenWorldPoint)) return;
    }

    /// <summary>
    /// Shows a five-second notice and returns true once a balance reaches 90% of its BasisType
    /// maximum; with a maximum of 1000, balances from 900 up warn. The currency's display name is
    /// fetched by casting the GoodsPointType to a localization word id, so each enum value doubles
    /// as that word's index. Unknown types return false.
    /// </summary>
    private bool checkMaxGoodsPoint(GoodsPointType type)
    {
        int count;
        int max;
        switch (type)
        {
            case GoodsPointType.Shekel:
                count = userInfo.Shekel;
                max = BasisType.SHEKEL_MAX.GetInt();
                break;

            case GoodsPointType.Dia:
                count = userInfo.Ruby;
                max = BasisType.RUBY_MAX.GetInt();
                break;

            case GoodsPointType.Energe:
                count = GameKeyManager.Instance.GetKeyPoint();
                max = BasisType.ACTION_POINT_MAX.GetInt();
                break;

            case GoodsPointType.Honor:
                count = GameKeyManager.Instance.GetHonorPoint();
                max = BasisType.HONOR_MAX.GetInt();
                break;

            case GoodsPointType.FishingPoint:
                count = userInfo.FishingPoint;
                max = BasisType.FISHING_POINT_MAX.GetInt();
                break;

            case GoodsPointType.GuildPoint:
                count = userInfo.GuildPoint;
                max = BasisType.GUILD_POINT_MAX.GetInt();
                break;

            case GoodsPointType.DungeonPoint:
                count = userInfo.DungeonPoint;
                max = BasisType.BATTLE_POINT_MAX.GetInt();
                break;

            case GoodsPointType.SocialPoint:
                count = userInfo.SocialPoint;
                max = BasisType.SOCIAL_POINT_MAX.GetInt();
                break;

            case GoodsPointType.OpenWorldPoint:
                count = userInfo.OpenWorldPoint;
                max = BasisType.OPEN_WORLD_POINT_MAX.GetInt();
                break;

            default:
                return false;
        }

        // count is promoted to float for the comparison. With a max of 15 the threshold is 13.5,
        // so the integer balance warns from 14.
        if (count >= max * 0.9f)
        {
            BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(84973), LocalizationData.Instance.GetWord((int)type), count, max), 5f);
            return true;
        }

        return false;
    }
    #endregion 재화

    #region Mail
    private bool _IsNewMail;

    public Action<bool> IsNewMailEvent;

    /// <summary>
    /// Setting the flag raises IsNewMailEvent with the new value whenever a listener is attached,
    /// even if the value did not change.
    /// </summary>
    public bool IsNewMail
    {
        get => _IsNewMail;
        set
        {
            _IsNewMail = value;

            if (IsNewMailEvent != null)
            {
                IsNewMailEvent.Invoke(_IsNewMail);
            }
        }
    }
    #endregion

    #region 1:1 Match & Data
    public int continuityWinCount { get; set; }

    public int myBattlePoint { get; set; }

    public int enemyBattlePoint { get; set; }

    public int deltaPoint { get; set; }

    // 현재 자신의 티어
    public TierType myTier { get; set; }

    public int tempWinCount { get; set; }

    // 1:1 데이터 초기화
    public void InitBattleData(int win, int myPoint, int enemyPoint, TierType tier)
    {
        // Only the streak, both point totals and the tier are set here; deltaPoint and
        // tempWinCount keep whatever they held.
        continuityWinCount = win;
        myBattlePoint = myPoint;
        enemyBattlePoint = enemyPoint;
        myTier = tier;
    }

    public void SetEnemyPoint(int point)
    {
        enemyBattlePoint = point;
    }
    #endregion

    #region Data List
    /// <summary>
    /// Flat stat table indexed by GameStatKey.getCode(). It must already cover every code before
    /// these accessors run, because indexing past its end throws rather than growing the list.
    /// </summary>
    public List<int> StatDataList;

    public void SetStatData(GameStatKey key, int count)
    {
        StatDataList[key.getCode()] = count;
    }

    public void AddStatData(GameStatKey key, int count = 1)
    {
        StatDataList[key.getCode()] += count;
    }

    public void SubStatData(GameStatKey key, int count)
    {
        StatDataList[key.getCode()] -= count;
    }

    public int GetStatData(GameStatKey key)
    {
        return StatDataList[key.getCode()];
    }

    /// <summary>
    /// Adventure state per AdventureType. Entries are created by SetAdventureData and are never
    /// removed here.
    /// </summary>
    private Dictionary<Script.Data.Enum.AdventureType, AdventureData> adventrueData = new Dictionary<Script.Data.Enum.AdventureType, AdventureData>();

    /// <summary>
    /// Updates the state of an existing entry in place, so objects already returned by
    /// GetAdventureData see the change. Otherwise creates and stores a new entry.
    /// </summary>
    public void SetAdventureData(Script.Data.Enum.AdventureType type, Script.Data.Enum.AdventureState state)
    {
        if (adventrueData.ContainsKey(type))
        {
            adventrueData[type].state = state;
        }
        else
        {
            AdventureData adventureData = new AdventureData();
            adventureData.type = type;
            adventureData.state = state;
            adventrueData.Add(adventureData.type, adventureData);
        }
    }

    /// <summary>
    /// Replaces the whole entry for data.type, dropping any earlier object stored for that type.
    /// </summary>
    public void SetAdventureData(AdventureData data)
    {
        adventrueData[data.type] = data;
    }

    /// <summary>
    /// For an unknown type returns a new default object that is not stored, so changes made to it
    /// are lost.
    /// </summary>
    public AdventureData GetAdventureData(Script.Data.Enum.AdventureType type)
    {
        if (adventrueData.ContainsKey(type))
        {
            return adventrueData[type];
        }

        return new AdventureData();
    }

    public Dictionary<int, DateTime> TimeDateList = new Dictionary<int, DateTime>();
    #endregion

    public UserInfo userInfo = new UserInfo();

    public EnemyBattle enemyUser = new EnemyBattle();

    public NetworkUserInfo allyFriend;

    public NetworkUserInfo enemyFriend;

    public SpecialFriendWrapper[] specialFriends = new SpecialFriendWrapper[4];

    /// <summary>
    /// GetWeekHeroData writes only index 0 of weekHeroIds and weekheroTrans.
    /// </summary>
    public int[] weekHeroIds = new int[3];

    public byte[] weekheroTrans = new byte[3];

    //필살 소환서
    public int summon_gate_01_gauge;

    //영웅 소환서
    public int summon_gate_02_gauge;

    //전설 소환서
    public int summon_gate_03_gauge;

    public DateTime weekHeroStartTime;

    public DateTime? weekHeroEndTime;

    /// <summary>
    /// Fetches the week hero only when no end time is known yet or the current server time has
    /// passed it; otherwise the cached values stand and callback runs at once. From the reply it
    /// reads just the first entry of array "1": hero id "1", byte "2", and start and end ticks "3"
    /// and "4". callback runs after a successful reply even when the array is empty, and is not
    /// called when the request fails.
    /// </summary>
    public void GetWeekHeroData(Action callback)
    {
        if (weekHeroEndTime == null || GameKeyManager.Instance.CurTime.Ticks > weekHeroEndTime.Value.Ticks)
        {
            Protocol.GetGashaSummonGateInfo.Send(null, (isSuccess, sfsObject, code, result) =>
            {
                if (isSuccess)
                {
                    ISFSArray list = sfsObject.GetSFSArray("1");
                    if (list.Count > 0)
                    {
                        ISFSObject data = list.GetSFSObject(0);
                        weekHeroIds[0] = data.GetInt("1");
                        weekheroTrans[0] = data.GetByte("2");
                        weekHeroStartTime = data.GetLong("3").ToDateTime();
                        weekHeroEndTime = data.GetLong("4").ToDateTime();
                    }

                    callback();
                }
            });
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// Formats the period as start month.day through end day, wrapped in bracketed color codes.
    /// weekHeroEndTime must already hold a value, which GetWeekHeroData supplies.
    /// </summary>
    public string GetWeekTimeToString()
    {
        return $"[FFAA00]{weekHeroStartTime.Month}.{weekHeroStartTime.Day} ~ {weekHeroEndTime.Value.Day}일[-] [BF6000]까지 해당 영웅이\n등장할[FFAA00]확률이 증가[-]합니다.";
    }

    // 7일 다이아 샘 카드 보유 횟수(0~6, 7되면 0으로 리셋)
    public int SevenCardCount { get; private set; }

    // 오늘 7일 다이아 보상을 획득했는지
    public bool IsRewardedSevenCard { get; private set; }

    public int curBuyCount { get; private set; }

    public void InitSevenCard(int count, bool isRewarded, int curBuy = 0)
    {
        SevenCardCount = count;
        IsRewardedSevenCard = isRewarded;
        curBuyCount = curBuy;
    }

    public void RenewSevenCard(int count)
    {
        SevenCardCount = count;
    }

    public void RenewBuyCount(int count)
    {
        curBuyCount = count;
    }

    /// <summary>
    /// Claims today's seven-day card reward when at least one card is held and today's reward has
    /// not been claimed. On success it marks the claim, applies and shows the reward from key "1",
    /// takes the new card count from key "2" and redraws the seven-card tab. A failed request
    /// leaves all of this state unchanged.
    /// </summary>
    public void RewardSevenCard()
    {
        if (SevenCardCount < 1)
            return;

        if (IsRewardedSevenCard)
            return;

        Protocol.GetSevenDayReward.Send(null, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if (isSuccess)
            {
                IsRewardedSevenCard = true;

                if (sfsObject.ContainsKey("1"))
                {
                    GameUpdateData data = new GameUpdateData(sfsObject.GetSFSObject("1"));
                    data.Renew(false);
                    data.ShowRewardPopup();
                }

                int count = sfsObject.GetInt("2");
                RenewSevenCard(count);
                RubyPackageUIManager.Instance.window.sevenCardTab.Invalidate();
            }
        });
    }

    /// <summary>
    /// Lowers the card count by one, never below zero.
    /// </summary>
    public void ResetSevenCard()
    {
        if (SevenCardCount > 0)
        {
            SevenCardCount--;
        }
    }

    /// <summary>
    /// Level required for each dia fund step from 1 to 7. Any other index, including 0, gives 0.
    /// </summary>
    public int GetLevelDiaFund(int idx)
    {
        switch (idx)
        {
            case 1: return 10;
            case 2: return 20;
            case 3: return 30;
            case 4: return 35;
            case 5: return 40;
            case 6: return 45;
            case 7: return 50;
        }

        return 0;
    }

    // -1은 레벨이 낮은경우, 0은 지급가능한 경우, 1은 이미 지급된 경우
    public int IsRewardedDiaFund(int idx)
    {
        // Step 0 always reports as already paid, so the loops over 0..7 effectively begin at step
        // 1.
        if (idx == 0)
            return 1;

        // Bit idx of DIA_FUND_REWARD_STATE marks a paid step; a state of 6 (binary 110) means
        // steps 1 and 2 are paid. A paid step reports 1 before the level test runs.
        if (((GetStatData(GameStatKey.DIA_FUND_REWARD_STATE) >> idx) & 1) == 1)
            return 1;

        if (GetLevelDiaFund(idx) > userInfo.Level)
            return -1;

        return 0;
    }

    /// <summary>
    /// True when any step from 0 to 7 is claimable now, meaning IsRewardedDiaFund reports 0 for it.
    /// </summary>
    public bool RewardDiaFund()
    {
        for (int i = 0; i < 8; i++)
        {
            if (IsRewardedDiaFund(i) == 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Sums the DIA_FUND_PRICE entries, looked up by each step's required level, for every
    /// claimable step. It stops at the first step the player's level has not reached and skips paid
    /// steps without stopping. At level 32 with step 1 paid, steps 2 (level 20) and 3 (level 30)
    /// are added, and step 4 (level 35) ends the loop.
    /// </summary>
    public int RewardDiaAll()
    {
        int totalDia = 0;
        for (int i = 0; i < 8; i++)
        {
            switch (IsRewardedDiaFund(i))
            {
                case 0:
                    totalDia += BasisType.DIA_FUND_PRICE.GetInt(GetLevelDiaFund(i));
                    break;
                case -1:
                    return totalDia;
            }
        }

        return totalDia;
    }

    /// <summary>
    /// True only when the IS_DIAFUND_PAYMENT stat is exactly 1.
    /// </summary>
    public bool IsPaymented()
    {
        return 1 == GetStatData(GameStatKey.IS_DIAFUND_PAYMENT);
    }

    #region FightPoint

    /// <summary>
    /// Fight point remembered by SaveBeforeFightPoint for the next ShowFightPointChange.
    /// </summary>
    private int beforeFightPoint = 0;

    /// <summary>
    /// Decides which team layout applies by checking the open UI managers in a fixed priority
    /// order. It falls back to the in-game mode only when none of them exists. The hero screen maps
    /// its team tab: 0 and 1 to Three, 2 to Battle, 3 to Five. Anything left unmatched ends as
    /// Three.
    /// </summary>
    public HeroSettingType GetHeroSettingType()
    {
        if (HeroGuideBookUIManager.IsInstance)
            return HeroSettingType.Dispatch;
        else if (HeroUIManager.IsInstance)
        {
            switch (HeroUIManager.Instance.window.teamIndex)
            {
                case 0: //상급
                case 1: //중급
                    return HeroSettingType.Three;

                case 2: //지원팀
                    return HeroSettingType.Battle;

                case 3: //초보팀
                    return HeroSettingType.Five;

                default:
                    return HeroSettingType.Three;
            }
        }
        else if (GuildHeroUIManager.IsInstance)
            return HeroSettingType.One;
        else if (OccupationUIManager.IsInstance)
            return HeroSettingType.Battle;
        else if (DailyDungeonUIManager.IsInstance)
            return HeroSettingType.Five;
        else if (InfinityUIManager.IsInstance || WeekDungeonUIManager.IsInstance || WorldBossUIManager.IsInstance)
            return HeroSettingType.Three;
        else if (Battle3UIManager.IsInstance)
            return HeroSettingType.Battle;
        else if (GuildDungeonUIManager.IsInstance)
            return HeroSettingType.Five;
        {
            // This block follows the else-if chain without a condition of its own. Because every
            // branch above returns, it is reached only when none of the listed UI managers exists.
            switch (Extensions.InGameType)
            {
                case E_InGameType.PVP_3v3:
                case E_InGameType.PVPFriendly:
                    return HeroSettingType.Battle;

                case E_InGameType.Occupation:
                    return HeroSettingType.Occupation;

                case E_InGameType.Daily:
                case E_InGameType.GuildDungeon:
                    return HeroSettingType.Five;

                case E_InGameType.Stage:
                case E_InGameType.WorldBoss:
                case E_InGameType.Weekly:
                case E_InGameType.InfiniteTower:
                    return HeroSettingType.Three;
                case E_InGameType.OpenWorld:
                    return HeroSettingType.One;
            }
        }
        return HeroSettingType.Three;
    }

    /// <summary>
    /// Stores the fight point of the team for the current layout. For layouts other than Three,
    /// Battle and Five, the earlier value is kept.
    /// </summary>
    public void SaveBeforeFightPoint(bool isInGame = false)
    {
        HeroSettingType type = GetHeroSettingType();

        switch (type)
        {
            case HeroSettingType.Three:
                beforeFightPoint = userInfo.TeamFightPoint;
                break;

            case HeroSettingType.Battle:
                beforeFightPoint = userInfo.TeamBattleFightPoint;
                break;

            case HeroSettingType.Five:
                beforeFightPoint = userInfo.TeamSixFightPoint;
                break;
        }
    }

    /// <summary>
    /// Compares the current team's fight point with the saved one and shows the change popup.
    /// ignoreEqual skips an unchanged value, and isInGame also skips anything that is not an
    /// increase. Layouts other than Three, Battle and Five compare against 0. A value of 20000 or
    /// more unlocks the achievement each time the popup is shown.
    /// </summary>
    public void ShowFightPointChange(bool ignoreEqual = false, bool isInGame = false)
    {
        HeroSettingType type = GetHeroSettingType();
        int fightPoint = 0;

        switch (type)
        {
            case HeroSettingType.Three:
                fightPoint = userInfo.TeamFightPoint;
                break;

            case HeroSettingType.Battle:
                fightPoint = userInfo.TeamBattleFightPoint;
                break;

            case HeroSettingType.Five:
                fightPoint = userInfo.TeamSixFightPoint;
                break;
        }

        if (ignoreEqual && beforeFightPoint == fightPoint)
            return;

        if (isInGame && beforeFightPoint >= fightPoint)
            return;

        PopupUIManager.Instance.fightPointChangePopup.ShowWindow(beforeFightPoint, fightPoint);

        if (fightPoint >= 20000)
            AchievementManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
    }

    /// <summary>
    /// Team size by layout and side. Allies use the default team for Three, team 2 for Battle, the
    /// six-slot team for Five and a fixed 3 for Occupation. The enemy always uses its hero list.
    /// Any other layout returns 1 for either side.
    /// </summary>
    public int GetHeroCount(HeroSettingType curHeroSetting, bool isAlly)
    {
        if (curHeroSetting == HeroSettingType.Three)
        {
            if (isAlly)
                return userInfo.GetTeamInfo().EquipHeroList.Length;
            else
                return enemyUser.heroList.Length;
        }
        else if (curHeroSetting == HeroSettingType.Battle)
        {
            if (isAlly)
                return userInfo.GetTeamInfo(2).EquipHeroList.Length;
            else
                return enemyUser.heroList.Length;
        }
        else if (curHeroSetting == HeroSettingType.Five)
        {
            if (isAlly)
                return userInfo.teamSixInfo.EquipHeroList.Length;
            else
                return enemyUser.heroList.Length;
        }
        else if (curHeroSetting == HeroSettingType.Occupation)
        {
            if (isAlly)
                return 3;
            else
                return enemyUser.heroList.Length;
        }
        else
            return 1;
    }

    /// <summary>
    /// Mirrors GetHeroCount for a single hero at index. Occupation allies are looked up from the
    /// hero ids of the current occupation set. In other layouts the ally is the leader hero and the
    /// enemy is null.
    /// </summary>
    public Hero GetHero(HeroSettingType curHeroSetting, bool isAlly, int index)
    {
        if (curHeroSetting == HeroSettingType.Three)
        {
            if (isAlly)
                return userInfo.GetTeamInfo().GetHero(index);
            else
                return enemyUser.heroList[index];
        }
        else if (curHeroSetting == HeroSettingType.Battle)
        {
            if (isAlly)
                return userInfo.GetTeamInfo(2).GetHero(index);
            else
                return enemyUser.heroList[index];
        }
        else if (curHeroSetting == HeroSettingType.Five)
        {
            if (isAlly)
                return userInfo.teamSixInfo.GetHero(index);
            else
                return enemyUser.heroList[index];
        }
        else if (curHeroSetting == HeroSettingType.Occupation)
        {
            if (isAlly)
            {
                return HeroDataHelper.Instance.GetHero(HeroOccupationDataHelper.Instance.GetCurHeroOccupationSet().heros[index]);
            }
            else
                return enemyUser.heroList[index];
        }
        else
        {
            if (isAlly)
                return HeroDataHelper.Instance.GetHero(userInfo.LeaderID);
            else
                return null;
        }
    }

    /// <summary>
    /// Pet for the same layouts as GetHero. Other layouts return null for both sides.
    /// </summary>
    public Pet GetPet(HeroSettingType curHeroSetting, bool isAlly)
    {
        if (curHeroSetting == HeroSettingType.Three)
        {
            if (isAlly)
                return userInfo.GetTeamInfo().GetPet();
            else
                return enemyUser.pet;
        }
        else if (curHeroSetting == HeroSettingType.Battle)
        {
            if (isAlly)
                return userInfo.GetTeamInfo(2).GetPet();
            else
                return enemyUser.pet;
        }
        else if (curHeroSetting == HeroSettingType.Five)
        {
            if (isAlly)
                return userInfo.teamSixInfo.GetPet();
            else
                return enemyUser.pet;
        }
        else if (curHeroSetting == HeroSettingType.Occupation)
        {
            if (isAlly)
            {
                return PetDataHelper.Instance.GetPet(HeroOccupationDataHelper.Instance.GetCurHeroOccupationSet().pet);
            }
            else
                return enemyUser.pet;
        }

        return null;
    }
    #endregion

    #region Notice
    public NoticeData noticeData = new NoticeData();

    public string[] noticeUrl;

    private bool isLoadNotice = false;

    public bool isNaverCafeShow;

    public bool isEventWindow;

    /// <summary>
    /// Builds the queue of notice URLs: with isCheck only URLs not yet seen, otherwise all of them.
    /// When the queue is empty it marks notices as shown and opens at most one follow-up: the
    /// attendance bonus first, then the event window, then the GLink home. The flag for whichever
    /// follow-up opens is cleared. A non-empty queue goes to NoticeUIManager, and the flags stay
    /// set for later.
    /// </summary>
    public void ShowNotice(bool isCheck = true, bool _isNaverCafeShow = false, bool _isEventWindow = false)
    {
        // Loads the seen list first, so isCheck compares against the persisted state.
        LoadNoticeData();
        var queue = new Queue<string>();

        for (int i = 0; i < noticeUrl.Length; ++i)
        {
            if (isCheck)
            {
                if (!noticeData.checkNoticeList.Contains(noticeUrl[i]))
                {
                    queue.Enqueue(noticeUrl[i]);
                }
            }
            else
            {
                queue.Enqueue(noticeUrl[i]);
            }
        }

        isNaverCafeShow = _isNaverCafeShow;
        isEventWindow = _isEventWindow;

        if (queue.Count == 0)
        {
            NoticeUIManager.isNoticeOnShow = true;

            if (RewardDataHelper.Instance.haveAttence)
            {
                DailyBonusUIManager.Instance.dailyBonusWindow.ShowWindow(DailyBonusWindow.DailyBonusType.Attendance);
            }
            else if (isEventWindow)
            {
                isEventWindow = false;
                EventUIManager.Instance.eventWindow.ShowWindow();
            }
            else if (isNaverCafeShow)
            {
                isNaverCafeShow = false;
                GLink.sharedInstance().executeHome();
            }

            return;
        }
        NoticeUIManager.Instance.ShowUI(queue);
    }

    /// <summary>
    /// Records a URL as seen and persists the whole list under "NoticeDay". The first line holds
    /// the ticks of ServerResetHour, and each following line holds one URL. A URL already present
    /// changes nothing; each new entry also refreshes the stored reset time.
    /// </summary>
    public void SetNoticeData(string url)
    {
        if (noticeData.checkNoticeList.Contains(url))
        {
            return;
        }

        noticeData.resetTime = GameKeyManager.Instance.ServerResetHour;
        noticeData.checkNoticeList.Add(url);

        StringBuilder builder = new StringBuilder();
        builder.Append(noticeData.resetTime.Ticks);
        foreach (string checkedUrl in noticeData.checkNoticeList)
        {
            builder.Append('\n').Append(checkedUrl);
        }
        PlayerPrefs.SetString("NoticeDay", builder.ToString());
    }

    /// <summary>
    /// Runs once per instance. Restores the seen list from "NoticeDay" when the first line parses
    /// as ticks within DateTime's range; otherwise the current noticeData is kept. Once the current
    /// server time reaches the reset time, the key is deleted and the seen list cleared, so every
    /// notice shows again.
    /// </summary>
    public void LoadNoticeData()
    {
        if (isLoadNotice)
            return;

        isLoadNotice = true;
        string userString = PlayerPrefs.GetString("NoticeDay");
        if (!string.IsNullOrEmpty(userString))
        {
            string[] lines = userString.Split('\n');
            long resetTicks;
            if (long.TryParse(lines[0], out resetTicks) && resetTicks >= DateTime.MinValue.Ticks && resetTicks <= DateTime.MaxValue.Ticks)
            {
                noticeData = new NoticeData();
                noticeData.resetTime = new DateTime(resetTicks);
                for (int i = 1; i < lines.Length; ++i)
                {
                    noticeData.checkNoticeList.Add(lines[i]);
                }
            }

            if (GameKeyManager.Instance.CurTime.Ticks >= noticeData.resetTime.Ticks)
            {
                PlayerPrefs.DeleteKey("NoticeDay");
                noticeData.checkNoticeList.Clear();
            }
        }
    }
    #endregion

    #region BuffItem
    public List<IngameBuffInfo> curIngameBuffs = new List<IngameBuffInfo>();

    /// <summary>
    /// A Stat buff matches only on its stat type, whatever buffType is passed; any other buff
    /// matches on buffType. With the default None stat type, a Stat buff whose stat is None also
    /// counts.
    /// </summary>
    public bool HaveIngameBuff(E_RepuType buffType, E_StatType statType = E_StatType.None)
    {
        for (int i = 0; i < curIngameBuffs.Count; ++i)
        {
            IngameBuffInfo buff = curIngameBuffs[i];

            if (buff.buffType == E_RepuType.Stat)
            {
                if (buff.buffStatType == statType)
                    return true;
            }
            else if (buff.buffType == buffType)
            {
                return true;
            }
        }

        return false;
    }

    public void AddIngameBuff(IngameBuffInfo buff)
    {
        // The list is not checked first, so the same buff can be added twice.
        curIngameBuffs.Add(buff);
    }

    public void RemoveIngameBuff(IngameBuffInfo buff)
    {
        curIngameBuffs.Remove(buff);
    }

    /// <summary>
    /// Sends the item index under key "1". On success it applies the game update from "1" and adds
    /// the new buff from "2". A failed request changes nothing.
    /// </summary>
    public void UseBuffItem(int index)
    {
        var sendData = SFSObject.NewInstance();
        sendData.PutInt("1", index);

        Protocol.UseBuffItem.Send(sendData, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) =>
        {
            if (isSuccess)
            {
                if (sfsObject.ContainsKey("1"))
                {
                    var data = new GameUpdateData(sfsObject.GetSFSObject("1"));
                    data.Renew(false);
                }

                // 버프 정보
                if (sfsObject.ContainsKey("2"))
                {
                    IngameBuffInfo buff = new IngameBuffInfo(sfsObject.GetSFSObject("2"));
                    AddIngameBuff(buff);
                }
            }
        });
    }
    #endregion

    #region HeroGuideBook
    /// <summary>
    /// One entry per dispatch slot, seven in all, filled by InitDispatchData.
    /// </summary>
    public DispatchState[] curDispatchState = new DispatchState[7];

    private bool receivedDispatchData = false;

    /// <summary>
    /// Rebuilds all seven dispatch slots from the server. Every slot is first reset to a default
    /// state. Each reply entry then sets slot index - 1, since indices are 1-based, from its start
    /// ticks and up to three enhance values, but only when the ticks are positive. Key "2", if
    /// present, records a pending training choice for CheckBeforeTraining. receivedDispatchData is
    /// set only on success, so the two checks below return false until then.
    /// </summary>
    public void InitDispatchData()
    {
        Protocol.GetAdventureProgressInfo.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                for (int i = 0; i < 7; i++)
                {
                    curDispatchState[i] = new DispatchState();
                }

                ISFSArray list = sfsObject.GetSFSArray("1");

                for (int i = 0; i < list.Count; ++i)
                {
                    ISFSObject data = list.GetSFSObject(i);
                    int index = data.GetByte("1");
                    long tick = data.GetLong("2");
                    DateTime onDispatchTime;
                    int[] enhanceAdds = new int[3];

                    onDispatchTime = tick.ToDateTime();

                    int[] adds = data.GetIntArray("3");
                    // Copies the server's values into a fixed three-slot array; a shorter array
                    // leaves the remaining slots at 0.
                    for (int j = 0; j < adds.Length; ++j)
                        enhanceAdds[j] = adds[j];

                    if (tick > 0)
                    {
                        curDispatchState[index - 1] = new DispatchState(onDispatchTime, enhanceAdds);
                    }
                }

                if (sfsObject.ContainsKey("2"))
                {
                    var sfs = sfsObject.GetSFSObject("2");
                    haveBeforeTraining = true;
                    beforeTrainingHeroId = sfs.GetInt("1");
                    beforeTrainingSkillId = sfs.GetInt("2");
                }
                else
                {
                    haveBeforeTraining = false;
                }

                receivedDispatchData = true;
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }

    /// <summary>
    /// True once the data has arrived and any slot reports a completed dispatch.
    /// </summary>
    public bool OnCompletedDispatch()
    {
        if (receivedDispatchData)
        {
            for (int i = 0; i < 7; i++)
            {
                if (curDispatchState[i].IsCompleted)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Slot i unlocks once CurrentMaxStage reaches (i + 1) * 10, so slot 0 opens at stage 10 and
    /// slot 6 at 70. Returns true when any unlocked slot has no dispatch in progress.
    /// </summary>
    public bool OnNewDispatch()
    {
        if (receivedDispatchData)
        {
            for (int i = 0; i < 7; i++)
            {
                if (userInfo.CurrentMaxStage >= (i + 1) * 10 && !curDispatchState[i].progress)
                    return true;
            }
        }

        return false;
    }
    #endregion

    #region Training
    /// <summary>
    /// True when the player can afford either training tier. Tier 1 checks the Segel balance and
    /// item 49090 against the tier-1 BasisType costs; tier 2 checks the same balance and item 49091
    /// against the tier-2 costs.
    /// </summary>
    public bool OnNewTraining()
    {
        // 오늘의 훈련 갱신 알림
        int curSegel = Instance.GetGoodsPoint(RewardDataType.Segel);
        int reqSegel = BasisType.TRAINING_REQ_SEGEL.GetInt(1);
        int curLeaf = ItemDataHelper.Instance.GetItem(49090); // 티르니어의 잎사귀
        int reqLeaf = BasisType.TRAINING_REQ_SCROLL.GetInt(1);
        if (curSegel >= reqSegel && curLeaf >= reqLeaf)
            return true;

        reqSegel = BasisType.TRAINING_REQ_SEGEL.GetInt(2);
        curLeaf = ItemDataHelper.Instance.GetItem(49091); // 마뉴수스의 잎사귀
        reqLeaf = BasisType.TRAINING_REQ_SCROLL.GetInt(2);
        if (curSegel >= reqSegel && curLeaf >= reqLeaf)
            return true;

        return false;
    }

    /// <summary>
    /// Set from reply key "2" in InitDispatchData and cleared once CheckBeforeTraining resolves the
    /// choice, except when the player opens the training window.
    /// </summary>
    public bool haveBeforeTraining = false;

    public int beforeTrainingHeroId = 0;

    public int beforeTrainingSkillId = 0;

    /// <summary>
    /// Resolves a training result left pending. It locks UI movement, loads the hero's details, and
    /// then either registers the pending skill automatically when the hero has none, or asks the
    /// player. Accepting opens the training window and keeps the pending flag. Declining sends the
    /// hero's current skill id, so the existing skill stays. Every branch releases the lock.
    /// </summary>
    public void CheckBeforeTraining()
    {
        if (haveBeforeTraining)
        {
            // 전투중 못들어오기 위함(전투중 정수 세팅시 훈련 전 받은 신규 정수가 이전 정수로 세팅됨)
            GameManager.Instance.uiMoveLock = true;

            HeroDataHelper.Instance.GetHeroDetailInfo(beforeTrainingHeroId, () =>
            {
                var hero = HeroDataHelper.Instance.GetHero(beforeTrainingHeroId);

                // 훈련 씬 이동시 훈련 완료된 정수가 없을때 자동으로 첫번째 훈련 완료 정수를 등록
                if (hero.addPassiveSkill == 0)
                {
                    GameManager.Instance.uiMoveLock = false;

                    haveBeforeTraining = false;

                    var sendData = SFSObject.NewInstance();
                    sendData.PutInt("1", beforeTrainingHeroId);
                    sendData.PutInt("2", beforeTrainingSkillId);
                    // On success the local hero takes the pending skill id. Either way the flag is
                    // already cleared, so the choice is not offered again until InitDispatchData
                    // sets it.
                    Protocol.SelectTraniningPassiveSkill.Send(sendData, (isSuccess, sfsObject, code, result) =>
                    {
                        if (isSuccess)
                        {
                            hero.addPassiveSkill = beforeTrainingSkillId;
                        }
                        else
                        {
                            LocalizationData.Instance.GetSeverErrorToString(code, result);
                        }
                    });
                }
                else
                {
                    BasisPopupUIManager.Instance.selectWindow.ShowPopup(85408, (isYes) =>
                    {
                        if (isYes)
                        {
                            GameManager.Instance.uiMoveLock = false;

                            TrainingUIManager.Instance.trainingWindow.ShowWindow();
                        }
                        else
                        {
                            GameManager.Instance.uiMoveLock = false;

                            haveBeforeTraining = false;

                            var sendData = SFSObject.NewInstance();
                            sendData.PutInt("1", beforeTrainingHeroId);
                            sendData.PutInt("2", hero.addPassiveSkill);
                            Protocol.SelectTraniningPassiveSkill.Send(sendData, (isSuccess, sfsObject, code, result) =>
                            {
                                if (isSuccess) { }
                                else
                                {
                                    LocalizationData.Instance.GetSeverErrorToString(code, result);
                                }
                            });
                        }
                    }, 0);
                }
            });
        }
    }
    #endregion
}
