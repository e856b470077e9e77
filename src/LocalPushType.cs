/*
 * Builds the package shop screens on top of the cash shop table in
 * CashShopDataHelper.Instance.cashShopDic. PackageWindow owns five tabs, and each tab picks its
 * entries by shop_tab_no: one entry for ShiltzsTab and FourStarTab, a scrolling list for HiPassTab
 * and for the two ContactTab instances, whose rows are HiPassSlot or ContactSlot.
 * PackageWindow.Init must run before ShowWindow, because ShowWindow uses the tab buttons and tab
 * references that Init resolves. ShowWindow reloads server data, hides every tab and shows only
 * the chosen one. A buy button checks the sale period and purchase limits and calls
 * GameManager.Purchase. Its callback applies the server reply, then calls ShowWindow again on the
 * same tab so counts and masks are redrawn.
 */
using Script.Data.Enum;
using System;
using System.Collections.Generic;

/// <summary>
/// One list row for a single CashShop entry: the main item icon, up to four package rewards, a
/// title, a price and a mask over the buy button.
/// </summary>
public class ContactSlot : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Tab that BuyItem reopens after a purchase. Nothing here assigns it, so its value comes from
	/// Unity serialization of this public field.
	/// </summary>
	public PackageTab tab;

	private CashShop data;

	private UI.Helper.RewardIconHelper icon;

	/// <summary>
	/// Always exactly four slots. The loops in Init and Invalidate use the literal 4 rather than
	/// MAX_REWARD, so changing one without the other breaks the indexing.
	/// </summary>
	private UI.Helper.RewardIconHelper[] rewards = new UI.Helper.RewardIconHelper[4];

	private const int MAX_REWARD = 4;

	private UIGrid grid;

	private UILabel titleLab;

	private UILabel infoLab;

	private UnityEngine.GameObject maskObj;

	private UILabel needLab;

	private LocalizeHelper localHelper;

	/// <summary>
	/// Invalidate calls Init on every refresh, so this flag keeps the child lookups to the first
	/// call only.
	/// </summary>
	private bool isInit;

	/// <summary>
	/// Resolves children by fixed hierarchy paths. If a path is missing, Find returns null and the
	/// chained GetComponent call throws, so the prefab layout must match these names.
	/// </summary>
	private void Init()
	{
		if (this.isInit)
		{
			return;
		}
		this.isInit = true;
		UnityEngine.Transform transform = base.transform;
		this.icon = transform.Find("Icon").GetComponent<UI.Helper.RewardIconHelper>();
		for (int i = 0; i < 4; i++)
		{
			// Expects children named Reward/0 through Reward/3, one per entry of rewards.
			this.rewards[i] = transform.Find(string.Format("Reward/{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();
		}
		this.grid = transform.Find("Reward").GetComponent<UIGrid>();
		this.titleLab = transform.Find("Title").GetComponent<UILabel>();
		this.infoLab = transform.Find("Info").GetComponent<UILabel>();
		this.maskObj = transform.Find("Button/Mask").gameObject;
		this.needLab = transform.Find("Button/Need/Label").GetComponent<UILabel>();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	/// <summary>
	/// Rebinds this row to a new entry. A list view reuses rows, so every visible field must be
	/// overwritten here, including emptying unused reward slots.
	/// </summary>
	public void Invalidate(CashShop _data)
	{
		this.Init();
		this.data = _data;
		this.icon.Invalidate(this.data.item, 0);
		// The rewards come from a chain of lookups: item.RewardId selects an item record, its
		// package_id selects the package, and GetPackageRewards returns that package's contents.
		List<RewardSimpleData> packageRewards = PackageBoxDataHelper.Instance.GetPackageRewards(ItemDataHelper.Instance.ItemDic[this.data.item.RewardId].package_id);
		// Fills the four slots in order and clears the rest. For example, with two package
		// rewards, slots 0 and 1 show them and slots 2 and 3 are invalidated with null.
		for (int i = 0; i < 4; i++)
		{
			if (i < packageRewards.Count)
			{
				this.rewards[i].Invalidate(packageRewards[i], 0);
			}
			else
			{
				this.rewards[i].Invalidate(null, 0);
			}
		}
		// Asks the NGUI grid to lay out its children again on its next update, since the slot
		// contents have just changed.
		this.grid.repositionNow = true;
		this.titleLab.text = this.data.name;
		// The mask is shown while buy_limit_condition_02 differs from the buy count of the entry
		// identified by buy_limit_condition_01. For example, a required count of 1 against a
		// current count of 0 shows the mask, and 1 against 1 hides it. This matches the rule in
		// BuyButton.
		this.maskObj.SetActive(this.data.buy_limit_condition_02 != CashShopDataHelper.Instance.GetOderLimitItemBuyCount(this.data.buy_limit_condition_01));
		this.needLab.text = this.data.price;
	}

	/// <summary>
	/// Allows the purchase only inside the sale period. The current time comes from GameKeyManager,
	/// and both end dates are inclusive because only a strictly earlier or later tick count is
	/// rejected.
	/// </summary>
	public void BuyButton()
	{
		if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks < this.data.sale_start_date.Ticks || NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks > this.data.sale_end_date.Ticks)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85407);
			return;
		}
		// For the Oder limit type, the purchase goes ahead only when condition_02 equals the
		// referenced buy count. Both the lower and the higher case return silently, with no
		// message.
		if (this.data.buy_limit_type == LimitType.Oder)
		{
			if (this.data.buy_limit_condition_02 < CashShopDataHelper.Instance.GetOderLimitItemBuyCount(this.data.buy_limit_condition_01))
			{
				return;
			}
			if (this.data.buy_limit_condition_02 > CashShopDataHelper.Instance.GetOderLimitItemBuyCount(this.data.buy_limit_condition_01))
			{
				return;
			}
		}
		// BuyItem runs only when GameManager calls this callback with the server reply. Nothing on
		// this path updates local state before that.
		NonCreateSingleton<GameManager>.Instance.Purchase(this.data, delegate(Sfs2X.Entities.Data.SFSObject sfsObject)
		{
			this.BuyItem(sfsObject);
		});
	}

	/// <summary>
	/// Applies a purchase reply. Keys "2", "F" and "1" are optional and handled only if present.
	/// Key "3" is read without a check and feeds RenewBuyCount.
	/// </summary>
	private void BuyItem(Sfs2X.Entities.Data.SFSObject sfsObject)
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Coin", 1f, false, false, false);
		if (sfsObject.ContainsKey("2"))
		{
			int @int = sfsObject.GetInt("2");
			GameDataManager.Instance.RenewSevenCard(@int);
		}
		GameDataManager.Instance.RenewBuyCount(sfsObject.GetInt("3"));
		if (sfsObject.ContainsKey("F"))
		{
			Sfs2X.Entities.Data.ISFSObject sFSObject = sfsObject.GetSFSObject("F");
			// The "F" block updates the first-payment reward state from its own key "1", shows
			// notice 90334 for 5 seconds and reports the BuyFirstRubys event.
			GameDataManager.Instance.SetStatData(GameStatKey.FIRST_PAYMENT_REWARD_STATE, sFSObject.GetInt("1"));
			BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(90334, 5f);
			NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("BuyFirstRubys");
		}
		if (sfsObject.ContainsKey("1"))
		{
			// The "1" object carries the granted rewards. It is applied to game data first and
			// then shown in the reward popup.
			GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
			gameUpdateData.Renew(false);
			gameUpdateData.ShowRewardPopup(false, -1);
			// For ruby items, the item count is added straight to the local VIP experience, and
			// Refrash recalculates from it.
			if (this.data.item.type == RewardDataType.Ruby)
			{
				VIPDataHelper.Instance.myVip.curExp += this.data.item.count;
				VIPDataHelper.Instance.Refrash();
			}
		}
		// The local buy count is raised before the window is reopened, so the redraw in ShowWindow
		// already sees the new count.
		CashShopDataHelper.Instance.AddBuyCount(this.data.id);
		BaseUIManager<PackageUIManager>.Instance.window.ShowWindow(this.tab);
	}
}
/// <summary>
/// A list tab holding every entry whose shop_tab_no equals tab. PackageWindow uses two instances of
/// it, for Contact and for Equipment, which differ only in their serialized tab value.
/// </summary>
public class ContactTab : UnityEngine.MonoBehaviour
{
	public int tab;

