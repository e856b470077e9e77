/*
 * Acts as a drop target in the training window. Dropping a cloned hero icon replays the equip
 * effect and selects that hero, and a click releases the hero.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class TrainingDragHelper : MonoBehaviour
{
    private GameObject equipEffect;

    private bool init = false;

    private void Init()
    {
        if (this.init)
            return;
        this.init = true;

        this.equipEffect = this.transform.Find("Effect").gameObject;
    }

    void OnDisable()
    {
        // The effect stays null until the first drop runs Init.
        if (this.equipEffect != null)
            this.equipEffect.SetActive(false);

    }

    void OnDrop(GameObject go)
    {
        this.Init();

        // Only dragged copies, whose names contain "Clone", are accepted; other dropped objects
        // are ignored.
        if (go.name.Contains("Clone") == false)
            return;

        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Effect_HeroEquip");
        // Deactivating before activating restarts the effect even if it is still showing.
        this.equipEffect.SetActive(false);
        this.equipEffect.SetActive(true);

        UnitIconSlot uis = go.GetComponent<UnitIconSlot>();
        if (uis != null)
            BaseUIManager<TrainingUIManager>.Instance.trainingWindow.SelectHero((int)uis.hero.NetID);
    }

    void OnClick()
    {
        BaseUIManager<TrainingUIManager>.Instance.trainingWindow.ReleaseHero();
    }
}
