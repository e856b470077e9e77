/*
 * Fills Count pet slots, found as Window/0 upward, with every pet whose GuideBook_Tab equals
 * typeIndex. Start runs Invalidate when the object starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetPetTree : MonoBehaviour 
{
	public int Count;
	SetPetHelper[] setPetHelper;

	bool isInit;

	public int typeIndex = 1;

	List<PetInfoData> petList = new List<PetInfoData>();

	void Init()
	{
		if( isInit == true ) return;
		isInit = true;

		setPetHelper = new SetPetHelper[Count];

		for( int i=0; i<Count; ++i )
		{
			setPetHelper[i] = transform.Find( "Window/" + i ).GetComponent<SetPetHelper>();
		}
	}

	void Start()
	{
		Invalidate();
	}

	public void Invalidate()
	{
		Init();
		petList.Clear();

		foreach (KeyValuePair<int, PetInfoData> _list in PetDataHelper.Instance.petDic) 
		{
			if(_list.Value.GuideBook_Tab == typeIndex)
				petList.Add(_list.Value);
		}

		// Each pet's slot is chosen by its GuideBook_Num, not by its order in petDic.
		for( int i=0; i<Count; ++i ) 
			setPetHelper[petList[i].GuideBook_Num].Invalidate(petList[i]);
	} 
}