	private List<CashShop> dataList;

	private UILabel titleLab;

	private LocalizeHelper localHelper;

	public CUIListView view;

	public void Init()
	{
		// The list is built only on the first Init. Later Init calls keep it, even if cashShopDic
		// has changed since.
		if (this.dataList == null)
		{
			this.dataList = new List<CashShop>();
			foreach (var current in CashShopDataHelper.Instance.cashShopDic)
			{
				if (current.Value.shop_tab_no == this.tab)
				{
					this.dataList.Add(current.Value);
				}
			}
		}
		// CUIListView pulls its row count and row contents through these two callbacks.
		this.view.OnUpdateItem = new Action<int, UnityEngine.GameObject>(this.OnUpdateItem);
		this.view.OnGetItemCount = new Func<int>(this.OnGetItemCount);
		UnityEngine.Transform transform = base.transform;
		this.titleLab = transform.Find("Title").GetComponent<UILabel>();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void ShowTab()
	{
		base.gameObject.SetActive(true);
		// With no entries, the tab is shown but the title is left as it was and the list view is
		// not initialised.
		if (this.dataList.Count == 0)
		{
			return;
		}
		// The period is taken from the first entry only, so every entry on this tab is treated as
		// sharing one sale window. [BF6000]...[-] is NGUI colour markup around the localized
		// title, and both dates are written as yyyy.MM.dd.
		this.titleLab.text = string.Format("[BF6000]{0}[-]({1:yyyy.MM.dd} ~ {2:yyyy.MM.dd})", new object[]
		{
			this.localHelper.GetWord(0),
			this.dataList[0].sale_start_date,
			this.dataList[0].sale_end_date
		});
		// Rebuilds the list view, which then draws its rows through the callbacks registered in
		// Init.
		this.view.Init(true);
	}

	public void HideTab()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// index comes from the list view and is trusted to be below OnGetItemCount's value.
	/// </summary>
	public void OnUpdateItem(int index, UnityEngine.GameObject go)
	{
		go.GetComponent<ContactSlot>().Invalidate(this.dataList[index]);
	}

	public int OnGetItemCount()
	{
		// Guards against the view asking for a count before Init has built the list.
		if (this.dataList == null)
		{
			return 0;
		}
		return this.dataList.Count;
	}
}
/// <summary>
/// A single-offer tab bound to the first entry found with shop_tab_no 2. Which entry is first
/// depends on the dictionary's enumeration order.
/// </summary>
public class FourStarTab : UnityEngine.MonoBehaviour
{
	private CashShop data;

