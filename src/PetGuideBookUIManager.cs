using UnityEngine;

public class PetGuideBookUIManager : BaseUIManager<PetGuideBookUIManager>, IBaseUI
{
	public PetGuideBookWindow petGuideBookWindow;

	public void Init()
	{
		petGuideBookWindow = transform.Find("PetGuideBookWindow").GetComponent<PetGuideBookWindow>();
	}

	public void DestoryUI()
	{
		// Cleared before Destroy so the singleton no longer refers to this object.
		_instance = null;
		Destroy(gameObject);
	}

	void IBaseUI.DestroyForNextScene()
	{
		DestroyForNextScene();
	}
}
