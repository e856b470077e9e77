/*
 * Owns the hero choice window. Init finds it under the HeroChoiceWindow child and runs its Init,
 * which wires the list view, so this Init must come before ShowWindow. Closing goes through
 * GameManager.BackUI and the DestroyEvent registered with AddUI.
 */
using System;

public class HeroChoiceUIManager : BaseUIManager<HeroChoiceUIManager>, IBaseUI
{
	public HeroChoiceWindow heroChoiceWindow
	{
		get;
		private set;
	}

	public void Init()
	{
		this.heroChoiceWindow = base.transform.Find("HeroChoiceWindow").GetComponentInChildren<HeroChoiceWindow>();
		this.heroChoiceWindow.Init();
		NonCreateSingleton<GameManager>.Instance.AddUI(new Action(this.DestroyEvent), false);
	}

	public void DestroyUI()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI(true);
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
