/*
 * Finds and initializes the quest window and registers DestroyEvent with GameManager.AddUI.
 * DestroyUI goes through GameManager.BackUI, while the registered DestroyEvent clears the
 * singleton and destroys the object.
 */
using System;
using UnityEngine;

public class QuestUIManager : BaseUIManager<QuestUIManager>, IBaseUI
{
	public QuestWindow questWindow { get; private set; }

	public void Init()
	{
		questWindow = transform.Find("QuestWindow").GetComponent<QuestWindow>();

		questWindow.Init();
		GameManager.Instance.AddUI(DestroyEvent);
	}

	public void DestroyUI()
	{
		GameManager.Instance.BackUI();
	}

	private void DestroyEvent()
	{
		_instance = null;
		UnityEngine.Object.Destroy(base.gameObject);
	}

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
