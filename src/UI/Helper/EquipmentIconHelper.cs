/*
 * Draws an icon for equipment, a hero or a pet: the texture, the grade background, the "+strength"
 * label and the grade stars. Optional parts are enabled per prefab through haveSetButton and
 * haveNew. Init looks up children once, and only the optional children whose flags are set.
 */
using UnityEngine;

namespace UI.Helper
{
    public class EquipmentIconHelper : MonoBehaviour
    {
        // 셋트버튼 켜놨는지?
        public bool haveSetButton;
        /// <summary>
        /// When true, the "New" sprite is looked up and the equipment overload decides whether to
        /// show it.
        /// </summary>
        public bool haveNew;

        UITexture iconTex;
        UISprite backSpr;
        UILabel strengthLab;

        UIGrid gradeGrid;
        UISprite[] gradeSpr = new UISprite[6];

        UIButton setButton;

        UISprite newSpr;

        bool init;

        void Init()
        {
            if (init)
                return;

            init = true;

            var trans = transform;

            // The icon texture sits on this object itself, not on a child.
            iconTex = trans.GetComponent<UITexture>();
            strengthLab = trans.Find("Strength").GetComponent<UILabel>();
            backSpr = trans.Find("Back").GetComponent<UISprite>();

            gradeGrid = trans.Find("GradeGrid").GetComponent<UIGrid>();
            for (int i = 0; i < 6; i++)
            {
                gradeSpr[i] = trans.Find(string.Format("GradeGrid/{0}", i)).GetComponent<UISprite>();
            }

            if (haveSetButton)
            {
                setButton = trans.Find("SetButton").GetComponent<UIButton>();
            }

            if (haveNew)
            {
                newSpr = trans.Find("New").GetComponent<UISprite>();
            }
        }

        // 장비 아이콘 세팅
        public void Invalidate(Equipment e)
        {
            Init();

            iconTex.ItemIcon((int)e.ID);
            backSpr.GradeBackIcon((int)e.curGrade);

            // For example, a strength of 3 shows "+3".
            strengthLab.text = string.Format("+{0}", e.curStrength);

            gradeSpr.SetGrade(gradeGrid, (int)e.curGrade);

            if (haveSetButton)
            {
                // 셋드아이템이 없을때 흰색표시
                setButton.defaultColor = Color.white;
            }

            if (haveNew)
            {
                Equipment best = NonCreateSingleton<EquipmentDataHelper>.Instance.GetBestEquipByParts(e.Data.Parts);

                // Shown when the best equipment for the same parts has a higher fight point than
                // this item. It is hidden when no best item is found.
                newSpr.enabled = best == null ? false : best.FightPoint > e.FightPoint;
            }
        }

        /// <summary>
        /// Call this after Invalidate(Equipment), because that method resets the set button to
        /// white. It does nothing when the prefab has no set button.
        /// </summary>
        public void InvaildateSet(int index)
        {
            if (haveSetButton == false)
                return;

            // 셋드아이템이 0번째일때 초록색 표시
            if (index == 0)
            {
                setButton.defaultColor = Color.green;
            }
            // 셋드아이템이 0번째가 아닌 다른걸 착용했을때 노란색 표시
            else
            {
                setButton.defaultColor = Color.yellow;
            }
        }

        public void Invalidate(Hero h)
        {
            Init();

            iconTex.ItemIcon((int)h.ID);
            backSpr.GradeBackIcon((int)h.curGrade);

            strengthLab.text = string.Format("+{0}", h.curStrength);

            // Heroes also pass their transcend level to SetGrade.
            gradeSpr.SetGrade(gradeGrid, (int)h.curGrade, (int)h.curTranscend);
        }

        public void Invalidate(Pet p)
        {
            Init();

            iconTex.ItemIcon((int)p.ID);
            backSpr.GradeBackIcon((int)p.curGrade);

            strengthLab.text = string.Format("+{0}", p.curStrength);

            gradeSpr.SetGrade(gradeGrid, (int)p.curGrade);
        }
    }
}
