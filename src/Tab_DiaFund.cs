/*
 * Runs a one-time purchase tab with eight reward rows. DiaFundTab looks up cash shop entry 100,
 * draws each DiaFundSlot, adds up the amounts the rows show for the description, and hands the
 * entry to GameManager.Purchase when Buy is pressed. Each slot reads GameDataManager for the paid
 * flag and for its per-row reward state, which is -1, 0 or 1. Claiming a row sends the fund level
 * to the server, applies the returned update, and redraws that row. After a purchase, BuyItem
 * applies the reply, sets IS_DIAFUND_PAYMENT and runs Init again, so every row and the buy button
 * are redrawn.
 */
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UnityEngine;

public class DiaFundSlot : MonoBehaviour
{
	private LocalizeHelper localHelper;

	private int _idx;

	private GameObject buttonMask;

	private GameObject foreObj;

	private GameObject completeObj;

	private UILabel titleLab;

	private UILabel lblCount;

	/// <summary>
	/// Invaildate calls Init on every redraw, so this flag makes sure the child lookups and
	/// localization happen only once per component.
	/// </summary>
	private bool isInit;

	// Methods
	private void Init()
	{
		if ( true == this.isInit )
		{
			return;
		}
		this.isInit = true;

		Transform t = this.transform;

		this.titleLab		= t.Find("Signpost/Label").GetComponent<UILabel>();
		this.buttonMask		= t.Find("Button/Mask").gameObject;
		this.foreObj			= t.Find("Fore").gameObject;
		this.completeObj		= t.Find("Mask").gameObject;
		this.lblCount			= t.Find("Count").GetComponent<UILabel>();

		this.localHelper = this.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	/// <summary>
	/// Row 0 shows the item count of cash shop entry 100. Rows 1 and up show DIA_FUND_PRICE for the
	/// level from GetLevelDiaFund(idx), and put that level in the title.
	/// </summary>
	public void Invaildate( int idx )
	{
		this.Init();

		this._idx = idx;
		if ( 0 == idx )
		{
			this.lblCount.text = string.Format( "{0} {1}", CashShopDataHelper.Instance.cashShopDic[100].item.count, this.localHelper.GetWord( 0 ) );
			this.titleLab.text = this.localHelper.GetWord( 1 );
		}
		else
		{
			this.lblCount.text = string.Format( "{0} {1}", BasisType.DIA_FUND_PRICE.GetInt( GameDataManager.Instance.GetLevelDiaFund( idx ) ), this.localHelper.GetWord( 0 ) );
			this.titleLab.text = string.Format( "[AAFF00][Lv.{0}][-] {1}", GameDataManager.Instance.GetLevelDiaFund( idx ), this.localHelper.GetWord( 2 ) );
		}
		
		// Until payment, every row shows only the button mask, whatever its reward state is.
		if ( true == GameDataManager.Instance.IsPaymented() )
		{
			this.setState( GameDataManager.Instance.IsRewardedDiaFund( this._idx ) );
		}
		else
		{
			this.buttonMask.SetActive( true );
			this.foreObj.SetActive( false );
			this.completeObj.SetActive( false );
		}
	}

	/// <summary>
	/// A state of -1 shows only the mask, 0 shows only the fore object, and 1 shows only the
	/// complete object. Any other value hides all three.
	/// </summary>
	private void setState( int state )
	{
		this.buttonMask.SetActive( -1 == state );
		this.foreObj.SetActive( 0 == state );
		this.completeObj.SetActive( 1 == state );
	}

	public void OnClickSlot()
	{
		if ( true == GameDataManager.Instance.IsPaymented() )
		{
			// Only -1 (a message) and 0 (a claim) do anything. State 1, or any other value, falls
			// through silently.
			switch ( GameDataManager.Instance.IsRewardedDiaFund( this._idx ) )
			{
			case -1:	BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow( 85091 );			break;
			case 0:		this.rewardDia();	break;
			}
		}
		else
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow( 85092 );
		}
	}

	private void rewardDia()
	{
		SFSObject obj = SFSObject.NewInstance();
		// The request carries the fund level from GetLevelDiaFund, not the row index.
		obj.PutInt( "1", GameDataManager.Instance.GetLevelDiaFund( this._idx ) );

		Protocol.RewardDiaFund.Send( obj, ( isSuccess, sfsObject, code, result ) =>
		{
			if ( true == isSuccess)
			{
				NonCreateSingleton<SoundManager>.Instance.PlayEffect( "Sound_Coin" );
				GameUpdateData updateData = new GameUpdateData( sfsObject.GetSFSObject( "1" ) );
				updateData.Renew();
				updateData.ShowRewardPopup();

				// The returned key "2" is stored before the redraw, so Invaildate reads the
				// updated data. On failure nothing changes.
				GameDataManager.Instance.SetStatData( GameStatKey.DIA_FUND_REWARD_STATE, sfsObject.GetInt( "2" ) );
				this.Invaildate( this._idx );
			}
		} );
	}
}