	private UILabel titleLab;

	private UILabel countLab;

	private UnityEngine.GameObject maskObj;

	private UILabel buttonLab;

	private UITexture backTex;

	private LocalizeHelper localHelper;

	public void Init()
	{
		// The entry is looked up only while data is still null. Once found, it is kept across
		// repeated Init calls.
		if (this.data == null)
		{
			foreach (var current in CashShopDataHelper.Instance.cashShopDic)
			{
				if (current.Value.shop_tab_no == 2)
				{
					this.data = current.Value;
					break;
				}
			}
		}
		UnityEngine.Transform transform = base.transform;
		this.titleLab = transform.Find("Title").GetComponent<UILabel>();
		this.countLab = transform.Find("Count").GetComponent<UILabel>();
		this.maskObj = transform.Find("Button/Mask").gameObject;
		this.buttonLab = transform.Find("Button/Label").GetComponent<UILabel>();
		this.backTex = transform.Find("Texture").GetComponent<UITexture>();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void ShowTab()
	{
		base.gameObject.SetActive(true);
		if (this.data == null)
		{
			return;
		}
		this.titleLab.text = string.Format("[BF6000]{0}[-]({1:yyyy.MM.dd} ~ {2:yyyy.MM.dd})", new object[]
		{
			this.localHelper.GetWord(0),
			this.data.sale_start_date,
			this.data.sale_end_date
		});
		// Shows the remaining purchases out of the limit. For example, a limit of 5 with 2 bought
		// shows "3/5".
		this.countLab.text = string.Format("{0}/{1}", this.data.buy_limit_condition_01 - CashShopDataHelper.Instance.GetBuyCount(this.data.id), this.data.buy_limit_condition_01);
		// Masks the button once the buy count reaches the limit exactly.
		this.maskObj.SetActive(this.data.buy_limit_condition_01 == CashShopDataHelper.Instance.GetBuyCount(this.data.id));
		this.buttonLab.text = this.data.price;
		// The background texture name depends on the current language, so each language needs its
		// own package2_ texture.
		this.backTex.PackageTex(string.Format("package2_{0}", Extensions.languageType()));
	}

	public void HideTab()
	{
		base.gameObject.SetActive(false);
	}

	public void BuyButtonClick()
	{
		if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks < this.data.sale_start_date.Ticks || NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks > this.data.sale_end_date.Ticks)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85407);
			return;
		}
		// Only the BuyCount limit type blocks a sold-out purchase here. Other limit types go
		// straight to Purchase.
		if (this.data.buy_limit_type == LimitType.BuyCount && this.data.buy_limit_condition_01 == CashShopDataHelper.Instance.GetBuyCount(this.data.id))
		{
			return;
		}
		NonCreateSingleton<GameManager>.Instance.Purchase(this.data, delegate(Sfs2X.Entities.Data.SFSObject sfsObject)
		{
			this.BuyItem(sfsObject);
		});
	}

	private void BuyItem(Sfs2X.Entities.Data.SFSObject sfsObject)
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Coin", 1f, false, false, false);
		if (sfsObject.ContainsKey("2"))
		{
			int @int = sfsObject.GetInt("2");
			GameDataManager.Instance.RenewSevenCard(@int);
		}
		GameDataManager.Instance.RenewBuyCount(sfsObject.GetInt("3"));
		if (sfsObject.ContainsKey("F"))
		{
			Sfs2X.Entities.Data.ISFSObject sFSObject = sfsObject.GetSFSObject("F");
			GameDataManager.Instance.SetStatData(GameStatKey.FIRST_PAYMENT_REWARD_STATE, sFSObject.GetInt("1"));
			BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(90334, 5f);
			NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("BuyFirstRubys");
		}
		if (sfsObject.ContainsKey("1"))
		{
			GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
			gameUpdateData.Renew(false);
			gameUpdateData.ShowRewardPopup(false, -1);
			if (this.data.item.type == RewardDataType.Ruby)
			{
				VIPDataHelper.Instance.myVip.curExp += this.data.item.count;
				VIPDataHelper.Instance.Refrash();
			}
		}
		CashShopDataHelper.Instance.AddBuyCount(this.data.id);
		// Reopens on the Four tab so the count label and mask reflect the increment above.
		BaseUIManager<PackageUIManager>.Instance.window.ShowWindow(PackageTab.Four);
	}
}
/// <summary>
/// A list row for the HiPass tab. It matches ContactSlot in layout and reply handling, but uses a
/// plain buy-count limit and shows it in infoLab as remaining/limit.
/// </summary>
public class HiPassSlot : UnityEngine.MonoBehaviour
{
	private CashShop data;

