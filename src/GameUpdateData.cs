using Sfs2X.Entities.Data;

// The update block of a reply: what the player gained, lost or now has. Keys (all optional):
// "1" rewards [RewardSimpleData], "2" heroes [HeroSimpleData], "3" equipment [EquipSimpleData],
// "4" pets [PetSimpleData], "5" items [ItemSimpleData, new totals], "6"/"7"/"8" int[] netIds of
// removed heroes / equipment / pets, "9" goods totals {"1" segel, "2" ruby, "3" fishing,
// "4" guild, "5" battle, "6" social, "7" open world point}, "10" int account total exp,
// "11" int account level, "12" int hero exp gained, "13" stats [{"1" key, "2" value}],
// "14" dates [{"1" id, "2" long ms}], "15" key and "16" honor {"1" int point, "2" long ms of
// last use}. Renew applies it to the player's state.
public class GameUpdateData
{
    /// <summary>
    /// An array stays null when its key is absent, and Renew then skips it. systemLevel is null
    /// unless "11" was sent.
    /// </summary>
    public class UpdateData
    {
        public HeroSimpleData[] heroDatas;
        public EquipSimpleData[] equipDatas;
        public PetSimpleData[] petDatas;
        public ItemSimpleData[] itemDatas;
        public int[] deletedHeros;
        public int[] deletedEquips;
        public int[] deletedPets;
        public int? systemLevel;
    }

    private ISFSObject obj;
    private bool ignoreShow;

    public RewardSimpleData[] rewards;
    public UpdateData updateData = new UpdateData();
    public int exp;

    // ignoreShow leaves new heroes, equipment and pets without their "new" mark.
    public GameUpdateData(ISFSObject obj, bool ignoreShow = false)
    {
        this.obj = obj;
        this.ignoreShow = ignoreShow;

        // rewards is never null: it is an empty array when "1" is absent. The reward helpers
        // therefore loop without a null check.
        rewards = readList(obj, "1", o => new RewardSimpleData(o)) ?? new RewardSimpleData[0];
        updateData.heroDatas = readList(obj, "2", o => new HeroSimpleData(o));
        updateData.equipDatas = readList(obj, "3", o => new EquipSimpleData(o));
        updateData.petDatas = readList(obj, "4", o => new PetSimpleData(o));
        updateData.itemDatas = readList(obj, "5", o => new ItemSimpleData(o));
        if (obj.ContainsKey("6")) updateData.deletedHeros = obj.GetIntArray("6");
        if (obj.ContainsKey("7")) updateData.deletedEquips = obj.GetIntArray("7");
        if (obj.ContainsKey("8")) updateData.deletedPets = obj.GetIntArray("8");
        if (obj.ContainsKey("11")) updateData.systemLevel = obj.GetInt("11");
        // exp stays 0 when "12" is absent.
        if (obj.ContainsKey("12")) exp = obj.GetInt("12");
    }

    /// <summary>
    /// Returns null rather than an empty array for a missing key, so "not sent" differs from "sent
    /// empty".
    /// </summary>
    private static T[] readList<T>(ISFSObject obj, string key, System.Func<ISFSObject, T> read)
    {
        if (!obj.ContainsKey(key))
            return null;
        ISFSArray arr = obj.GetSFSArray(key);
        T[] list = new T[arr.Count];
        for (int i = 0; i < arr.Count; i++)
            list[i] = read(arr.GetSFSObject(i));
        return list;
    }

    // The first hero the update added or changed, as the player now owns it.
    public Hero FirstHero
    {
        // Needs at least one hero in the update. A null heroDatas throws NullReferenceException,
        // and an empty one throws IndexOutOfRangeException.
        get { return HeroDataHelper.Instance.GetHero(updateData.heroDatas[0].netId); }
    }

    public int GetRewardCountFromType(RewardDataType type)
    {
        // Sums the counts of all entries of this type; 0 when there are none. For example, two
        // ruby entries of 50 and 30 give 80.
        int count = 0;
        for (int i = 0; i < rewards.Length; i++)
        {
            if (rewards[i].type == type)
                count += rewards[i].count;
        }
        return count;
    }

