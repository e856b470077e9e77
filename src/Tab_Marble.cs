/*
 * Runs a dice board game tab with 22 tiles: a "First" tile at position 0, then 21 reward slots.
 * ShowWindow fetches board data from MarbleDataHelper, caches the tile positions and renders a
 * running hero model. A play click checks the cost unless the play is free, then sends
 * StartMarble. The server reply gives the moves used and a running point total; the change in that
 * total is the dice roll. Once the dice animation ends, the reward update is applied and the hero
 * walks one tile at a time. Passing position 0 moves on to the next reward set. MarbleDataHelper
 * holds the shared state: curPos, curNumber, point and challengeCount.
 */
using UnityEngine;
using System;
using System.Collections;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class MarbleSlot : MonoBehaviour
{
	private UITexture iconTex;
	private UILabel countLab;
	private GameObject seletObj;
	private RewardSimpleData data;

	/// <summary>
	/// The Invalidate methods call Awake directly, possibly before Unity does, so this flag keeps
	/// the lookups from running twice.
	/// </summary>
	private bool awake;

	public bool isDescRight = true;

	// Methods
	private void Awake()
	{
		if ( true == awake )
		{
			return;
		}
		awake = true;

		Transform t = this.transform;

		this.iconTex = t.Find("Icon").GetComponent<UITexture>();
		this.countLab = t.Find("Amount").GetComponent<UILabel>();
		this.seletObj = t.Find("Select").gameObject;
	}
	
	/// <summary>
	/// The count is made positive, and zero is shown as one: -3 gives "x3" and 0 gives "x1". This
	/// overload does not set data, so ShowItemInfo keeps using whatever data was stored before.
	/// </summary>
	public void Invalidate( int itemIndex, int itemCount )
	{
		this.Awake();

		itemCount = Mathf.Abs( itemCount );
		
		this.iconTex.ItemIcon( itemIndex );
		this.countLab.text = string.Format( "x{0}", itemCount == 0 ? 1 : itemCount );
		this.seletObj.SetActive( false );
	}

	/// <summary>
	/// This overload stores the reward, which ShowItemInfo later passes to the item description
	/// window.
	/// </summary>
	public void Invaildate( RewardSimpleData data )
	{
		this.Awake();
		this.data = data;

		this.iconTex.ItemIcon( data.rewardId );
		this.countLab.text = string.Format( "X{0}", data.count );
		this.seletObj.SetActive( false );
	}

	public void Invalidate_Select( bool active )
	{
		this.Awake();
		this.seletObj.SetActive( active );
	}

	public void ShowItemInfo()
	{
		BaseUIManager<PopupUIManager>.Instance.itemDescWindow.Invaildate( this.transform, this.data, isDescRight );
	}

	public void HideItemInfo()
	{
		BaseUIManager<PopupUIManager>.Instance.itemDescWindow.Hide();
	}
}

public class MarbleTab : MonoBehaviour
{
	private LocalizeHelper localHelper;

	private Transform playerTran;
	private UILabel infoLab;
	private UILabel ownLab;
	private UILabel lblGoods;
	private MarbleSlot firstSlot;
	private UILabel challengeCountLab;
	private UILabel freeLab;
	private Transform costTran;
	private Transform buttonMaskTran;
	private UILabel resultLab;
	private UILabel goodsPointLab;
	private UISprite diceSpr;
	private UILabel socialPoint;
	private GameObject buttonEffectObj;

	/// <summary>
	/// Index 0 holds the First tile and index i+1 holds slot i, so curPos ranges from 0 to 21 and
	/// indexes this array directly.
	/// </summary>
	private Vector3[] marblePoint = new Vector3[22];
	private MarbleSlot[] slot = new MarbleSlot[21];

	private EventData eventData;

	private bool isFree;
	private int cost = 0;
	
	private bool isMove;