	private UI.Helper.RewardIconHelper icon;

	private UI.Helper.RewardIconHelper[] rewards = new UI.Helper.RewardIconHelper[4];

	private const int MAX_REWARD = 4;

	private UIGrid grid;

	private UILabel titleLab;

	private UILabel infoLab;

	private UnityEngine.GameObject maskObj;

	private UILabel needLab;

	private LocalizeHelper localHelper;

	private bool isInit;

	private void Init()
	{
		if (this.isInit)
		{
			return;
		}
		this.isInit = true;
		UnityEngine.Transform transform = base.transform;
		this.icon = transform.Find("Icon").GetComponent<UI.Helper.RewardIconHelper>();
		for (int i = 0; i < 4; i++)
		{
			this.rewards[i] = transform.Find(string.Format("Reward/{0}", i)).GetComponent<UI.Helper.RewardIconHelper>();
		}
		this.grid = transform.Find("Reward").GetComponent<UIGrid>();
		this.titleLab = transform.Find("Title").GetComponent<UILabel>();
		this.infoLab = transform.Find("Info").GetComponent<UILabel>();
		this.maskObj = transform.Find("Button/Mask").gameObject;
		this.needLab = transform.Find("Button/Need/Label").GetComponent<UILabel>();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void Invalidate(CashShop _data)
	{
		this.Init();
		this.data = _data;
		this.icon.Invalidate(this.data.item, 0);
		List<RewardSimpleData> packageRewards = PackageBoxDataHelper.Instance.GetPackageRewards(ItemDataHelper.Instance.ItemDic[this.data.item.RewardId].package_id);
		for (int i = 0; i < 4; i++)
		{
			if (i < packageRewards.Count)
			{
				this.rewards[i].Invalidate(packageRewards[i], 0);
			}
			else
			{
				this.rewards[i].Invalidate(null, 0);
			}
		}
		this.grid.repositionNow = true;
		this.titleLab.text = this.data.name;
		// Same remaining/limit format as the single tabs. For example, a limit of 1 with 0 bought
		// shows "1/1".
		this.infoLab.text = string.Format("{0}/{1}", this.data.buy_limit_condition_01 - CashShopDataHelper.Instance.GetBuyCount(this.data.id), this.data.buy_limit_condition_01);
		// The mask appears exactly when the bought count equals buy_limit_condition_01, which is
		// the same case BuyButton rejects for the BuyCount type.
		this.maskObj.SetActive(this.data.buy_limit_condition_01 == CashShopDataHelper.Instance.GetBuyCount(this.data.id));
		this.needLab.text = this.data.price;
	}

	public void BuyButton()
	{
		if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks < this.data.sale_start_date.Ticks || NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks > this.data.sale_end_date.Ticks)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85407);
			return;
		}
		if (this.data.buy_limit_type == LimitType.BuyCount && this.data.buy_limit_condition_01 == CashShopDataHelper.Instance.GetBuyCount(this.data.id))
		{
			return;
		}
		NonCreateSingleton<GameManager>.Instance.Purchase(this.data, delegate(Sfs2X.Entities.Data.SFSObject sfsObject)
		{
			this.BuyItem(sfsObject);
		});
	}

	private void BuyItem(Sfs2X.Entities.Data.SFSObject sfsObject)
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Coin", 1f, false, false, false);
		if (sfsObject.ContainsKey("2"))
		{
			int @int = sfsObject.GetInt("2");
			GameDataManager.Instance.RenewSevenCard(@int);
		}
		GameDataManager.Instance.RenewBuyCount(sfsObject.GetInt("3"));
		if (sfsObject.ContainsKey("F"))
		{
			Sfs2X.Entities.Data.ISFSObject sFSObject = sfsObject.GetSFSObject("F");
			GameDataManager.Instance.SetStatData(GameStatKey.FIRST_PAYMENT_REWARD_STATE, sFSObject.GetInt("1"));
			BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(90334, 5f);
			NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("BuyFirstRubys");
		}
		if (sfsObject.ContainsKey("1"))
		{
			GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
			gameUpdateData.Renew(false);
			gameUpdateData.ShowRewardPopup(false, -1);
			if (this.data.item.type == RewardDataType.Ruby)
			{
				VIPDataHelper.Instance.myVip.curExp += this.data.item.count;
				VIPDataHelper.Instance.Refrash();
			}
		}
		CashShopDataHelper.Instance.AddBuyCount(this.data.id);
		// After a purchase, the window always returns to the HiPass tab.
		BaseUIManager<PackageUIManager>.Instance.window.ShowWindow(PackageTab.HiPass);
	}
}
/// <summary>
/// List tab fixed to shop_tab_no 3. Its rows must carry HiPassSlot, because OnUpdateItem fetches
/// that component.
/// </summary>
public class HiPassTab : UnityEngine.MonoBehaviour
{
	private List<CashShop> dataList;

