/*
 * A singleton for the diary window. Init registers DestoryEvent with GameManager.AddUI, so when
 * DestroyUI calls BackUI, that event clears _instance and destroys the object.
 */
using UnityEngine;

public class DiaryUIManager : BaseUIManager<DiaryUIManager>, IBaseUI {
    public DiaryWindow diaryWindow;

    public void Init() {
        diaryWindow = transform.Find("DiaryWindow").GetComponent<DiaryWindow>();

        GameManager.Instance.AddUI(DestoryEvent);
    }

    public void DestroyUI() {
        GameManager.Instance.BackUI();
    }

    private void DestoryEvent() {
        _instance = null;
        Destroy(gameObject);
    }

    void IBaseUI.DestroyForNextScene() {
        DestroyForNextScene();
    }
}
