/*
 * Filter-and-sort popup that highlights one chosen option in each of three groups (sort, class,
 * element) and sends every change to HeroUIManager's window. ShowUI must run first: it performs
 * the one-time Init lookup, registers CloseEvent with GameManager, switches between hero and pet
 * layouts and sets the starting selection. Each button handler then updates its group's highlight
 * and calls the hero or pet refresh with all three current choices.
 */
using UnityEngine;

public class FillterWindow : MonoBehaviour 
{
	private Sort				eSort;
	private ClassFillter		eClassFillter;
	private ElementFillter		eElementFillter;
	/// <summary>
	/// Each array holds the highlight Sprite of one grid slot, indexed by the slot's child name,
	/// which must equal the matching enum's integer value.
	/// </summary>
	private GameObject[]		sortObj = new GameObject[4];
	private GameObject[]		classObj = new GameObject[5];
	private GameObject[]		elementObj = new GameObject[6];
	private Transform			classSlotTrans;
	private UILabel				lblTitle;
	private LocalizeHelper		localHelper;
	private bool				isHero = true;
	private bool				isInit = false;
	private void	Init()
	{
		// Child lookups run once; later ShowUI calls reuse the cached objects.
		if (isInit)
			return;
		
		isInit = true;
		
		Transform trans = transform;
		for (int i=0;i<4;++i)
		{
			sortObj[i] = trans.Find(string.Format("SortSlot/Grid/{0}/Sprite", i)).gameObject;
		}
		
		for (int i=0;i<5;i++)
		{
			classObj[i] = trans.Find(string.Format("ClassSlot/Grid/{0}/Sprite", i)).gameObject;
		}
		
		for (int i=0;i<6;i++)
		{
			elementObj[i] = trans.Find(string.Format("ElementSlot/Grid/{0}/Sprite", i)).gameObject;
		}
		
		classSlotTrans = trans.Find("ClassSlot");
		lblTitle = transform.Find("Background/Label").GetComponent<UILabel>();

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}
	public void	ShowUI(Sort _eSort = Sort.GradeUp, ClassFillter _eClassFillter = ClassFillter.All, ElementFillter _eElementFillter = ElementFillter.All, bool isHero = true)
	{
		Init();
		GameManager.Instance.AddUI(CloseEvent, false);
		this.isHero = isHero;

		// Pet mode hides sort slots 2 and 3 and class slot 4 by deactivating each slot's parent,
		// so those options can't be picked.
		if (isHero)
		{
			lblTitle.text = LocalizationData.Instance.GetWord(90119);
			sortObj[2].transform.parent.gameObject.SetActive(true);
			sortObj[3].transform.parent.gameObject.SetActive(true);
			classObj[4].transform.parent.gameObject.SetActive(true);
		}
		else
		{
			lblTitle.text = LocalizationData.Instance.GetWord(90120);
			sortObj[2].transform.parent.gameObject.SetActive(false);
			sortObj[3].transform.parent.gameObject.SetActive(false);
			classObj[4].transform.parent.gameObject.SetActive(false);
		}

		this.eSort = _eSort;
		this.eClassFillter = _eClassFillter;
		this.eElementFillter = _eElementFillter;
		
		// Only the slot whose index equals the enum's integer value stays lit; a sort of value 1
		// activates sortObj[1] and hides 0, 2 and 3.
		for (int i=0;i<4;i++)
			sortObj[i].SetActive(i == (int)eSort);
		
		for (int i=0;i<5;i++)
			classObj[i].SetActive(i == (int)eClassFillter);
		
		for (int i=0;i<6;i++)
			elementObj[i].SetActive(i == (int)eElementFillter);
	}
	
	private void	CloseEvent()
	{
		FillterUIManager.Instance.DestroyUI();
	}
	
	public void		CloseButton()
	{
		GameManager.Instance.BackUI(true);
	}
	
	public void		SortButton(string index)
	{
		// Pressing the already selected option returns early, so no refresh is sent.
		if (eSort == Constant.ToEnum<Sort>(index))
			return;
		
		eSort = Constant.ToEnum<Sort>(index);
		
		for (int i=0;i<4;i++)
			sortObj[i].SetActive(i == (int)eSort);
		// All three current choices are passed, so changing one group keeps the other two.
		if (isHero)
			HeroUIManager.Instance.window.FillterInvaildate(eSort, eClassFillter, eElementFillter);
		else
			HeroUIManager.Instance.window.FillterInvaildatePet(eSort, eClassFillter, eElementFillter);
	}
	
	public void ClassButton(string index)
	{
		if (eClassFillter == Constant.ToEnum<ClassFillter>(index))
			return;
		eClassFillter = Constant.ToEnum<ClassFillter>(index);
		
		for (int i=0;i<5;i++)
			classObj[i].SetActive(i == (int)eClassFillter);

		if (isHero)
			HeroUIManager.Instance.window.FillterInvaildate(eSort, eClassFillter, eElementFillter);
		else
			HeroUIManager.Instance.window.FillterInvaildatePet(eSort, eClassFillter, eElementFillter);
	}
	
	public void ElementButton(string index)
	{
		if (eElementFillter == Constant.ToEnum<ElementFillter>(index))
			return;
		eElementFillter = Constant.ToEnum<ElementFillter>(index);
		
		for (int i=0;i<6;i++)
			elementObj[i].SetActive(i == (int)eElementFillter);

		if (isHero)
			HeroUIManager.Instance.window.FillterInvaildate(eSort, eClassFillter, eElementFillter);
		else
			HeroUIManager.Instance.window.FillterInvaildatePet(eSort, eClassFillter, eElementFillter);
	
	}
}