	private UILabel titleLab;

	private LocalizeHelper localHelper;

	public CUIListView view;

	public void Init()
	{
		if (this.dataList == null)
		{
			this.dataList = new List<CashShop>();
			foreach (var current in CashShopDataHelper.Instance.cashShopDic)
			{
				if (current.Value.shop_tab_no == 3)
				{
					this.dataList.Add(current.Value);
				}
			}
		}
		this.view.OnUpdateItem = new Action<int, UnityEngine.GameObject>(this.OnUpdateItem);
		this.view.OnGetItemCount = new Func<int>(this.OnGetItemCount);
		UnityEngine.Transform transform = base.transform;
		this.titleLab = transform.Find("Title").GetComponent<UILabel>();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void ShowTab()
	{
		base.gameObject.SetActive(true);
		if (this.dataList.Count == 0)
		{
			return;
		}
		this.titleLab.text = string.Format("[BF6000]{0}[-]({1:yyyy.MM.dd} ~ {2:yyyy.MM.dd})", new object[]
		{
			this.localHelper.GetWord(0),
			this.dataList[0].sale_start_date,
			this.dataList[0].sale_end_date
		});
		this.view.Init(true);
	}

	public void HideTab()
	{
		base.gameObject.SetActive(false);
	}

	public void OnUpdateItem(int index, UnityEngine.GameObject go)
	{
		// Binds a recycled row to the entry at this index.
		go.GetComponent<HiPassSlot>().Invalidate(this.dataList[index]);
	}

	public int OnGetItemCount()
	{
		if (this.dataList == null)
		{
			return 0;
		}
		return this.dataList.Count;
	}
}
/// <summary>
/// Owns the package window. Init finds the Window child and initialises it once, through the isInit
/// guard in PackageWindow.
/// </summary>
public class PackageUIManager : BaseUIManager<PackageUIManager>, IBaseUI
{
	public PackageWindow window;

