/*
 * Shows a guide page for a pet. ShowWindow refreshes the pet's basic stats, keeps a deep copy for
 * the info slot, renders the pet through GameManager and fills the profile. Closing goes through
 * BackUI to CloseEvent, which removes the rendered object and asks PetGuideBookUIManager to
 * destroy the UI.
 */
using UnityEngine;
using UI.Helper;

public class PetGuideBookWindow : MonoBehaviour
{
    Pet pet;
    Pet tempPet;
    int curId;

    HeroProfileSlot profileSlot;
    public PetInfoSlot infoSlot { get; set; }

    LocalizeHelper localHelper;

    void Awake()
    {
        Transform tf = transform;
        profileSlot = tf.Find("Profile").GetComponent<HeroProfileSlot>();
        // Awake_Info sets infoSlot, which Invalidate_Info needs when ShowWindow runs.
        Awake_Info();

        localHelper = this.GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow(Pet p, int id)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        this.gameObject.SetActive(true);
        GameManager.Instance.AddUI(CloseEvent);

        pet = p;
        pet.RenewBasicStat();
        // The info slot receives tempPet from DeepCopy, while the profile and the rendering use
        // the pet that was passed in.
        tempPet = pet.DeepCopy();
        curId = id;

        GameManager.Instance.RenderPet(pet);

        profileSlot.Invalidate(pet);
        Invalidate_Info();
    }

    public void HideWindow()
    {
        this.gameObject.SetActive(false);
    }

    void Awake_Info()
    {
        Transform tf = transform;
        infoSlot = tf.Find("Info").GetComponent<PetInfoSlot>();
    }

    void Invalidate_Info()
    {
        infoSlot.Invalidate(tempPet, false);
    }

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI();
    }

    void CloseEvent()
    {
        GameManager.Instance.RemoveRenderObj();

        BaseUIManager<PetGuideBookUIManager>.Instance.DestoryUI();
    }

    public void EvaluateButtonClick()
    {
        BaseUIManager<HeroScoreUIManager>.Instance.heroScoreWindow.ShowWindow((int)pet.ID);
    }
}
