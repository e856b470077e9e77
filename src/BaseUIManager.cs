/*
 * Gives each UI manager subclass a lazily built singleton. The first read of Instance instantiates
 * that manager's prefab under the UI root, finds the new T in the scene, runs its Init once and
 * keeps it in a static field. The prefab name comes from a fixed type-to-name table.
 * DestroyForNextScene clears the static field and destroys the object unless it is flagged to
 * persist, so the next Instance read builds a fresh copy. Destroying any manager also triggers an
 * unload of unused assets.
 */
using UnityEngine;

using System;

/// <summary>
/// The self-referencing constraint makes each subclass name itself as T, so Instance returns the
/// concrete type. The IBaseUI constraint supplies the Init that is called after creation.
/// </summary>
public abstract class BaseUIManager<T> : MonoBehaviour where T : BaseUIManager<T>, IBaseUI
{
    /// <summary>
    /// Static fields of a generic class exist once per constructed type, so each manager T has its
    /// own _instance and its own _lock.
    /// </summary>
    protected static T _instance;
    private static object _lock = new object();

    /// <summary>
    /// When true, DestroyForNextScene leaves both the object and the static reference in place.
    /// </summary>
    public bool isDontDestroyOnLoad = false;

    /// <summary>
    /// Checks whether an instance already exists without creating one, unlike Instance.
    /// </summary>
    public static bool IsInstance
    {
        get
        {
            return _instance != null;
        }
    }

    public static T Instance        //singleton
    {
        get
        {
            // Serializes the null check and the creation, so concurrent reads cannot each
            // instantiate a prefab.
            lock (_lock)
            {
                if (_instance == null)
                {
                    // Instantiates the prefab as a child of the UI root. The instance is then
                    // located by type rather than through the object this call returns.
                    NGUITools.AddChild(UIBase.UIROOT, UIBase.GetUIPrefab(GetUIPrefabName(typeof(T)), true));
                    // FindObjectOfType returns the first active object of type T. If the prefab
                    // holds no active T, it returns null and the Init call below throws.
                    _instance = (T)FindObjectOfType(typeof(T));

                    // Init runs only when the instance is created, not on later reads.
                    _instance.Init();
                }

                return _instance;
            }
        }
    }

