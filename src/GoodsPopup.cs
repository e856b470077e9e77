/*
 * Shows the player's goods in three groups: five transcendence stone slots, five challenge point
 * slots and three other item slots. Init caches the slot components and item records once, and
 * ShowWindow then activates the popup and calls RenewWindow, which pushes an ID and a current
 * count into each slot. Closing hides the popup and asks UserInfoUIManager to tear the whole user
 * info UI down.
 */
using UI.UserInfo;
using UnityEngine;
using Script.Data.Enum;

public class GoodsPopup : MonoBehaviour {

    private LocalizeHelper localHelper;

	private GoodPointSlot[] stoneGoodPoint = new GoodPointSlot[5];
    private GoodPointSlot[] challengeGoodPoint = new GoodPointSlot[5];
    private GoodPointSlot[] etcGoodPoint = new GoodPointSlot[3];
    private ItemInfoData[] stones = new ItemInfoData[5];
    private ItemInfoData[] etcs = new ItemInfoData[3];
    
	public void Init () {

		Transform tr = transform;
		for (int i = 0; i < 5; i++) {

			stoneGoodPoint[i] = tr.Find (string.Format("Window/Stone/Slot {0}/GoodPoint", i)).GetComponent<GoodPointSlot> ();
			challengeGoodPoint [i] = tr.Find (string.Format("Window/Challenge/Slot {0}/GoodPoint", i)).GetComponent<GoodPointSlot> ();
			// Stone records are fetched with the second argument running 1 to 5, so stones[0]
			// holds the entry for 1.
			stones [i] = ItemDataHelper.Instance.GetItemData (eItemType.TranscendenceStone, i + 1);
		}

        for (int i = 0; i < 3; i++)
        {

            etcGoodPoint[i] = tr.Find(string.Format("Window/Etc/Slot {0}/GoodPoint", i)).GetComponent<GoodPointSlot>();
        }

        // The other three items are looked up with 0 as the second argument, and this order is
        // what maps them to Etc slots 0, 1 and 2.
        etcs[0] = ItemDataHelper.Instance.GetItemData(eItemType.EquipEvolutionStone, 0);
        etcs[1] = ItemDataHelper.Instance.GetItemData(eItemType.SweepTicket, 0);
        etcs[2] = ItemDataHelper.Instance.GetItemData(eItemType.Bait, 0);

        localHelper = this.GetComponent<LocalizeHelper>();
        
    }
	
	public void ShowWindow()
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1.0f, false);
		gameObject.SetActive (true);
        RenewWindow();
        localHelper.Localize();
	}
	
	public void RenewWindow()
	{
		for (int i = 0; i < 5; i++) {

			// GetItemCount is called on every renew rather than stored in Init.
			stoneGoodPoint [i].Invalidate (stones [i].ID, stones [i].GetItemCount ());
		}

        // Challenge slots take the point type's enum value as their ID, and the order Fishing,
        // Guild, Dungeon, Social, OpenWorld fixes which slot shows which point.
        challengeGoodPoint[0].Invalidate(
            (int)GoodsPointType.FishingPoint,
            GameDataManager.Instance.GetGoodsPoint(GoodsPointType.FishingPoint));
        challengeGoodPoint[1].Invalidate(
            (int)GoodsPointType.GuildPoint,
            GameDataManager.Instance.GetGoodsPoint(GoodsPointType.GuildPoint));
        challengeGoodPoint[2].Invalidate(
            (int)GoodsPointType.DungeonPoint,
            GameDataManager.Instance.GetGoodsPoint(GoodsPointType.DungeonPoint));
        challengeGoodPoint[3].Invalidate(
            (int)GoodsPointType.SocialPoint,
            GameDataManager.Instance.GetGoodsPoint(GoodsPointType.SocialPoint));
        challengeGoodPoint[4].Invalidate(
            (int)GoodsPointType.OpenWorldPoint,
            GameDataManager.Instance.GetGoodsPoint(GoodsPointType.OpenWorldPoint));

        for (int i = 0; i < 3; i++)
        {

            etcGoodPoint[i].Invalidate(etcs[i].ID, etcs[i].GetItemCount());
        }
    }

	public void HideWindow()
	{		
		gameObject.SetActive (false);		
	}

	public void CloseButtonClick()
	{		
		HideWindow ();
        BaseUIManager<UserInfoUIManager>.Instance.DestoryUI();
	}


}
