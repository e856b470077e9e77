/*
 * Lets the player choose which heroes, pets or equipment of one grade to dissolve in bulk.
 * ShowPopup takes a type and a grade, switches to the hero scroll area or the shared one, loads
 * that type's list from its data helper and flags every entry as an ingredient. The list view then
 * reads rows through callbacks that branch on the type. Confirm collects the NetIDs still flagged
 * and passes them to the matching Dissolve call, and HidePopup clears the flags, drops the list
 * and pops the UI stack. The type field decides which of the three lists each method uses.
 */
using System.Collections.Generic;
using UnityEngine;
using UI.Helper;

public class DissolveSelectWindow : MonoBehaviour
{
    /// <summary>
    /// Public list view whose m_ScrollView ShowPopup replaces to match the selected type.
    /// </summary>
    public CUIListView dissolveIngredientListView;

    private RewardDataType type;

    /// <summary>
    /// While the popup is open, only the list matching type is filled; the other two are left as
    /// they were.
    /// </summary>
    private List<Hero> heroIngredientDataList;
    private List<Equipment> equipIngredientDataList;
    private List<Pet> petIngredientDataList;

    UILabel infoLab;
    GameObject scrollviewHero, scrollview;
    GameObject scrollHeroObj, scrollObj;

    LocalizeHelper localHelper = null;

    /// <summary>
    /// Must run before ShowPopup, which relies on the list view callbacks, the found widgets and
    /// localHelper.
    /// </summary>
    public void Init()
    {
        dissolveIngredientListView.OnUpdateItem = OnUpdateDissolveIngredient;
        dissolveIngredientListView.OnGetItemCount = OnGetDissolveIngredientCount;

        infoLab = transform.Find("Label").GetComponent<UILabel>();
        scrollviewHero = transform.Find("InnerHero/Scroll").gameObject;
        scrollview = transform.Find("Inner/Scroll").gameObject;
        scrollHeroObj = transform.Find("InnerHero").gameObject;
        scrollObj = transform.Find("Inner").gameObject;

        localHelper = GetComponent<LocalizeHelper>();
    }


    public void ShowPopup(RewardDataType t, int grade)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        GameManager.Instance.AddUI(CloseEvent);

        gameObject.SetActive(true);

        type = t;

        // Heroes use their own InnerHero layout and info text word 85346; pets and equipment share
        // the Inner layout and leave the info text blank.
        if (type == RewardDataType.Hero)
        {
            scrollObj.SetActive(false);
            scrollHeroObj.SetActive(true);
            dissolveIngredientListView.m_ScrollView = scrollviewHero;

            heroIngredientDataList = HeroDataHelper.Instance.GetHeroListFromGrade(grade, true);
            // Every candidate starts selected; ConfirmButtonClick later reads each entry's
            // onIngredient flag.
            for (int i = 0; i < heroIngredientDataList.Count; i++)
                heroIngredientDataList[i].onIngredient = true;

            infoLab.text = LocalizationData.Instance.GetWord(85346);
        }
        else if (type == RewardDataType.Pet)
        {
            scrollObj.SetActive(true);
            scrollHeroObj.SetActive(false);
            dissolveIngredientListView.m_ScrollView = scrollview;

            petIngredientDataList = PetDataHelper.Instance.GetPetListFromGrade(grade);
            for (int i = 0; i < petIngredientDataList.Count; i++)
                petIngredientDataList[i].onIngredient = true;

            infoLab.text = string.Empty;
        }
        else if (type == RewardDataType.Equipment)
        {
            scrollObj.SetActive(true);
            scrollHeroObj.SetActive(false);
            dissolveIngredientListView.m_ScrollView = scrollview;

            equipIngredientDataList = EquipmentDataHelper.Instance.GetEquipmentListFromGrade(grade);
            for (int i = 0; i < equipIngredientDataList.Count; i++)
                equipIngredientDataList[i].onIngredient = true;

            infoLab.text = string.Empty;
        }

        // The rebuild comes after the list and scroll view are set, because the view's callbacks
        // read them.
        Invalidate();
        localHelper.Localize();
    }

    public void HidePopup()
    {
        // Flags are reset before the list reference is dropped, so the entries the data helper
        // returned are not left marked as ingredients.
        if (type == RewardDataType.Hero)
        {
            for (int i = 0; i < heroIngredientDataList.Count; i++)
                heroIngredientDataList[i].onIngredient = false;
            heroIngredientDataList = null;
        }
        else if (type == RewardDataType.Pet)
        {
            for (int i = 0; i < petIngredientDataList.Count; i++)
                petIngredientDataList[i].onIngredient = false;
            petIngredientDataList = null;
        }
        else if (type == RewardDataType.Equipment)
        {
            for (int i = 0; i < equipIngredientDataList.Count; i++)
                equipIngredientDataList[i].onIngredient = false;
            equipIngredientDataList = null;
        }

        GameManager.Instance.BackUI();
    }

    void Invalidate()
    {
        dissolveIngredientListView.Init(true);
    }

    void OnUpdateDissolveIngredient(int index, GameObject go)
    {
        var slot = go.GetComponent<DissolveIngredientHelper>();
        if (type == RewardDataType.Hero)
        {
            slot.RenewSlot(heroIngredientDataList[index]);
        }
        else if (type == RewardDataType.Pet)
        {
            slot.RenewSlot(petIngredientDataList[index]);
        }
        else if (type == RewardDataType.Equipment)
        {
            slot.RenewSlot(equipIngredientDataList[index]);
        }
    }

    int OnGetDissolveIngredientCount()
    {
        if (type == RewardDataType.Hero)
        {
            return heroIngredientDataList.Count;
        }
        else if (type == RewardDataType.Pet)
        {
            return petIngredientDataList.Count;
        }
        else if (type == RewardDataType.Equipment)
        {
            return equipIngredientDataList.Count;
        }

        // Any other type yields 0, so the list view shows no rows.
        return 0;
    }

    void CloseEvent()
    {
        gameObject.SetActive(false);
    }

    public void ConfirmButtonClick()
    {
        // Only entries still flagged are sent, cast to int, e.g. heroes A, B and C with B
        // unflagged give [A.NetID, C.NetID]; if none stay flagged, an empty array is passed.
        List<int> ingredientId = new List<int>();

        if (type == RewardDataType.Hero)
        {
            for (int i = 0; i < heroIngredientDataList.Count; i++)
            {
                Hero hero = heroIngredientDataList[i];
                if (hero.onIngredient)
                    ingredientId.Add((int)hero.NetID);
            }
            HeroDataHelper.Instance.DissolveHero(ingredientId.ToArray());
        }
        else if (type == RewardDataType.Pet)
        {
            for (int i = 0; i < petIngredientDataList.Count; i++)
            {
                Pet pet = petIngredientDataList[i];
                if (pet.onIngredient)
                    ingredientId.Add((int)pet.NetID);
            }
            PetDataHelper.Instance.DissolvePet(ingredientId.ToArray());
        }
        else if (type == RewardDataType.Equipment)
        {
            for (int i = 0; i < equipIngredientDataList.Count; i++)
            {
                Equipment equip = equipIngredientDataList[i];
                if (equip.onIngredient)
                    ingredientId.Add((int)equip.NetID);
            }
            EquipmentDataHelper.Instance.DissolveEquipment(ingredientId.ToArray());
        }

        // HidePopup runs after the dissolve call because it clears the flags the loops above read.
        HidePopup();
    }

    public void CancelButtonClick()
    {
        HidePopup();
    }
}
