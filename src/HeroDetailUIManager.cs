/*
 * Owns the hero detail window with the same lifecycle as the other managers. Init registers
 * DestoryEvent through GameManager.AddUI. DestoryEvent also calls RemoveRenderObj before clearing
 * the singleton and destroying the object.
 */
using System;
using UnityEngine;

public class HeroDetailUIManager : BaseUIManager<HeroDetailUIManager>, IBaseUI
{
	public HeroDetailWindow heroDetailWindow;

	public void Init()
	{
		this.heroDetailWindow = base.transform.Find("HeroDetailWindow").GetComponent<HeroDetailWindow>();
		NonCreateSingleton<GameManager>.Instance.AddUI(new Action(this.DestoryEvent), false);
	}

	public void DestroyUI()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI(true);
	}

	private void DestoryEvent()
	{
		NonCreateSingleton<GameManager>.Instance.RemoveRenderObj();
		_instance = null;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