	public void Init()
	{
		this.window = base.transform.Find("Window").GetComponent<PackageWindow>();
		this.window.Init();
	}

	public void DestroyUI()
	{
		// Clears the static _instance field before the object is destroyed, and refreshes the top
		// menu notice for the Package UI.
		BaseUIManager<PackageUIManager>._instance = null;
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Package);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		this.DestroyForNextScene();
	}
}
/// <summary>
/// tabButton index i corresponds to the PackageTab value whose integer form is i. ShowWindow and
/// TapButton both rely on that mapping.
/// </summary>
public class PackageWindow : UnityEngine.MonoBehaviour
{
	private PackageTab TabType;

	private UI.Helper.TabButtonHelper[] tabButton = new UI.Helper.TabButtonHelper[5];

	private const int MAX_TAB = 5;

	private LocalizeHelper localHelper;

	private ShiltzsTab shiltzsTab;

	private FourStarTab fourStarTab;

	private HiPassTab hiPassTab;

	private ContactTab contactTab;

	private ContactTab EquipmentTab;

	private bool isInit;

	/// <summary>
	/// Runs once. It requests store product data, initialises all five tabs and plays the popup
	/// sound.
	/// </summary>
	public void Init()
	{
		if (this.isInit)
		{
			return;
		}
		this.isInit = true;
		NonCreateSingleton<IAPManager>.Instance.requestProductData();
		UnityEngine.Transform transform = base.transform;
		for (int i = 0; i < 5; i++)
		{
			this.tabButton[i] = transform.Find(string.Format("TabGrid/{0}", i)).GetComponent<UI.Helper.TabButtonHelper>();
		}
		this.shiltzsTab = transform.Find("Main/Shiltzs").GetComponent<ShiltzsTab>();
		this.fourStarTab = transform.Find("Main/Four").GetComponent<FourStarTab>();
		this.hiPassTab = transform.Find("Main/HiPass").GetComponent<HiPassTab>();
		this.contactTab = transform.Find("Main/Contact").GetComponent<ContactTab>();
		// The Equipment tab reuses ContactTab. Its entries differ only through the tab value
		// serialized on that object.
		this.EquipmentTab = transform.Find("Main/Equipment").GetComponent<ContactTab>();
		this.shiltzsTab.Init();
		this.fourStarTab.Init();
		this.hiPassTab.Init();
		this.contactTab.Init();
		this.EquipmentTab.Init();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);
	}

	/// <summary>
	/// Everything after the analytics event waits for LoadServerData's callback, so tab selection
	/// and display use freshly loaded shop data. Each call also registers CloseEvent with
	/// GameManager.AddUI, including the calls made after a purchase.
	/// </summary>
	public void ShowWindow(PackageTab type)
	{
		NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("EnterTheJackpotPackageAtFirstTime");
		CashShopDataHelper.Instance.LoadServerData(delegate
		{
			this.TabType = type;
			NonCreateSingleton<GameManager>.Instance.AddUI(new Action(this.CloseEvent), false);
			for (int i = 0; i < 5; i++)
			{
				// Enables only the button whose index equals the selected tab's integer value.
				this.tabButton[i].Enable((int)this.TabType == i);
			}
			// Hides every tab first, so exactly one tab is visible after the switch. A PackageTab
			// value with no case leaves all five hidden.
			this.shiltzsTab.HideTab();
			this.fourStarTab.HideTab();
			this.hiPassTab.HideTab();
			this.contactTab.HideTab();
			this.EquipmentTab.HideTab();
			PackageTab tabType = this.TabType;
			switch (tabType)
			{
			case PackageTab.Shiltzs:
				this.shiltzsTab.ShowTab();
				break;
			case PackageTab.Four:
				this.fourStarTab.ShowTab();
				break;
			case PackageTab.HiPass:
				this.hiPassTab.ShowTab();
				break;
			case PackageTab.Contact:
				this.contactTab.ShowTab();
				break;
			case PackageTab.Equipment:
				this.EquipmentTab.ShowTab();
				break;
			}
		});
	}

	/// <summary>
	/// name is the tab index written as text. int.Parse throws on anything that is not a number.
	/// Tapping the tab that is already active does nothing.
	/// </summary>
	public void TapButton(string name)
	{
		int num = int.Parse(name);
		if (this.tabButton[num].IsActive())
		{
			return;
		}
		this.ShowWindow(Constant.ToEnum<PackageTab>(num));
	}

	/// <summary>
	/// Closing goes through GameManager's UI stack rather than destroying the window directly.
	/// </summary>
	public void CloseButton()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI(true);
	}

	/// <summary>
	/// Registered through AddUI in ShowWindow. It tears down the whole package manager.
	/// </summary>
	private void CloseEvent()
	{
		BaseUIManager<PackageUIManager>.Instance.DestroyUI();
	}

	public void HelpButton()
	{
		// Opens help entry 73035, the same entry RubyPackageWindow uses.
		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73035);
	}
}
/// <summary>
/// Owns the ruby package window and follows the same pattern as PackageUIManager, refreshing the
/// RubyPackage notice on teardown.
/// </summary>
public class RubyPackageUIManager : BaseUIManager<RubyPackageUIManager>, IBaseUI
{
	public RubyPackageWindow window;

