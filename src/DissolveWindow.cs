/*
 * Single-item dissolve popup for a hero, a piece of equipment or a pet. Each ShowPopup overload
 * records the type and the item, turns off the all-dissolve toggle, sets a colored notice and
 * fills four reward icons from the item's DissolveRewardData. Confirm either dissolves just this
 * item by its NetID or, when the all-dissolve check is on, closes and opens DissolveSelectWindow
 * for that type and grade.
 */
using UnityEngine;
using UI.Helper;

public class DissolveWindow : MonoBehaviour
{
    RewardDataType type;
    /// <summary>
    /// Only the field matching type is read; the other two may still hold an item from an earlier
    /// show.
    /// </summary>
    Hero heroData;
    Equipment equipData;
    Pet petData;

    RewardSimpleData[] rewardData;

    /// <summary>
    /// Exactly four reward slots: Invalidate reads four entries from DissolveRewardData and throws
    /// IndexOutOfRangeException if there are fewer.
    /// </summary>
    RewardIconHelper[] rewardIcon = new RewardIconHelper[4];
    /// <summary>
    /// Set to false on every show, so bulk mode never carries over from an earlier popup.
    /// </summary>
    bool onAllDissolve = false;
    UISprite checkSpr;

    UILabel infoLab;

    LocalizeHelper localHelper = null;

    public void Init()
    {
        Transform t = transform;

        for (int i = 0; i < 4; i++)
        {
            rewardIcon[i] = t.Find(string.Format("Reward/{0}", i)).GetComponent<RewardIconHelper>();
        }
        checkSpr = t.Find("Check/On").GetComponent<UISprite>();

        infoLab = t.Find("Inner/Label").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
    }

    public void ShowPopup(Hero hero)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        GameManager.Instance.AddUI(CloseEvent);

        gameObject.SetActive(true);

        onAllDissolve = false;

        type = RewardDataType.Hero;
        heroData = hero;

        localHelper.Localize();
        // NGUI color markup wraps the text: heroes get word 0 in one color, while equipment and
        // pets get word 1 in another.
        infoLab.text = string.Format("[FF3A0A]{0}[-]", localHelper.GetWord(0));

        Invalidate();
    }
    public void ShowPopup(Equipment equip)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        GameManager.Instance.AddUI(CloseEvent);

        gameObject.SetActive(true);

        onAllDissolve = false;

        type = RewardDataType.Equipment;
        equipData = equip;

        localHelper.Localize();
        infoLab.text = string.Format("[E5CFB8]{0}[-]", localHelper.GetWord(1));

        Invalidate();
    }
    public void ShowPopup(Pet pet)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        GameManager.Instance.AddUI(CloseEvent);

        gameObject.SetActive(true);

        onAllDissolve = false;

        type = RewardDataType.Pet;
        petData = pet;

        localHelper.Localize();
        infoLab.text = string.Format("[E5CFB8]{0}[-]", localHelper.GetWord(1));

        Invalidate();
    }

    public void HidePopup()
    {
        GameManager.Instance.BackUI();
    }

    /// <summary>
    /// Also runs after each all-dissolve toggle, so the check sprite always matches onAllDissolve.
    /// </summary>
    void Invalidate()
    {
        if (type == RewardDataType.Hero)
        {
            rewardData = heroData.DissolveRewardData;
        }
        else if (type == RewardDataType.Equipment)
        {
            rewardData = equipData.DissolveRewardData;
        }
        else if (type == RewardDataType.Pet)
        {
            rewardData = petData.DissolveRewardData;
        }

        for (int i = 0; i < 4; i++)
        {
            rewardIcon[i].Invalidate(rewardData[i]);
        }

        checkSpr.enabled = onAllDissolve;
    }

    void CloseEvent()
    {
        gameObject.SetActive(false);
    }

    public void ConfirmButtonClick()
    {
        if (type == RewardDataType.Hero)
        {
            HeroDissolve();
        }
        else if (type == RewardDataType.Equipment)
        {
            EquipmentDissolve();
        }
        else if (type == RewardDataType.Pet)
        {
            PetDissolve();
        }
    }

    void EquipmentDissolve()
    {
        if (onAllDissolve)
        {
            HidePopup();
            // The grade is cast to int for DissolveSelectWindow, which then lists every equipment
            // of that grade.
            BaseUIManager<PopupUIManager>.Instance.dissolveSelectWindow.ShowPopup(RewardDataType.Equipment, (int)equipData.curGrade);
        }
        else
        {
            HidePopup();
            // Single dissolve passes a one-element array holding this item's NetID cast to int.
            int[] selectIds = new int[1];
            selectIds[0] = (int)equipData.NetID;

            EquipmentDataHelper.Instance.DissolveEquipment(selectIds);
        }
    }

    void HeroDissolve()
    {
        if (onAllDissolve)
        {
            // In both branches the hero path also destroys the hero selection UI before closing
            // this popup.
            BaseUIManager<HeroSelectionUIManager>.Instance.DestoryUI();
            HidePopup();
            BaseUIManager<PopupUIManager>.Instance.dissolveSelectWindow.ShowPopup(RewardDataType.Hero, (int)heroData.curGrade);
        }
        else
        {
            BaseUIManager<HeroSelectionUIManager>.Instance.DestoryUI();
            HidePopup();
            int[] selectIds = new int[1];
            selectIds[0] = (int)heroData.NetID;

            HeroDataHelper.Instance.DissolveHero(selectIds);
        }
    }

    void PetDissolve()
    {
        if (onAllDissolve)
        {
            HidePopup();
            BaseUIManager<PopupUIManager>.Instance.dissolveSelectWindow.ShowPopup(RewardDataType.Pet, (int)petData.curGrade);
        }
        else
        {
            HidePopup();
            int[] selectIds = new int[1];
            selectIds[0] = (int)petData.NetID;

            PetDataHelper.Instance.DissolvePet(selectIds);
        }
    }

    public void CancelButtonClick()
    {
        HidePopup();
    }

    public void AllDissolveButtonClick()
    {
        onAllDissolve = !onAllDissolve;
        Invalidate();
    }
}
