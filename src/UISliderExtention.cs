/*
 * Pairs a slider with its foreground sprite. While partly filled, the sprite uses the Advanced
 * type with its trailing side invisible; at exactly full it goes back to Sliced.
 */
using UnityEngine;

public class UISliderExtention : MonoBehaviour
{
	public UISprite foreground = null;
	private UISlider slider = null;

	private void Awake()
	{
		this.slider = GetComponent<UISlider>();
		// Only the left-to-right and right-to-left fill directions change the sprite; other
		// directions leave it as it is.
		if (this.slider.fillDirection == UIProgressBar.FillDirection.LeftToRight)
		{
			this.foreground.rightType = UIBasicSprite.AdvancedType.Invisible;
		}
		else if (this.slider.fillDirection == UIProgressBar.FillDirection.RightToLeft)
		{
			this.foreground.leftType = UIBasicSprite.AdvancedType.Invisible;
		}
	}

	public float value
	{
		set
		{
			// The slider is fetched here as well, in case the setter runs before Awake. A value of
			// 0.5 selects Advanced, and only 1.0 selects Sliced.
			if (this.slider == null)
			{
				this.slider = GetComponent<UISlider>();
			}

			this.slider.value = value;
			if (this.slider.value != 1.0f)
			{
				this.foreground.type = UIBasicSprite.Type.Advanced;
			}
            else
            {
                this.foreground.type = UIBasicSprite.Type.Sliced;
            }
		}
		get
		{
			return this.slider.value;
		}
	}
}