	public void Init()
	{
		this.window = base.transform.Find("Window").GetComponent<RubyPackageWindow>();
		this.window.Init();
	}

	public void DestroyUI()
	{
		BaseUIManager<RubyPackageUIManager>._instance = null;
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.RubyPackage);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		this.DestroyForNextScene();
	}
}
/// <summary>
/// Shows two sub-tabs side by side, with no tab selection. Unlike PackageWindow, Init has no guard,
/// so a second call initialises both sub-tabs again and replays the sound.
/// </summary>
public class RubyPackageWindow : UnityEngine.MonoBehaviour
{
	private LocalizeHelper localHelper;

	public SevenCardTab sevenCardTab
	{
		get;
		private set;
	}

	public DiaFundTab diaFundTab
	{
		get;
		private set;
	}

	public void Init()
	{
		UnityEngine.Transform transform = base.transform;
		this.sevenCardTab = transform.Find("SevenCard").GetComponent<SevenCardTab>();
		this.diaFundTab = transform.Find("DiaFund").GetComponent<DiaFundTab>();
		this.sevenCardTab.Init();
		this.diaFundTab.Init();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);
	}

	/// <summary>
	/// Clears the top menu notice, registers CloseEvent for the back stack, then refreshes both
	/// sub-tabs.
	/// </summary>
	public void ShowWindow()
	{
		TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.None);
		NonCreateSingleton<GameManager>.Instance.AddUI(new Action(this.CloseEvent), false);
		this.sevenCardTab.ShowWindow();
		this.diaFundTab.ShowWindow();
	}

	public void CloseButton()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI(true);
	}

	private void CloseEvent()
	{
		BaseUIManager<RubyPackageUIManager>.Instance.DestroyUI();
	}

	public void HelpButton()
	{
		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73035);
	}
}
/// <summary>
/// A single-offer tab bound to the first entry with shop_tab_no 1. It works like FourStarTab but
/// uses the package1_ background texture.
/// </summary>
public class ShiltzsTab : UnityEngine.MonoBehaviour
{
	private CashShop data;

