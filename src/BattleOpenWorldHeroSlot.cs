/*
 * Drives the open-world battle party panel: the player's own card, three party cards and fourteen
 * small HP indicators for other players. Init binds all of them by child path. Invalidate
 * refreshes the player's own card and hides the party cards. Only Invalidate_Party turns them back
 * on, as it parses the party array, fills the cards and registers a minimap marker for each party
 * hero. Update runs RenewOtherState, which is throttled to once every three seconds and shows an
 * indicator for each player in HeroManager's list who is neither the player nor a party member.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class BattleOpenWorldHeroSlot : MonoBehaviour
{
	/// <summary>
	/// There are three slots, filled in Init from the children named Party/0 to Party/2.
	/// </summary>
	public BattleOpenWorldHeroHelper[] partyMember = new BattleOpenWorldHeroHelper[3];
	/// <summary>
	/// The count of 14 must match both loops over it and the children Party/Other/Grid/0 to 13.
	/// </summary>
	OtherSlot[] otherSlot = new OtherSlot[14];

	UIGrid partyGrid;
	UIGrid otherGrid;

	// 악령 (PVP미니)의 체력비율을 항상 실시간으로 하기에는 무리가 있어 중간저으로 갱신을 해야한다.
	float otherStateTimer = 0;

	/// <summary>
	/// This is the number of seconds between runs of RenewOtherState.
	/// </summary>
	readonly float OTHER_STATE_RENEW_INTERVAL = 3.0f;

	public BattleOpenWorldHeroHelper myHero { get; private set; }

	public void Init()
	{
		Transform tran = this.transform;
		myHero = tran.Find("My").GetComponent<BattleOpenWorldHeroHelper>();
		myHero.Init();

		partyGrid = tran.Find("Party").GetComponent<UIGrid>();
		otherGrid = tran.Find("Party/Other/Grid").GetComponent<UIGrid>();

		for (int i = 0; i < 3; ++i)
		{
			partyMember[i] = tran.Find(string.Format("Party/{0}", i)).GetComponent<BattleOpenWorldHeroHelper>();
			partyMember[i].Init();
		}

		for (int i = 0; i < 14; ++i)
		{
			otherSlot[i] = new OtherSlot(tran.Find(string.Format("Party/Other/Grid/{0}", i)));
		}
	}

	void Update()
	{
		RenewOtherState();
	}

	public void Invalidate()
	{
		// 파티원 정보로 적용
		Invalidate_Mine();
		for (int i = 0; i < 3; ++i)
		{
			// These slots stay hidden until Invalidate_Party activates them with server party
			// data.
			partyMember[i].gameObject.SetActive(false);			// 파티원이 될 부모뿐이다. party회의 오픈이 와야 세팅된다.
		}

		if (NonCreateSingleton<MultiManager>.Instance.IsInParty)
		{
			NonCreateSingleton<MultiManager>.Instance.RenewOpenWorldPartyInfo(true);
		}
	}

	public void Invalidate_Mine()
	{
		PlayerController player = NonCreateSingleton<MultiManager>.Instance.MyHeroCont;
		if(player != null)
		{
			// The card is filled from the local controller's live HP and hero, with the name from
			// the logged-in user info. The HUD ratio is also pushed so the overhead bar matches.
			myHero.Invalidate((int)player.hero.ID, (int)player.hero.curLevel, GameDataManager.Instance.userInfo.NicName, player.damageCont.CurHp, player.damageCont.MaxHp);
			player.hudCont.helper.RenewDestHpRatio(player.damageCont.CurHpRatio);
		}
	}


	public void Invalidate_Party(ISFSArray partyArr)
	{
		for (int i = 0; i < 3; ++i)
		{
			partyMember[i].gameObject.SetActive(false);
		}

		// Entry i fills partyMember[i], so partyArr is expected to hold at most three entries. If
		// an entry lists several heroes, each one rewrites the same card, and the last one with
		// known user info wins.
		for (int i = 0; i < partyArr.Count; ++i)
		{
			ISFSObject obj = partyArr.GetSFSObject(i);
			int uid = obj.GetInt("1");
			byte classInList = obj.GetByte("3");
			ISFSArray heroArr = obj.GetSFSArray("2");

			for (int j = 0; j < heroArr.Count; ++j)
			{
				ISFSObject hero = heroArr.GetSFSObject(j);
				// 1 : 프사에서 사용할 영웅 코드
				// 2 : 영웅 ID
				// 3 : 현재 Hp
				// 4 : 최대 Hp
				// 	5: 레벨
				//  6 : position X
				//  7 : position Z

				short heroKey = hero.GetShort("1");
				int heroId = hero.GetInt("2");
				int curHp = hero.GetInt("3");
				int maxHp = hero.GetInt("4");
				int level = hero.GetInt("5");
				// The positions arrive as shorts and are scaled by 0.01 for the minimap marker,
				// e.g. posX 1234 gives x 12.34.
				short posX = (short)hero.GetShort("6");
				short posZ = (short) hero.GetShort("7");

				// If the uid is not a known party member, the card stays hidden, but the minimap
				// marker below is still added.
				PartyUserInfo info = NonCreateSingleton<MultiManager>.Instance.GetPartyUserInfo(uid);
				if(info != null)
				{
					partyMember[i].gameObject.SetActive(true);
					partyMember[i].Invalidate(heroId, level, info.name, curHp, maxHp);
				}

				// 미니맵 파티원 설정
                SimpleDrawMinimap draw = new SimpleDrawMinimap(DrawMinimapType.Party, new Vector3(posX * 0.01f, 0, posZ * 0.01f), false);
				BattleUIManager.Instance.battleWindow.openWorldSlot.minimapSlot.AddDrawItem(draw);
			}
		}
		// The grid is re-laid out because the cards' active states just changed.
		partyGrid.enabled = true;
		partyGrid.Reposition();
	}

	void RenewOtherState()
	{
		// The timer starts at 0, so the first run happens as soon as Time.time passes 0. After
		// that it runs every OTHER_STATE_RENEW_INTERVAL seconds.
		if (Time.time > otherStateTimer)
		{
			otherStateTimer = Time.time + OTHER_STATE_RENEW_INTERVAL;

			/// 내 살림 / 파티원을 제외하고 14 가 있으면 모두 표시, 아니면 파티원 빼고 다
			PlayerController player;
			bool isMy;
			bool isParty;
			// Indicator i mirrors playerList[i]. Players past index 13 get no indicator, and
			// indicators past the list's end are hidden.
			for (int i = 0; i < 14; ++i)
			{
				if(i < HeroManager.Instance.playerList.Count)
				{
					player = HeroManager.Instance.playerList[i];
					if(player == null)
					{
						otherSlot[i].Invalidate(false);
						continue;
					}

					isMy = (player.hero.uidOfMaster == GameDataManager.Instance.userInfo.ID);
					isParty = IsParty(player.hero.uidOfMaster);
					// The player's own and party members' entries hide their indicator rather than
					// passing it to the next player.
					if (isMy || isParty)
					{
						otherSlot[i].Invalidate(false);
						continue;
					}

					otherSlot[i].Invalidate(true, player.IsDie, player.GetHpRatio());
				}
				else
				{
					otherSlot[i].Invalidate(false);
				}
			}

			// The grid is re-laid out because indicators may have been toggled on or off.
			otherGrid.enabled = true;
			otherGrid.Reposition();
		}
	}

	bool IsParty(int uid)
	{
		// Outside a party this always returns false. Inside one it scans MultiManager's member
		// list for the uid.
		if (NonCreateSingleton<MultiManager>.Instance.IsInParty)
		{
			PartyUserInfo info;
			for(int i=0; i<NonCreateSingleton<MultiManager>.Instance.partyMember.Count; ++i)
			{
				info = NonCreateSingleton<MultiManager>.Instance.partyMember[i];
				if(uid == info.uid)
				{
					return true;
				}
			}
		}
		return false;
	}

	public BattleOpenWorldHeroHelper GetPartyMemberWithUid(int uid)
	{
		for(int i=0; i<partyMember.Length; ++i)
		{
			var helper = partyMember[i];
			// data is set only by RenewSlot. Cards filled through Invalidate_Party match here only
			// on whatever data RenewSlot last gave them.
			if(helper != null && helper.data != null && helper.data.userId == uid)
			{
				return helper;
			}
		}

		return null;
	}

	/// <summary>
	/// Wraps one small indicator made of a Die sprite and a Normal sprite whose fill shows the HP
	/// ratio.
	/// </summary>
	class OtherSlot
	{
		GameObject cachedObj;
		UISprite dieSpr;
		UISprite liveSpr;

		public OtherSlot(Transform t)
		{
			cachedObj = t.gameObject;
			dieSpr = t.Find("Die").GetComponent<UISprite>();
			liveSpr = t.Find("Normal").GetComponent<UISprite>();
		}

		public void Invalidate(bool active, bool isDie = false, float ratio = 0)
		{
			if (active)
			{
				cachedObj.SetActive(true);
				dieSpr.enabled = isDie;
				liveSpr.enabled = !isDie;
				// The fill is updated only while the player is alive. When dead, the Normal sprite
				// is disabled and keeps its last fill.
				if (!isDie)
				{
					liveSpr.fillAmount = ratio;
				}
			}
			else
			{
				cachedObj.SetActive(false);
			}
		}
	}
}
