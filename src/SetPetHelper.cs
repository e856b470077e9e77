/*
 * Shows one pet in the pet guide book. Invalidate runs Init on first use, then sets the grade
 * background, icon and grade stars from PetInfoData. It also keeps a temporary Pet, which the
 * click handler opens in the pet guide book window. The Mask object is looked up and toggled only
 * when isMask is set.
 */
using UnityEngine;

public class SetPetHelper : MonoBehaviour
{
	public bool isMask;
	UISprite backSpr;
	UITexture iconTex;
	UIGrid gradeGrid;
	UISprite[] gradeSpr = new UISprite[6];
	GameObject maskObj;

	Pet mPet;

	bool isInit;

	void Init()
	{
		if( isInit == true ) return;
		isInit = true;

		Transform t = transform;

		backSpr = t.Find( "Back" ).GetComponent<UISprite>();
		iconTex = t.Find( "Icon" ).GetComponent<UITexture>();
		gradeGrid = t.Find( "GradeGrid" ).GetComponent<UIGrid>();
		for( int i=0; i<6; ++i )
		{
			gradeSpr[i] = t.Find( string.Format( "GradeGrid/{0}", i ) ).GetComponent<UISprite>();
		}

		if( isMask == true ) maskObj = t.Find( "Mask" ).gameObject;
	}

	public void Invalidate( PetInfoData data, bool Mask = false )
	{
		Init();

		mPet = data.tempPet();
		backSpr.spriteName = data.grade.GetGradeSpriteNameEquip();
		iconTex.ItemIcon( data.index );
		gradeGrid.gameObject.SetActive( true );
		gradeSpr.SetGrade( gradeGrid, data.grade );

		if( isMask == true ) maskObj.SetActive( Mask );
	}

	public void IconButtonClick()
	{
		BaseUIManager<PetGuideBookUIManager>.Instance.petGuideBookWindow.ShowWindow( mPet, 0 );
	}
}
