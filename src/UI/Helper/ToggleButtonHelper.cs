/*
 * Switches a button's On sprite and tints its label with one of two fixed colours for on and off,
 * looking up both children on first use; SetName replaces the label text.
 */
using UnityEngine;
using UI;

namespace UI.Helper
{
    public class ToggleButtonHelper : MonoBehaviour
    {
        /// <summary>
        /// On and off tints for the label, chosen in Enable by the active flag.
        /// </summary>
        private static readonly Color TOGGLE_ON_COLOR = new Color(1f, 0.91764706f, 0.49803922f);
        private static readonly Color TOGGLE_OFF_COLOR = new Color(1f, 0.9647059f, 0.8f);

        UISprite onSpr;
        UILabel nameLab;

        bool init;

        void Init()
        {
            if (init)
                return;

            init = true;

            onSpr = transform.Find("On").GetComponent<UISprite>();
            nameLab = transform.Find("Label").GetComponent<UILabel>();
        }

        public void Enable(bool active)
        {
            Init();

            onSpr.enabled = active;
            
            nameLab.color = (active == true) ? TOGGLE_ON_COLOR : TOGGLE_OFF_COLOR;
        }

        public void SetName(string str)
        {
            Init();

            nameLab.text = str;
        }
    }
}