    // Applies the block. With isShowLevelUp an account level-up in town opens the level-up
    // window.
    public void Renew(bool isShowLevelUp = true)
    {
        UserInfo user = GameDataManager.Instance.userInfo;

        if (updateData.heroDatas != null)
        {
            for (int i = 0; i < updateData.heroDatas.Length; i++)
            {
                // This must be read before AddHero, because afterwards the netId is always
                // present.
                bool isNew = !HeroDataHelper.Instance.IsContainsKey(updateData.heroDatas[i].netId);
                HeroDataHelper.Instance.AddHero(updateData.heroDatas[i]);
                if (isNew && ignoreShow)
                    HeroDataHelper.Instance.GetHero(updateData.heroDatas[i].netId).isNew = false;
            }
        }
        if (updateData.equipDatas != null)
        {
            for (int i = 0; i < updateData.equipDatas.Length; i++)
                renewEquipment(updateData.equipDatas[i]);
        }
        if (updateData.petDatas != null)
        {
            for (int i = 0; i < updateData.petDatas.Length; i++)
            {
                PetDataHelper.Instance.AddPet(updateData.petDatas[i]);
                // Unlike heroes, every pet in the update loses its "new" mark, including pets
                // already owned.
                if (ignoreShow)
                    PetDataHelper.Instance.GetPet(updateData.petDatas[i].netId).isNew = false;
            }
        }
        if (updateData.itemDatas != null)
        {
            for (int i = 0; i < updateData.itemDatas.Length; i++)
                ItemDataHelper.Instance.SetItem(updateData.itemDatas[i].itemId, updateData.itemDatas[i].count);
        }
        // Removals run after additions. A netId that appears in both lists therefore ends up
        // removed.
        if (updateData.deletedHeros != null)
        {
            for (int i = 0; i < updateData.deletedHeros.Length; i++)
                HeroDataHelper.Instance.RemoveHero(updateData.deletedHeros[i]);
        }
        if (updateData.deletedEquips != null)
        {
            for (int i = 0; i < updateData.deletedEquips.Length; i++)
                EquipmentDataHelper.Instance.GetEquipDic().Remove(updateData.deletedEquips[i]);
        }
        if (updateData.deletedPets != null)
        {
            for (int i = 0; i < updateData.deletedPets.Length; i++)
                PetDataHelper.Instance.RemovePet(updateData.deletedPets[i]);
        }

        // Each goods value replaces the current total. Keys that are absent leave their currency
        // unchanged.
        if (obj.ContainsKey("9"))
        {
            ISFSObject goods = obj.GetSFSObject("9");
            if (goods.ContainsKey("1")) user.Shekel = goods.GetInt("1");
            if (goods.ContainsKey("2")) user.Ruby = goods.GetInt("2");
            if (goods.ContainsKey("3")) user.FishingPoint = goods.GetInt("3");
            if (goods.ContainsKey("4")) user.GuildPoint = goods.GetInt("4");
            if (goods.ContainsKey("5")) user.DungeonPoint = goods.GetInt("5");
            if (goods.ContainsKey("6")) user.SocialPoint = goods.GetInt("6");
            if (goods.ContainsKey("7")) user.OpenWorldPoint = goods.GetInt("7");
        }
        if (obj.ContainsKey("13"))
        {
            ISFSArray stats = obj.GetSFSArray("13");
            for (int i = 0; i < stats.Count; i++)
                GameDataManager.Instance.StatDataList[stats.GetSFSObject(i).GetInt("1")] = stats.GetSFSObject(i).GetInt("2");
        }
        if (obj.ContainsKey("14"))
        {
            ISFSArray dates = obj.GetSFSArray("14");
            for (int i = 0; i < dates.Count; i++)
                GameDataManager.Instance.TimeDateList[dates.GetSFSObject(i).GetInt("1")] = dates.GetSFSObject(i).GetLong("2").ToDateTime();
        }
        if (obj.ContainsKey("15"))
            NonCreateSingleton<GameKeyManager>.Instance.SetKeyInit(obj.GetSFSObject("15").GetInt("1"), obj.GetSFSObject("15").GetLong("2").ToDateTime());
        if (obj.ContainsKey("16"))
            NonCreateSingleton<GameKeyManager>.Instance.SetHonorInit(obj.GetSFSObject("16").GetInt("1"), obj.GetSFSObject("16").GetLong("2").ToDateTime());

        if (obj.ContainsKey("10"))
            user.totalExp = obj.GetInt("10");
        // The level-up window opens only in town, only when "11" was sent, and only when
        // isShowLevelUp is set.
        if (updateData.systemLevel.HasValue)
        {
            user.Level = updateData.systemLevel.Value;
            if (isShowLevelUp && Globals.isTown)
                BaseUIManager<LevelUpUIManager>.Instance.levelUpWindow.ShowWindow(user.Level);
        }
    }

    private void renewEquipment(EquipSimpleData data)
    {
        Equipment equip = EquipmentDataHelper.Instance.GetEquipment(data.netId);
        // A netId not yet owned becomes new equipment. A heroNetId of 0 means it is not equipped.
        if (equip == null)
        {
            equip = data.ToEquipment();
            equip.isNew = !ignoreShow;
            if (data.heroNetId != 0)
            {
                equip.isEquip = true;
                equip.HeroId = data.heroNetId;
            }
            EquipmentDataHelper.Instance.AddEquipment(equip);
            return;
        }
        // Existing equipment keeps its object, isNew, isEquip and HeroId. Only the fields below
        // are copied before the final stat is recomputed.
        Equipment renewed = data.ToEquipment();
        equip.ID = renewed.ID;
        equip.Data = renewed.Data;
        equip.curGrade = renewed.curGrade;
        equip.curStrength = renewed.curStrength;
        equip.statOptions = renewed.statOptions;
        equip.statValues = renewed.statValues;
        equip.curExp = renewed.curExp;
        equip.RenewFinalStat();
    }

    // The rewards as one short toast line instead of the reward window.
    public void ShowRewardPopupSimple()
    {
        string[] lines = new string[rewards.Length];
        for (int i = 0; i < rewards.Length; i++)
            lines[i] = string.Format("{0} x{1}", rewards[i].Name, rewards[i].count);
        // With no rewards, no toast appears.
        if (lines.Length > 0)
            ToastUIManager.Instance.toastWindow.ShowToast(string.Join(", ", lines));
    }

    // Each reward becomes an item line in the chat's system messages.
    public void AddRewardChatting()
    {
        for (int i = 0; i < rewards.Length; i++)
        {
            RewardSimpleData r = rewards[i];
            ChatInfo info = new ChatInfo(ChatType.System);
            info.systemChatType = SystemChatType.Item;
            info.index = r.RewardId;
            info.itemType = (int)r.type;
            info.itemName = r.Name;
            info.grade = r.Grade;
            info.isPiece = r.IsPiece;
            info.count = r.count;
            info.text = string.Format("{0} x{1}", r.Name, r.count);
            NonCreateSingleton<ChattingManager>.Instance.AddChatList(info);
        }
    }

    public void ShowRewardPopup(bool playEffect = false, int headId = -1)
    {
        // With no rewards, the window stays closed.
        if (rewards.Length > 0)
            BaseUIManager<PopupUIManager>.Instance.rewardNotificationScrollWindow.ShowUI(rewards, playEffect, headId);
    }
}
