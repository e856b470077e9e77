/*
 * Finds the training window and its two popups under this object and initializes each. DestoryUI
 * clears the stored instance, refreshes the town training notice and destroys the whole UI.
 */
using UnityEngine;

public class TrainingUIManager : BaseUIManager<TrainingUIManager>, IBaseUI
{
    #region IBaseUI, OnEvent
    void IBaseUI.DestroyForNextScene() { this.DestroyForNextScene(); }
    #endregion

    public TrainingWindow trainingWindow { get; private set; }
    public TrainingSkillListPopup skillListPopup { get; private set; }
    public TrainingResultPopup resultPopup { get; private set; }

    public void Init()
    {
        this.trainingWindow = this.transform.Find("TrainingWindow").GetComponent<TrainingWindow>();
        this.skillListPopup = this.transform.Find("SkillListPopup").GetComponent<TrainingSkillListPopup>();
        this.resultPopup = this.transform.Find("ResultPopup").GetComponent<TrainingResultPopup>();

        this.trainingWindow.Init();
        this.skillListPopup.Init();
        this.resultPopup.Init();
    }

    public void DestoryUI()
    {
        // _instance is cleared before destruction so the stored reference does not point at the
        // destroyed object.
        _instance = null;
        TownUIManager.Instance.topMenuWindow.InvalidateNotice(UIType.Training);
        Destroy(this.gameObject);
    }
}
