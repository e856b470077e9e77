/*
 * Lets the player choose between normal and rare pet feed. Invalidata opens the popup for a pet
 * and shows each feed's icon and owned count. Each choice button stores the choice in
 * Globals.isNormalFeed, which PetBuffStatSlot.Click reads to decide which feed it sends. The
 * buttons then hide the popup and reopen the pet selection window for the same pet.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameDB;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UI.HeroSelection;
using UnityEngine;
using UnityEngine.UI;

public class FeedPopup : MonoBehaviour
{
    UITexture normalFeedIconTex;
    UILabel normalFeedCount;
    UITexture specialFeedIconTex;
    UILabel specialFeedCount;

    Pet mPet;

    bool init;
    void Init()
    {
        if (init)
            return;

        init = true;

        Transform tr = transform;

        normalFeedIconTex = tr.Find("Normal").GetComponent<UITexture>();
        normalFeedCount = tr.Find("Normal/Count/Label").GetComponent<UILabel>();
        specialFeedIconTex = tr.Find("Special").GetComponent<UITexture>();
        specialFeedCount = tr.Find("Special/Count/Label").GetComponent<UILabel>();

        // Item data for both feeds is looked up once here and reused by every Invalidata call,
        // while the counts are read fresh each time.
        normalFeed =  ItemDataHelper.Instance.GetItemData(eItemType.PetFeed, ePetFeed.Nomal.ToInt());
        rareFeed =    ItemDataHelper.Instance.GetItemData(eItemType.PetFeed, ePetFeed.Rare.ToInt());

    }

    ItemInfoData normalFeed;
    ItemInfoData rareFeed;
    public void Invalidata(Pet p)
    {
        Init();

        mPet = p;

        gameObject.SetActive(true);

        normalFeedIconTex.ItemIcon(normalFeed.ID);
        normalFeedCount.text = normalFeed.GetItemCount().ToString();

        specialFeedIconTex.ItemIcon(rareFeed.ID);
        specialFeedCount.text = rareFeed.GetItemCount().ToString();

    }
    
    public void NormalButton()
    {
        Globals.isNormalFeed = true;
        gameObject.SetActive(false);
        PetSelectionUIManager.Instance.petSelectionWindow.ShowWindow(mPet);
    }

    public void SpecialButton()
    {
        Globals.isNormalFeed = false;
        gameObject.SetActive(false);
        PetSelectionUIManager.Instance.petSelectionWindow.ShowWindow(mPet);
    }

    /// <summary>
    /// Closing leaves Globals.isNormalFeed as it was, so the last choice stays in effect.
    /// </summary>
    public void CloseButton()
    {
        gameObject.SetActive(false);
        PetSelectionUIManager.Instance.petSelectionWindow.ShowWindow(mPet);
    }
}