	public void Init()
	{
		this.Init_Marble();

		this.localHelper = this.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void ShowWindow()
	{
		MarbleDataHelper.Instance.GetMarbleInfo(()=>{
			this.Init_Marble();
			this.Invalidate();
			// Hero 10005 is rendered as a temporary model playing its run animation. RenewHeroLook
			// then turns it to face along the current edge of the board.
			NonCreateSingleton<GameManager>.Instance.RenderHero( HeroDataHelper.Instance.heroDic[10005].tempHero(), true );
			NonCreateSingleton<GameManager>.Instance.renderObj.GetComponent<AnimationController>().PlayAnimation_Run();

			this.RenewHeroLook();

			this.gameObject.SetActive( true );
		});
	}

	/// <summary>
	/// Disabling the tab removes the rendered hero, so hiding the window also clears the model.
	/// </summary>
	private void OnDisable()
	{
		NonCreateSingleton<GameManager>.Instance.RemoveRenderObj();
	}

	public void HideWindow()
	{
		this.gameObject.SetActive( false );
	}

	/// <summary>
	/// Init_Marble calls this on each ShowWindow, so all children are found again every time the
	/// tab opens.
	/// </summary>
	private void Awake_Marble()
	{
		Transform baseTran = this.transform.Find( "Back_Window" );

		this.playerTran			= baseTran.Find ( "Marble/Player" );
		this.lblGoods		= baseTran.Find ( string.Format( "Reward/Count" ) ).GetComponent<UILabel>();

		this.marblePoint[0] 	= baseTran.Find( "Marble/First" ).transform.localPosition;
		this.firstSlot 			= baseTran.Find( "Marble/First" ).GetComponent<MarbleSlot>();
		for ( int i=0; i<this.slot.Length; i++ )
		{
			this.slot[i] = baseTran.Find( string.Format( "Marble/{0}", i ) ).GetComponent<MarbleSlot>();
			this.marblePoint[i+1] = slot[i].transform.localPosition;
		}

		this.infoLab = baseTran.Find ( "Info/Label" ).GetComponent<UILabel>();
		this.ownLab = baseTran.Find ( "Info/own" ).GetComponent<UILabel>();
		this.freeLab = baseTran.Find ( "Button_Play/Free" ).GetComponent<UILabel>();
		this.costTran = baseTran.Find ( "Button_Play/Cost" );
		this.goodsPointLab = baseTran.Find ( "Button_Play/Cost/Count" ).GetComponent<UILabel>();
		this.buttonMaskTran = baseTran.Find ( "Button_Play/ButtonMask" );
		this.buttonEffectObj = baseTran.Find ( "Button_Play/Free/Effect" ).gameObject;

		this.resultLab = baseTran.Find ( "Result/Label" ).GetComponent<UILabel>();
		this.diceSpr = baseTran.Find ( "Result/Icon" ).GetComponent<UISprite>();

		this.socialPoint = baseTran.Find ( "Info/Count" ).GetComponent<UILabel>();
	}

	private void Init_Marble()
	{
		this.Awake_Marble();
	}

	private void Invalidate()
	{
		this.InvaildateInit();
		this.InvalidateMarble();
		this.InvalidateSub();

		this.RenewPlayButton();
	}

	private void InvaildateInit()
	{
		this.infoLab.text = this.localHelper.GetWord( 3 );
		this.ownLab.text = string.Format( "{0}:", this.localHelper.GetWord( 4 ) );
	}

	private void InvalidateSub()
	{
		this.eventData = EventDataHelper.Instance.GetEventData( GameEventType.Marble );
		this.resultLab.text = string.Format( "{0}/{1}", MarbleDataHelper.Instance.challengeCount, BasisType.MARBLE_PLAY_MAX.GetInt() );

		// Play is free while challengeCount is above MAX minus FREE. For example, with a max of 10
		// and 3 free plays, counts 10, 9 and 8 are free and 7 costs points.
		this.isFree = (MarbleDataHelper.Instance.challengeCount > BasisType.MARBLE_PLAY_MAX.GetInt() - BasisType.MARBLE_FREE_COUNT.GetInt());

		this.freeLab.text = string.Format( this.localHelper.GetWord( 1 ), BasisType.MARBLE_FREE_COUNT.GetInt() );
		this.freeLab.gameObject.SetActive( this.isFree );
		this.costTran.gameObject.SetActive( !this.isFree );

		this.cost = BasisType.MARBLE_BUY_RUBY.GetInt();
		// The base cost is scaled by the event multiplier and truncated: 25 × 0.5 = 12.5 becomes
		// 12.
		this.cost = (int)( this.cost * EventDataHelper.Instance.GetActionSpecialEventFloat( GameEventType.Marble ) );
		this.goodsPointLab.text = this.cost.ToString();

		this.socialPoint.text = GameDataManager.Instance.GetGoodsPoint( GoodsPointType.SocialPoint ).ToString( "N0" );
	}

	private void InvalidateMarble()
	{
		// curPos places the hero, and curNumber picks the reward set from marbleList whose 21
		// rewards fill the slots in order.
		this.playerTran.localPosition = marblePoint[MarbleDataHelper.Instance.curPos];

		MarbleSet data = MarbleDataHelper.Instance.marbleList[MarbleDataHelper.Instance.curNumber];

		this.lblGoods.text = string.Format( "X{0}", BasisType.MARBLE_ROUND_RUBY.GetInt( 1 ) );

		this.firstSlot.Invalidate_Select( false );
		for ( int i=0; i<21; i++ )
		{
			this.slot[i].Invaildate( data.reward[i] );
		}
	}

	private void RenewPlayButton()
	{
		// A challenge count of zero masks the button and hides its effect. The tile under the hero
		// is highlighted: the First tile at position 0, otherwise slot curPos-1.
		this.buttonMaskTran.gameObject.SetActive( MarbleDataHelper.Instance.challengeCount == 0 ? true : false );
		this.buttonEffectObj.gameObject.SetActive( MarbleDataHelper.Instance.challengeCount == 0 ? false : true );
		if ( MarbleDataHelper.Instance.curPos == 0 )
		{
			this.firstSlot.Invalidate_Select( true );
		}
		else
		{
			this.slot[MarbleDataHelper.Instance.curPos-1].Invalidate_Select( true );
		}
	}

	private void MoveHero( int count, Action callback = null )
	{
		this.StartCoroutine( C_MoveHero( count, callback ) );
	}

	IEnumerator C_MoveHero( int count, Action callback = null )
	{
		// The button is masked and the current highlight cleared before moving. RenewPlayButton
		// restores them at the end.
		this.buttonMaskTran.gameObject.SetActive( true );
		this.buttonEffectObj.gameObject.SetActive( false );

		if ( MarbleDataHelper.Instance.curPos == 0 )
		{
			this.firstSlot.Invalidate_Select( false );
		}
		else
		{
			this.slot[MarbleDataHelper.Instance.curPos-1].Invalidate_Select( false );
		}

		int cnt = 0;
		while ( cnt < count)
		{
			NonCreateSingleton<SoundManager>.Instance.PlayEffect( "Sound_Dice_Walk" );

			int curIndex = MarbleDataHelper.Instance.curPos;
			// Position 21 wraps to 0. Each step lerps over 0.5 s, because the timer grows by
			// deltaTime times 2 until it reaches 1.
			int nextIndex = curIndex + 1 >= 22 ? 0 : curIndex + 1;

			Vector3 curPos	= this.marblePoint[curIndex];
			Vector3 nextPos	= this.marblePoint[nextIndex];

			float timer	= 0f;
			float duration = 0.5f;
			float invDuration = 1f / duration;

			while ( timer < 1f )
			{
				yield return null;

				timer += Time.deltaTime * invDuration;

				this.playerTran.localPosition = Vector3.Lerp( curPos, nextPos, timer );
			}

			// curPos is updated after each step so RenewHeroLook faces the right way mid-walk.
			// Landing on 0 increments curNumber and redraws the slots with the next reward set.
			MarbleDataHelper.Instance.curPos = nextIndex;
			this.RenewHeroLook();

			if ( nextIndex == 0 )
			{
				MarbleDataHelper.Instance.curNumber++;
				this.InvalidateMarble();
			}

			cnt++;
		}

		// The callback runs before RenewPlayButton, so isMove is cleared and the reward popup
		// opens before the button state is restored.
		if ( null != callback )
		{	
			callback.Invoke();
		}

		this.RenewPlayButton();
	}

	private void RenewHeroLook()
	{
		// Facing is chosen by position: 0–6 turns to 90°, 7–10 to 180°, 11–17 to 270°, and 18 or
		// more to 0°. A negative position changes nothing.
		int curIndex = MarbleDataHelper.Instance.curPos;

		if ( curIndex >= 0 && curIndex < 7 )
		{
			NonCreateSingleton<GameManager>.Instance.renderObj.transform.rotation = Quaternion.Euler( new Vector3( 0f, 90f, 0f ) );
		}
		else if ( curIndex >= 7 && curIndex < 11 )
		{
			NonCreateSingleton<GameManager>.Instance.renderObj.transform.rotation = Quaternion.Euler( new Vector3( 0f, 180f, 0f ) );
		}
		else if ( curIndex >= 11 && curIndex < 18 )
		{
			NonCreateSingleton<GameManager>.Instance.renderObj.transform.rotation = Quaternion.Euler( new Vector3( 0f, 270f, 0f ) );
		}
		else if ( curIndex >= 18 )
		{
			NonCreateSingleton<GameManager>.Instance.renderObj.transform.rotation = Quaternion.Euler( new Vector3( 0f, 0f, 0f ) );
		}

	}

	public void PlayButtonClick()
	{
		if ( this.isMove == true )
		{
			return;
		}

		// The point check and shop popup run only for paid plays. A false result ends the click
		// before any request is sent.
		if ( false == this.isFree )
		{
			if ( false == GameDataManager.Instance.HaveGoodsPointAndShopPopup( RewardDataType.SocialPoint, this.cost ) )
			{
				return;
			}
		}

		Protocol.StartMarble.Send( null, ( isSuccess, sfsObject, code, result ) =>
		{
			if ( true == isSuccess)
			{
				// 이동이 끝나기 전까지 버튼비활성화.
				this.isMove = true;

				// 주사위 수치 갱신
				byte moveCount = sfsObject.GetByte( "1" );
				short point = sfsObject.GetShort( "2" );
				// The roll is the new point total minus the stored one, so a stored 12 and a
				// received 17 give 5 steps. challengeCount becomes the max minus the returned move
				// count.
				int diceValue = point - MarbleDataHelper.Instance.point;

				MarbleDataHelper.Instance.point = point;
				MarbleDataHelper.Instance.challengeCount = BasisType.MARBLE_PLAY_MAX.GetInt() - moveCount;

				this.DiceAni( diceValue, () => 
				{
					// Applying the update, walking the hero, showing the popup and clearing isMove
					// all happen only when key "3" is in the reply.
					if ( sfsObject.ContainsKey( "3" ) )
					{
						GameUpdateData updateData = new GameUpdateData( sfsObject.GetSFSObject( "3" ) );
						updateData.Renew();
						this.InvalidateSub();

						// 주사위 수치만큼 이동함.
						this.MoveHero( diceValue, ()=>
						{
							this.isMove = false;
							updateData.ShowRewardPopup();
						} );
					}
				} );
			}
		} );
	}

	private void DiceAni( int diceValue, Action callback )
	{
		this.StartCoroutine( DiceAnimation( diceValue, callback ) );
	}
	
	/// <summary>
	/// The dice first cycles faces 1 to 6 twice, 12 frames at 0.1 s each. It then counts up from
	/// face 1 to the rolled value at 0.2 s per face, so a roll of 4 ends on dice_4 after 2.0 s in
	/// all.
	/// </summary>
	IEnumerator DiceAnimation( int dicevalue, Action callback = null ) 
	{ 
		int diceNum = 1;
		for ( int i=0; i<12; i++ )
		{
			yield return new WaitForSeconds( 0.1f );
			this.diceSpr.spriteName = string.Format( "dice_{0}", diceNum );
			diceNum++;

			if ( diceNum == 7 )
			{
				diceNum = 1;
			}
		}
		for ( int i=0; i<dicevalue; i++ )
		{
			yield return new WaitForSeconds( 0.2f );
			this.diceSpr.spriteName = string.Format( "dice_{0}", i+1 );
		}

		callback.Invoke();
	}
}
