/*
 * Shows one equipment set. SetEquipmentHelper fills the set name, five equipment icons and four
 * stat lines from a SetOptionInfoData, and IconDesc wraps one icon's texture, grade background and
 * grade stars. Clicking an icon looks up the set's equipment again and opens the equipment guide
 * book for the chosen piece.
 */
using UnityEngine;

namespace UI.GuideBook
{
	public class SetEquipmentHelper : MonoBehaviour
	{
		UILabel nameLab;
		IconDesc[] icon = new IconDesc[5];
		UILabel[] statLab = new UILabel[4];

		SetOptionInfoData data;

		LocalizeHelper localHelper;

		bool init;

		void Init()
		{
			if( init == true ) return;
			init = true;

			Transform t = transform;

			nameLab = t.Find( "Name" ).GetComponent<UILabel>();

			for( int i=0; i<5; ++i )
			{
				icon[i] = new IconDesc();
				icon[i].Init( t.Find( string.Format( "EquipGrid/{0}", i ) ));
			}

			for( int i=0; i<4; ++i )
			{
				statLab[i] = t.Find( string.Format( "StatGrid/{0}", i ) ).GetComponent<UILabel>();
			}

			localHelper = GetComponent<LocalizeHelper>();
			localHelper.Localize();
		}

		public void Invalidate( SetOptionInfoData soid )
		{
			Init();
			data = soid;

			EquipmentInfoData[] eids = EquipmentDataHelper.Instance.GetSetEquips( soid.id );
			nameLab.text = LocalizationData.Instance.GetWord( soid.id );

			// Expects GetSetEquips to return at least five pieces, one for each icon slot.
			for( int i=0; i<5; ++i )
			{
				EquipmentInfoData eid = eids[i];
				icon[i].Invalidate( eid );
			}

            for (int i = 0; i < 4; ++i)
            {
                // Each line is wrapped in NGUI color tags and prefixed with i + 2. For example, i
                // = 0 gives "2", localized word 0, then options[0] formatted with values[0].
                statLab[i].text = string.Format("[FFBF7FFF]{0}{1}:[-] {2}", i + 2, localHelper.GetWord(0), soid.options[i].ToStringMultiply100(soid.values[i], true));
            }
		}

		public void IconButtonClick(string _index)
		{
			// _index is the icon slot number, which the button passes as a string.
			int index = int.Parse( _index );
			EquipmentInfoData[] eids = EquipmentDataHelper.Instance.GetSetEquips( data.id );
			BaseUIManager<EquipGuideBookUIManager>.Instance.equipGuideBookWindow.ShowWindow( eids[index].tempEquipment(), -1 , false);
		}
	}

	public class IconDesc
	{
		public UITexture iconTex;

		public UISprite backSpr;

		public UIGrid gradeGrid;
		public UISprite[] gradeSpr = new UISprite[6];

		public void Init(Transform t)
		{
			iconTex = t.GetComponent<UITexture>();
			backSpr = t.Find( "Back" ).GetComponent<UISprite>();
			gradeGrid = t.Find( "Grid" ).GetComponent<UIGrid>();

			for( int i=0; i<6; ++i )
			{
				gradeSpr[i] = t.Find( string.Format( "Grid/{0}", i ) ).GetComponent<UISprite>();
			}
		}

		public void Invalidate( EquipmentInfoData e )
		{
			iconTex.ItemIcon( e.ID );
			backSpr.spriteName = e.grade.GetGradeSpriteNameEquip();
			gradeSpr.SetGrade( gradeGrid, e.grade );
		}
	}
}
