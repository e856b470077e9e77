/*
 * Lists the outcome of a dissolve, one row per dissolved item showing its name and rewards. Init
 * must run first: it wires the CUIListView's count and row callbacks and fetches the
 * LocalizeHelper. ShowPopup then pushes CloseEvent onto GameManager's UI stack, stores the result
 * list and rebuilds the list view, which calls back for the row count and for each row it draws.
 */
using System.Collections.Generic;
using UnityEngine;
using UI.Helper;

public class DissolveResultWindow : MonoBehaviour
{
    /// <summary>
    /// One result row: the matching data helper looks up the display name from the id, and the
    /// reward array is kept as given.
    /// </summary>
    public class DissolveResultInfo
    {
        public string ingredientName;
        public RewardSimpleData[] reward;

        public void Init_Equip(int equipId, RewardSimpleData[] r)
        {
            this.ingredientName = EquipmentDataHelper.Instance.GetEquipment(equipId).Name;
            this.reward = r;
        }

        public void Init_Pet(int petId, RewardSimpleData[] r)
        {
            this.ingredientName = PetDataHelper.Instance.GetPet(petId).Name;
            this.reward = r;
        }

        public void Init_Hero(int heroId, RewardSimpleData[] r)
        {
            this.ingredientName = HeroDataHelper.Instance.GetHero(heroId).Name;
            this.reward = r;
        }
    }


    public CUIListView dissolveResultListView;

    private List<DissolveResultInfo> dissolveResultDataList = new List<DissolveResultInfo>();

    private LocalizeHelper localHelper = null;


    public void Init()
    {
        dissolveResultListView.OnUpdateItem = OnUpdateDissolveResult;
        dissolveResultListView.OnGetItemCount = OnGetDissolveResultCount;

        localHelper = GetComponent<LocalizeHelper>();
    }

    public void ShowPopup(List<DissolveResultInfo> dissolveResult)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        GameManager.Instance.AddUI(CloseEvent);

        gameObject.SetActive(true);
        localHelper.Localize();

        // The caller's list is stored by reference, not copied, so rows read whatever that list
        // holds when the view asks.
        dissolveResultDataList = dissolveResult;

        Invalidate();
    }

    public void HidePopup()
    {
        GameManager.Instance.BackUI();
    }

    void Invalidate()
    {
        dissolveResultListView.Init(true);
    }

    /// <summary>
    /// The list view supplies the index, which must stay below the count that
    /// OnGetDissolveResultCount returned.
    /// </summary>
    void OnUpdateDissolveResult(int index, GameObject go)
    {
        var slot = go.GetComponent<DissolveResultHelper>();
        slot.RenewSlot(dissolveResultDataList[index]);
    }

    int OnGetDissolveResultCount()
    {
        return dissolveResultDataList.Count;
    }

    void CloseEvent()
    {
        gameObject.SetActive(false);
    }

    public void ConfirmButtonClick()
    {
        HidePopup();
    }
}