	private UILabel titleLab;

	private UILabel countLab;

	private UnityEngine.GameObject maskObj;

	private UILabel buttonLab;

	private UITexture backTex;

	private LocalizeHelper localHelper;

	public void Init()
	{
		if (this.data == null)
		{
			foreach (var current in CashShopDataHelper.Instance.cashShopDic)
			{
				if (current.Value.shop_tab_no == 1)
				{
					this.data = current.Value;
					break;
				}
			}
		}
		UnityEngine.Transform transform = base.transform;
		this.titleLab = transform.Find("Title").GetComponent<UILabel>();
		this.countLab = transform.Find("Count").GetComponent<UILabel>();
		this.maskObj = transform.Find("Button/Mask").gameObject;
		this.buttonLab = transform.Find("Button/Label").GetComponent<UILabel>();
		this.backTex = transform.Find("Texture").GetComponent<UITexture>();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void ShowTab()
	{
		base.gameObject.SetActive(true);
		if (this.data == null)
		{
			return;
		}
		this.titleLab.text = string.Format("[BF6000]{0}[-]({1:yyyy.MM.dd} ~ {2:yyyy.MM.dd})", new object[]
		{
			this.localHelper.GetWord(0),
			this.data.sale_start_date,
			this.data.sale_end_date
		});
		// Shows the remaining purchases out of the limit, for example "0/1" once a single allowed
		// purchase has been made.
		this.countLab.text = string.Format("{0}/{1}", this.data.buy_limit_condition_01 - CashShopDataHelper.Instance.GetBuyCount(this.data.id), this.data.buy_limit_condition_01);
		this.maskObj.SetActive(this.data.buy_limit_condition_01 == CashShopDataHelper.Instance.GetBuyCount(this.data.id));
		this.buttonLab.text = this.data.price;
		this.backTex.PackageTex(string.Format("package1_{0}", Extensions.languageType()));
	}

	public void HideTab()
	{
		base.gameObject.SetActive(false);
	}

	public void BuyButtonClick()
	{
		if (NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks < this.data.sale_start_date.Ticks || NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks > this.data.sale_end_date.Ticks)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85407);
			return;
		}
		// A sold-out BuyCount entry returns without a message. The visible mask from ShowTab is
		// the only feedback.
		if (this.data.buy_limit_type == LimitType.BuyCount && this.data.buy_limit_condition_01 == CashShopDataHelper.Instance.GetBuyCount(this.data.id))
		{
			return;
		}
		NonCreateSingleton<GameManager>.Instance.Purchase(this.data, delegate(Sfs2X.Entities.Data.SFSObject sfsObject)
		{
			this.BuyItem(sfsObject);
		});
	}

	private void BuyItem(Sfs2X.Entities.Data.SFSObject sfsObject)
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Coin", 1f, false, false, false);
		if (sfsObject.ContainsKey("2"))
		{
			int @int = sfsObject.GetInt("2");
			GameDataManager.Instance.RenewSevenCard(@int);
		}
		GameDataManager.Instance.RenewBuyCount(sfsObject.GetInt("3"));
		if (sfsObject.ContainsKey("F"))
		{
			Sfs2X.Entities.Data.ISFSObject sFSObject = sfsObject.GetSFSObject("F");
			GameDataManager.Instance.SetStatData(GameStatKey.FIRST_PAYMENT_REWARD_STATE, sFSObject.GetInt("1"));
			BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(90334, 5f);
			NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("BuyFirstRubys");
		}
		if (sfsObject.ContainsKey("1"))
		{
			GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
			gameUpdateData.Renew(false);
			gameUpdateData.ShowRewardPopup(false, -1);
			if (this.data.item.type == RewardDataType.Ruby)
			{
				VIPDataHelper.Instance.myVip.curExp += this.data.item.count;
				VIPDataHelper.Instance.Refrash();
			}
		}
		CashShopDataHelper.Instance.AddBuyCount(this.data.id);
		// Reopens on the Shiltzs tab so the refreshed count and mask are shown.
		BaseUIManager<PackageUIManager>.Instance.window.ShowWindow(PackageTab.Shiltzs);
	}
}
