/*
 * Draws one reward icon. Init caches the child widgets once, including the six grade sprites and
 * the optional mask, element and rare-effect children picked by inspector flags. The main
 * Invalidate hides the whole object for a null or None reward. Otherwise it sets icon, shortened
 * count, piece marker, grade, element and class, and rare effect, and stores the reward for the
 * tooltip and MaxCheckRewardCount. The index-based overloads set only icon and count and hide the
 * grade.
 */
using UnityEngine;

namespace UI.Helper
{
	public class RewardIconHelper : MonoBehaviour
	{
		public bool isDescRight = true;
		public bool haveMask;
		public bool haveElement;
		public RewardDescSlot descSlot;
		public bool haveRareEffect;

        /// <summary>
        /// Last reward given to the main Invalidate. The tooltip and MaxCheckRewardCount read it,
        /// so they need that call to have run first; the index-based overloads leave it unchanged.
        /// </summary>
        RewardSimpleData data;
		
		bool init;

		#region Link
		UITexture iconTex;
		UISprite backSpr;
		UILabel countLab;
		UISprite pieceSpr;
		UIGrid gradeGrid;
		UnityEngine.GameObject maskObj;
		UISprite elementSpr;
		UISprite battleStyleSpr;
        UnityEngine.GameObject rareEffectObj;

        private UISprite[] gradeSpr = new UISprite[6];		
		#endregion
		
		public void Init()
		{
			if (init)
				return;
			
			init = true;
			
			Transform tr = transform;
			
			iconTex = tr.GetComponent<UITexture>();
			backSpr = tr.Find("Back").GetComponent<UISprite>();
			countLab = tr.Find("Count").GetComponent<UILabel>();
			pieceSpr = tr.Find("Piece").GetComponent<UISprite>();
			gradeGrid = tr.Find("GradeGrid").GetComponent<UIGrid>();

            for (int i = 0; i < 6; i++)
                gradeSpr[i] = tr.Find(string.Format("GradeGrid/{0}", i)).GetComponent<UISprite>();


            if (haveMask)
                maskObj = tr.Find("Mask").gameObject;

            if (haveElement)
            {
			    elementSpr = tr.Find("Element").GetComponent<UISprite>();
			    battleStyleSpr = tr.Find("Element/BattleStyle").GetComponent<UISprite>();
            }

            if (haveRareEffect)
            {
                rareEffectObj = tr.Find("RareEffect").gameObject;                
            }

			// The count shrinks to fit a fixed 76 by 20 area instead of overflowing it.
			countLab.overflowMethod = UILabel.Overflow.ShrinkContent;
			countLab.SetDimensions(76, 20); 
		}
		#region UI Validation
		public void Invalidate(ItemInfoData iid )
		{
            // Wraps the item id as an Item reward and passes count 0, so the wrapped reward's own
            // count is displayed.
            RewardSimpleData _data = new RewardSimpleData(RewardDataType.Item, iid.ID, 0, 0, 1);
            Invalidate(_data, 0);
        }

        public void Invalidate(RewardSimpleData r, int count = 0)
		{
			Init();
            // When hidden, data keeps the previous reward.
            if (r == null || r.type == RewardDataType.None)
            {
                gameObject.SetActive(false);

                return;
            }

            gameObject.SetActive(true);
            data = r;
			#region Icon

			iconTex.ItemIcon(r.RewardId);

			#endregion
			#region Count

            // A count of 0 falls back to the reward's own count, made positive, so -1500 and 1500
            // display alike.
            if (count == 0)
            {
                countLab.text = string.Format("{0}", Mathf.Abs(r.count).GetShortenMoney());
            }
            else
            {
                countLab.text = string.Format("{0}", count.GetShortenMoney());
            }

			#endregion
			#region Piece

			pieceSpr.enabled = r.IsPiece;
			#endregion
			#region Grade

			int grade = r.Grade;
            // Grade 0 or below hides the grade grid and uses back icon 0; otherwise grade and
            // transcend drive the grid and back.
            if (grade > 0)
            {
                int transcend = r.Transcend;

                gradeGrid.gameObject.SetActive(true);
                gradeSpr.SetGrade(gradeGrid, grade, transcend);
                backSpr.GradeBackIcon(grade);
            }
            else
            {
                gradeGrid.gameObject.SetActive(false);
                backSpr.GradeBackIcon(0);
            }

            #endregion
			#region Element

            if (haveElement)
            {
			    // Only hero and hero-piece rewards show element and class, and their RewardId must
			    // be a key of heroDic.
			    if (data.type == RewardDataType.Hero || data.type == RewardDataType.Hero_Piece)
                {
				    HeroInfoData hid = HeroDataHelper.Instance.heroDic[data.RewardId];
				    elementSpr.gameObject.SetActive(true);
				    elementSpr.spriteName = hid.elementType.GetElementSpriteName(true);
				    battleStyleSpr.spriteName = hid.eClass.GetBattleStyleSpriteName();
                }
			    else
                {
				    elementSpr.gameObject.SetActive(false);
                }
            }
			#endregion
            #region RareEffect
            if (haveRareEffect)
            {
                // The rare effect shows for grade 4 and above.
                rareEffectObj.SetActive(data.Grade >= 4);
            }
            #endregion
        }
		
		/// <summary>
		/// Returns the stored count only when the stored reward has the given type, else 0; unlike
		/// the display, the count is not made positive here.
		/// </summary>
		public int MaxCheckRewardCount(RewardDataType type)
		{
            if (data.type == type)
            {
                return data.count;
            }
			
			return 0;
		}
		
		public void Invalidate_Mask(bool active)
		{
			if (haveMask)
				maskObj.SetActive(active);
		}
		
		/// <summary>
		/// Sets only the icon and the positive count, hiding the piece marker and grade. Data,
		/// mask, element and effect keep their earlier state.
		/// </summary>
		public void Invalidate(int index, int count, bool isPiece)
		{
			Init();

			#region Icon

			iconTex.ItemIcon(index);

			#endregion
			#region Piece
			
			pieceSpr.enabled = false;
			#endregion
			#region Count
			
			countLab.text = string.Format("{0}", Mathf.Abs(count));
			#endregion
			#region Grade

            gradeGrid.gameObject.SetActive(false);
            Debug.LogError("보상 쪽 수정해야됨");
			#endregion
		}

        /// <summary>
        /// Same as the three-argument overload: icon and positive count only, with piece and grade
        /// hidden.
        /// </summary>
        public void Invalidate(int index, int count)
        {
            Init();

            #region Icon

            iconTex.ItemIcon(index);

            #endregion
            #region Piece
            
            pieceSpr.enabled = false;
            #endregion
            #region Count
            
            countLab.text = string.Format("{0}", Mathf.Abs(count));
            #endregion
            #region Grade

            gradeGrid.gameObject.SetActive(false);
            Debug.LogError("보상 쪽 수정해야됨");
            #endregion
        }

        public void Invalidate(int index) 
        {
            
        }

		#region Event
		
		/// <summary>
		/// Opens the shared item tooltip at this transform, on the side chosen by isDescRight, for
		/// the reward stored in data.
		/// </summary>
		public void ShowItemInfo()
		{
		    BaseUIManager<PopupUIManager>.Instance.itemDescWindow.Invaildate(transform, data, isDescRight);
		}	
		
		public void HideItemInfo()
		{
			BaseUIManager<PopupUIManager>.Instance.itemDescWindow.Hide();
		}
		#endregion
		#endregion
	}
}