public class DiaFundTab : MonoBehaviour
{
	private LocalizeHelper localHelper;

	private Transform	_t;
	private UILabel		_title;
	private UILabel		_desc;
	private UILabel		spoonExpLab;

	/// <summary>
	/// This single entry supplies the purchase price, the item count added to the total, and the
	/// data handed to Purchase.
	/// </summary>
	private const int _cashShopIdx = 100;
	private int _allAmount = 0;
	private CashShop data;

	public void Init()
	{
		this.localHelper = this.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();

		this._t = this.transform;

		this._title = this._t.Find( "lblTitle" ).GetComponent<UILabel>();
		this._desc = this._t.Find( "descBackground/Label" ).GetComponent<UILabel>();
		this.spoonExpLab = this._t.Find( "Exp" ).GetComponent<UILabel>();

		this.setDiaPrice();
		// The buy button is masked once GameDataManager reports the fund as paid.
		this._t.Find( "btnBuy/ButtonMask" ).gameObject.SetActive( GameDataManager.Instance.IsPaymented() );
		this.UpdateRemainDia();
	}

	public void ShowWindow()
	{
		this.gameObject.SetActive( true );
	}

	public void HideWindow()
	{
		this.gameObject.SetActive( false );
	}

	private void setDiaPrice()
	{
		this.data = CashShopDataHelper.Instance.cashShopDic[_cashShopIdx];
		this._allAmount = 0;
		// The rows are found as "Table/0" to "Table/7". The loop also adds the price for
		// GetLevelDiaFund(0), so if each of the eight lookups gives 50 and the item count is 300,
		// the total is 400 + 300 = 700.
		for ( int i = 0; 8 > i; ++i )
		{
			this._t.Find( "Table/" + i ).GetComponent<DiaFundSlot>().Invaildate( i );
			this._allAmount += BasisType.DIA_FUND_PRICE.GetInt( GameDataManager.Instance.GetLevelDiaFund( i ) );
		}
		this._allAmount += CashShopDataHelper.Instance.cashShopDic[_cashShopIdx].item.count;
		
		// Word 0 is a format string that takes the total amount as {0} and the price as {1}.
		this._desc.text = string.Format( this.localHelper.GetWord(0), _allAmount, data.price );
		this.spoonExpLab.text = string.Format( "{0} +{1}", this.localHelper.GetWord( 1 ), data.item.count );
	}

	public void UpdateRemainDia()
	{
	}

	public void OnClickBuy()
	{
		// Buying stops early if IsCBT(true) returns true or the fund is already paid.
		if ( true == NonCreateSingleton<GameManager>.Instance.IsCBT( true ) )
			return;

		if ( true == GameDataManager.Instance.IsPaymented() )
			return;

		NonCreateSingleton<GameManager>.Instance.Purchase( this.data
			, ( sfsObject ) =>
			{
				this.BuyItem( sfsObject );
			}
		);
	}

	private void BuyItem( SFSObject sfsObject )
	{
		// Key "F" is present only with a first-payment reward. Its state is stored and a notice is
		// shown.
		if ( true == sfsObject.ContainsKey("F") )
		{
			ISFSObject firstRewardObj = sfsObject.GetSFSObject("F");
			
			GameDataManager.Instance.SetStatData( GameStatKey.FIRST_PAYMENT_REWARD_STATE, firstRewardObj.GetInt("1") );
			BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow( 90334, 5 );
			NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience( "BuyFirstRubys" );
		}

		if ( true == sfsObject.ContainsKey( "1" ))
		{
			GameUpdateData updateData = new GameUpdateData( sfsObject.GetSFSObject( "1" ));
			updateData.Renew();
			updateData.ShowRewardPopup();

			// VIP experience grows by the item count only when the item type is Ruby.
			if ( RewardDataType.Ruby == this.data.item.type )
			{
				VIPDataHelper.Instance.myVip.curExp += data.item.count;
				VIPDataHelper.Instance.Refrash();
			}
		}

		if ( true == sfsObject.ContainsKey( "2" ) )
		{
			int rowid = sfsObject.GetInt("2");
			GameDataManager.Instance.RenewSevenCard( rowid );
		}

		// Key "3" is read without a ContainsKey check, unlike "F", "1" and "2".
		GameDataManager.Instance.RenewBuyCount( sfsObject.GetInt( "3" ) );

		// set PlayerInfo
		GameDataManager.Instance.SetStatData( GameStatKey.IS_DIAFUND_PAYMENT, 1 );

		// Init runs after the payment stat is set, so the rows and the buy mask are redrawn from
		// the updated data.
		this.Init();

		// set RubyPackage
		BaseUIManager<RubyPackageUIManager>.Instance.window.sevenCardTab.Invalidate();

		// set adbrix
		NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience( "BuyRubyFund" );
		NonCreateSingleton<AdbrixManager>.Instance.Buy( "BuyRubyFundb" );
	}
}