    /// <summary>
    /// Tears the manager down before a scene change. Clearing _instance first means the next
    /// Instance read recreates the prefab instead of returning a destroyed object.
    /// </summary>
    public void DestroyForNextScene()
    {
        if (!isDontDestroyOnLoad)
        {
            _instance = null;
            GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Maps a manager type to its prefab name by exact type equality, so a subclass of a listed
    /// type does not match. The names must match the prefab assets exactly and do not always follow
    /// the type name; for example, IntroCutSceneUIManager maps to 'IntroCutscene UI'. A new manager
    /// needs its own branch here.
    /// </summary>
    private static string GetUIPrefabName(Type type)
    {
        if (type == typeof(Seat3UIManeger))
        {
            return "Seat3 UI";
        }
        else if (type == typeof(Battle3UIManager))
        {
            return "Battle3 UI";
        }
        else if(type == typeof(Battle6UIManager))
        {
              return "Battle6 UI";
        }
        else if (type == typeof(ChatUIManager))
        {
            return "Chat UI";
        }
        else if (type == typeof(CombiUIManager))
        {
            return "Combi UI";
        }
        else if (type == typeof(DailyBonusUIManager))
        {
            return "DailyBonus UI";
        }
        else if (type == typeof(DailyDungeonUIManager))
        {
            return "DailyDungeon UI";
        }
        else if (type == typeof(DiaryUIManager))
        {
            return "Diary UI";
        }
        else if (type == typeof(EquipGuideBookUIManager))
        {
            return "EquipGuideBook UI";
        }
        else if (type == typeof(FishingUIManager))
        {
            return "Fishing UI";
        }
        else if (type == typeof(FriendShipUIManager))
        {
            return "FriendShip UI";
        }
        else if (type == typeof(GiftUIManager))
        {
            return "Gift UI";
        }
        else if (type == typeof(GuideBookUIManager))
        {
            return "GuideBook UI";
        }
        else if (type == typeof(GuildTownUIManager))
        {
            return "GuildTown UI";
        }
        else if (type == typeof(GuildUIManager))
        {
            return "Guild UI";
        }
        else if (type == typeof(HeroGuideBookUIManager))
        {
            return "HeroGuideBook UI";
        }
        else if (type == typeof(HeroScoreUIManager))
        {
            return "HeroScore UI";
        }
        else if (type == typeof(HeroSelectionUIManager))
        {
            return "HeroSelection UI";
        }
        else if (type == typeof(InfinityUIManager))
        {
            return "Infinity UI";
        }
        else if (type == typeof(LevelUpUIManager))
        {
            return "LevelUp UI";
        }
        else if (type == typeof(MissionUIManager))
        {
            return "Mission UI";
        }
        else if (type == typeof(OnlineRewardUIManager))
        {
            return "OnlineReward UI";
        }
        else if (type == typeof(PetGuideBookUIManager))
        {
            return "PetGuideBook UI";
        }
        else if (type == typeof(PetSelectionUIManager))
        {
            return "PetSelection UI";
        }
        else if (type == typeof(Seat6UIManager))
        {
            return "Seat6 UI";
        }
        else if (type == typeof(SummonUIManager))
        {
            return "Summon UI";
        }
        else if (type == typeof(SummonGateUIManager))
        {
            return "SummonGate UI";
        }
        else if (type == typeof(SiegeUIManager))
        {
            return "Siege UI";
        }
        else if (type == typeof(TalkUIManager))
        {
            return "Talk UI";
        }
        else if (type == typeof(TeamBuffUIManager))
        {
            return "TeamBuff UI";
        }
        else if (type == typeof(TutorialUIManager))
        {
            return "Tutorial UI";
        }
        else if (type == typeof(UserInfoUIManager))
        {
            return "UserInfo UI";
        }
        else if (type == typeof(VisitUIManager))
        {
            return "Visit UI";
        }
        else if (type == typeof(WeekDungeonUIManager))
        {
            return "WeekDungeon UI";
        }
        else if (type == typeof(WorldBossUIManager))
        {
            return "WorldBoss UI";
        }
        else if(type == typeof(WorldMapUIManager))
        {
            return "WorldMap UI";
        }
        else if (type == typeof(BattleVisitUIManager))
        {
            return "BattleVisit UI";
        }
        else if (type == typeof(HeroDetailUIManager))
        {
            return "HeroDetail UI";
        }
        else if (type == typeof(GuildHeroUIManager))
        {
            return "GuildHero UI";
        }
        else if (type == typeof(PetDetailUIManager))
        {
            return "PetDetail UI";
        }
        else if (type == typeof(PointShopUIManager))
        {
            return "PointShop UI";
        }
        else if (type == typeof(SimpleShopUIManager))
        {
            return "SimpleShop UI";
        }
        else if (type == typeof(RubyShopUIManager))
        {
            return "RubyShop UI";
        }
        else if (type == typeof(UnGuildUIManager))
        {
            return "UnGuild UI";
        }
        else if (type == typeof(GuildDungeonUIManager))
        {
            return "GuildDungeon UI";
        }
        else if (type == typeof(PopupUIManager))
        {
            return "Popup UI";
        }
        else if (type == typeof(EventUIManager))
        {
            return "Event UI";
        }
        else if (type == typeof(RankingBoardUIManager))
        {
            return "RankingBoard UI";
        }
        else if (type == typeof(DispatchUIManager))
        {
            return "Dispatch UI";
        }
        else if (type == typeof(TrainingUIManager))
        {
            return "Training UI";
        }
        else if (type == typeof(SecretShopUIManager))
        {
            return "SecretShop UI";
        }
        else if (type == typeof(FirstPaymentUIManager))
        {
            return "FirstPayment UI";
        }
        else if (type == typeof(HeroSummonUIManager))
        {
            return "HeroSummon UI";
        }
        else if (type == typeof(HeroLevelTransUIManager))
        {
            return "HeroLevelTrans UI";
        }
        else if (type == typeof(QuestUIManager))
        {
            return "Quest UI";
        }
        else if (type == typeof(ConsolidationUIManager))
        {
            return "Consolidation UI";
        }
        else if (type == typeof(OccupationUIManager))
        {
            return "Occupation UI";
        }
        else if (type == typeof(PartyUIManager))
        {
            return "Party UI";
        }
        else if (type == typeof(BlockUIManager))
        {
            return "Block UI";
        }
        else if (type == typeof(HeroUIManager))
        {
            return "Hero UI";
        }
        else if (type == typeof(InventoryUIManager))
        {
            return "Inventory UI";
        }
        else if (type == typeof(SingleSpecialShopUIManager))
        {
            return "SingleSpecialShop UI";
        }
        else if (type == typeof(HeroRebirthUIManager))
        {
            return "HeroRebirth UI";
        }
        else if (type == typeof(HeroChoiceUIManager))
        {
            return "HeroChoice UI";
        }
        else if (type == typeof(BattleHeroUIManager))
        {
            return "BattleHero UI";
        }
        else if (type == typeof(BattleRewardUIManager))
        {
            return "BattleReward UI";
        }
        else if (type == typeof(FillterUIManager))
        {
            return "Fillter UI";
        }
        else if (type == typeof(StuffUIManager))
        {
            return "Stuff UI";
        }
        else if (type == typeof(NoticeUIManager))
        {
            return "Notice UI";
        }
        else if (type == typeof(SummonPopupUIManager))
        {
            return "SummonPopup UI";
        }
        else if (type == typeof(InvenUIManager))
        {
            return "Inven UI";
        }
        else if (type == typeof(EquipDetailUIManager))
        {
            return "EquipDetail UI";
        }
        else if (type == typeof(IntroCutSceneUIManager))
        {
            return "IntroCutscene UI";
        }
        else if (type == typeof(BonusUIManager))
        {
            return "Bonus UI";
        }
        else if (type == typeof(PackageUIManager))
        {
            return "Package UI";
        }
        else if (type == typeof(SpecialShopUIManager))
        {
            return "SpecialShop UI";
        }
        else if (type == typeof(RubyPackageUIManager))
        {
            return "RubyPackage UI";
        }
        else if (type == typeof(MarbleUIManager))
        {
            return "Marble UI";
        }
        else if (type == typeof(OpenworldUIManager))
        {
            return "Openworld UI";
        }
        // Any type not listed above yields string.Empty, and that is what Instance passes to
        // GetUIPrefab.
        return string.Empty;
    }

    /// <summary>
    /// Runs for every destroyed manager. Resources.UnloadUnusedAssets releases loaded assets that
    /// nothing references any more.
    /// </summary>
    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }
}
