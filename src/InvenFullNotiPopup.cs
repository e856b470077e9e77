/*
 * Tells the player that the hero, equipment or pet inventory is full, showing the current and
 * maximum counts from the matching data helper. It offers two actions for that same type. Init
 * must run first to cache the labels. ShowPopup stores the RewardDataType, registers CloseEvent
 * with GameManager so BackUI can hide the popup, and fills the labels.
 */
using UnityEngine;
using Script.Data.Enum;

public class InvenFullNotiPopup : MonoBehaviour {
    RewardDataType type;

    UILabel titleLab;
    UILabel infoLab;

    UILabel goBtnLab;

    LocalizeHelper localHelper;

    public void Init() {
        Transform tf = transform;
        titleLab = tf.Find("Window/Label").GetComponent<UILabel>();
        infoLab = tf.Find("Inner/Label").GetComponent<UILabel>();

        goBtnLab = tf.Find("GoBtn/Button/Label").GetComponent<UILabel>();

        localHelper = this.GetComponent<LocalizeHelper>();
    }

    public void ShowPopup(RewardDataType _type) {
        GameManager.Instance.AddUI(CloseEvent);
        this.gameObject.SetActive(true);

        type = _type;

        Invaildate();

        localHelper.Localize();
    }

    void Invaildate() {
        // A type other than Hero, Equipment or Pet leaves the labels as the previous showing set
        // them.
        switch (type) {
            case RewardDataType.Hero:
                InvaildateHero();
                break;

            case RewardDataType.Equipment:
                InvaildateEquip();
                break;

            case RewardDataType.Pet:
                InvaildatePet();
                break;
        }
    }

    void InvaildateHero()
    {
        goBtnLab.text = localHelper.GetWord(0);

        PopupData popupData = LocalizationData.Instance.GetPopupWord(90002);
        titleLab.text = popupData.title;

        // The popup's info text is a format string that takes the current count as {0} and the
        // maximum as {1}.
        infoLab.text = string.Format(popupData.info, HeroDataHelper.Instance.Count, HeroDataHelper.Instance.MaxCount);
    }

    void InvaildateEquip()
    {
        goBtnLab.text = localHelper.GetWord(1);
        
        PopupData popupData = LocalizationData.Instance.GetPopupWord(90004);
        titleLab.text = popupData.title;

        infoLab.text = string.Format(popupData.info, EquipmentDataHelper.Instance.Count, EquipmentDataHelper.Instance.MaxCount);
    }

    void InvaildatePet()
    {
        goBtnLab.text = localHelper.GetWord(2);

        PopupData popupData = LocalizationData.Instance.GetPopupWord(90003);
        titleLab.text = popupData.title;

        infoLab.text = string.Format(popupData.info, PetDataHelper.Instance.Count, PetDataHelper.Instance.MaxCount);
    }

    public void HidePopup() {
        GameManager.Instance.BackUI();
    }

    void CloseEvent() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike InvenButton, this does not close the popup before passing the type to GoInven.
    /// </summary>
    public void GoButton() {
        GameDataManager.Instance.GoInven(type);
    }

    public void InvenButton() {
        // The popup is closed through BackUI before InvenBuy is called with the stored type.
        HidePopup();

        GameDataManager.Instance.InvenBuy(type);
    }
}
