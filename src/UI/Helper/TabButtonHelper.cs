/*
 * Drives a tab button. The On sprite marks the selected tab, and the label colour switches between
 * an on/off pair chosen by ColorType. Init caches On plus the optional New, Mask, Label and five
 * spoon icon children, according to the flags. IsActive reads the On sprite's enabled flag, so it
 * follows Enable but not EnableByObject, which toggles only the GameObject. SetSpoonSpr passes the
 * opposite of that state to the spoon icons.
 */
using UnityEngine;
using UI;

namespace UI.Helper
{
    public class TabButtonHelper : MonoBehaviour
    {
        #region Color
        public TabColorType ColorType = TabColorType.ColorType1;
        public bool colorChange = true;

        /// <summary>
        /// Three on/off colour pairs, one per ColorType value in order.
        /// </summary>
        private readonly Color TAB_ON_COLOR = new Color32(0x4D, 0x26, 0x00, 0xFF);
        private readonly Color TAB_OFF_COLOR = new Color32(0xcc, 0xb8, 0xa3, 0xff);

        private readonly Color TAB_ON_COLOR1 = new Color32(0xFF, 0xBF, 0x7F, 0xFF);
        private readonly Color TAB_OFF_COLOR1 = new Color32(0x80, 0x60, 0x40, 0xFF);
        
        private readonly Color TAB_ON_COLOR2 = new Color32(0xFF, 0xD4, 0x00, 0xFF);
        private readonly Color TAB_OFF_COLOR2 = new Color32(0x4C, 0x4C, 0x4C, 0xFF);
        #endregion
        public enum TabColorType
        {
            ColorType1 = 0,
            ColorType2 = 1,
            ColorType3 = 2,
        }

        public bool haveNew;
        public bool haveMask;
        public bool nameChange;
        public bool haveSpoon;

        #region Link
        UILabel nameLab;
        UISprite onSpr;
        UISprite newSpr;
        UILabel newCountLab;
        UnityEngine.GameObject maskObj;
        UISprite[] spoonSpr;

        bool init;
        #endregion

        public void Init()
        {
            if (init)
                return;

            init = true;

            Transform tr = transform;

            onSpr = tr.Find("On").GetComponent<UISprite>();
            if(haveNew)
                newSpr = tr.Find("New").GetComponent<UISprite>();

            if (haveMask)
                maskObj = tr.Find("Mask").gameObject;

            // Label is needed when either colour or name changes are on.
            if (colorChange || nameChange)
                nameLab = tr.Find("Label").GetComponent<UILabel>();

            if (haveSpoon)
            {
                spoonSpr = new UISprite[5];
                for (int i = 0; i < 5; i++)
                    spoonSpr[i] = tr.Find(string.Format("Icon/{0}", i)).GetComponent<UISprite>();
            }
        }

        public void Enable(bool active)
        {
            Init();

            onSpr.enabled = active;
            onSpr.gameObject.SetActive(active);

            if (colorChange)
            {
                // ColorType1 uses the first pair and ColorType2 the second; any other value,
                // ColorType3 included, uses the third.
                if (ColorType == TabColorType.ColorType1)
                {
                    nameLab.color = (active == true) ? TAB_ON_COLOR : TAB_OFF_COLOR;
                }
                else if(ColorType == TabColorType.ColorType2)
                {
                    nameLab.color = (active == true) ? TAB_ON_COLOR1 : TAB_OFF_COLOR1;
                }
                else
                {
                    nameLab.color = (active == true) ? TAB_ON_COLOR2 : TAB_OFF_COLOR2;
                }
            }
        }

        public void EnableByObject(bool active)
        {
            Init();

            onSpr.gameObject.SetActive(active);
        }

        /// <summary>
        /// Returns early when there is no New child; otherwise it only switches the New sprite.
        /// </summary>
        public void Invalidate_New(bool activeNew, int newCount = 0)
        {
            if (!haveNew)
                return;

            Init();
            
            newSpr.enabled = activeNew;

        }

        public void Invalidate_New(bool activeNew, string newCount)
        {
            if (!haveNew)
                return;

            Init();
            
            newSpr.enabled = activeNew;

        }

        /// <summary>
        /// Skips everything when no mask is configured, since maskObj is only assigned under that
        /// flag.
        /// </summary>
        public void Invalidate_Mask(bool activeMask)
        {
            if (!haveMask)
                return;

            Init();
            maskObj.SetActive(activeMask);
        }

        public bool IsActive()
        {
            Init();

            return onSpr.enabled;
        }

        public void ChangeTabName(string name)
        {
            Init();

            if(nameChange)
                nameLab.text = name;
        }

        #region 스푼 스프라이트 설정.
        public void SetSpoonSpr(int level)
        {
            Init();

            // The spoon icons get the level and whether this tab is currently off.
            if (haveSpoon) spoonSpr.SetSpoonSprite(level, !IsActive());                   
        }
        #endregion
    }
}
