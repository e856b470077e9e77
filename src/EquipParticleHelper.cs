/*
 * Shows or hides an equipment effect object by grade and recolors it from a fixed per-grade
 * palette. Renew stores the grade, then activates the object and applies colors only for grades
 * above 2. RenewColor reads that stored grade through GetColor, so Renew must set it first. Mesh
 * effects get a material tint; particle effects can set start color, color over lifetime and tint,
 * each switched by its own flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipParticleHelper : MonoBehaviour
{
	public EquipParticleType effectType;
	public EquipColorType colorType = EquipColorType.BaseColor;
	/// <summary>
	/// Palette step from 0 to 7 used for every colored property, and the lower end of the random
	/// start color.
	/// </summary>
	public int colorStep;
	/// <summary>
	/// Read only for RandomBetweenColor start colors, as the other end of the range.
	/// </summary>
	public int endColorStep;
	public bool onStartColor;
	public bool onColorOverLifetime;
	public bool onTintColor;

	/// <summary>
	/// Set by Renew and read by GetColor to pick the palette.
	/// </summary>
	int curGrade;

	public void Renew(bool on, int grade)
	{
		curGrade = grade;

		// Grades 2 and below hide the object and leave its colors as they were.
		if (on && grade > 2)
		{
			gameObject.SetActive(true);
			RenewColor();
		}
		else
			gameObject.SetActive(false);
	}

	void RenewColor()
	{
		if (effectType == EquipParticleType.Mesh)
		{
			var renderer = GetComponent<MeshRenderer>();
			// Reading renderer.material gives this renderer its own material instance, so the tint
			// does not reach objects sharing the material.
			renderer.material.SetColor("_TintColor", GetColor(colorStep));
		}
		else if (effectType == EquipParticleType.Particle)
		{
			var particle = GetComponent<ParticleSystem>();
			if (onStartColor)
			{
				if (colorType == EquipColorType.BaseColor)
					particle.startColor = GetColor(colorStep);
				else if (colorType == EquipColorType.RandomBetweenColor)
				{
					var color1 = GetColor(colorStep);
					var color2 = GetColor(endColorStep);
					// Each channel is drawn on its own, so blue steps 2 and 5 give red between
					// 33/255 and 90/255; alpha stays 1 and a new color is drawn on each Renew.
					var color = new Color(Random.Range(color1.r, color2.r), Random.Range(color1.g, color2.g), Random.Range(color1.b, color2.b));
					particle.startColor = color;
				}
			}

			if (onColorOverLifetime)
			{
				// The module is a struct, but its setters write through to the particle system, so
				// assigning col.color takes effect.
				var col = particle.colorOverLifetime;
				col.color = GetColor(colorStep);
			}

			if (onTintColor)
			{
				var renderer = GetComponent<ParticleSystemRenderer>();
				renderer.material.SetColor("_TintColor", GetColor(colorStep));
			}
		}
	}

	Color GetColor(int step)
	{
		// Grades 3 to 6 each have steps 0 to 7; any other grade or step returns white. For
		// example, grade 4 at step 6 gives (168, 127, 255)/255.
		switch (curGrade)
		{
			case 3:		// 블루
				switch (step)
				{
					case 0:		return new Color(10f / 255f, 19f / 255f, 22f / 255f);
					case 1:		return new Color(16f / 255f, 29f / 255f, 33f / 255f);
					case 2:		return new Color(33f / 255f, 60f / 255f, 69f / 255f);
					case 3:		return new Color(63f / 255f, 111f / 255f, 129f / 255f);
					case 4:		return new Color(72f / 255f, 144f / 255f, 170f / 255f);
					case 5:		return new Color(90f / 255f, 173f / 255f, 203f / 255f);
					case 6:		return new Color(127f / 255f, 221f / 255f, 1f);
					case 7:		return new Color(66f / 255f, 177f / 255f, 1f);
				}
				break;
			case 4:		// 퍼플
				switch (step)
				{
					case 0:		return new Color(14f / 255f, 10f / 255f, 22f / 255f);
					case 1:		return new Color(22f / 255f, 16f / 255f, 33f / 255f);
					case 2:		return new Color(46f / 255f, 33f / 255f, 69f / 255f);
					case 3:		return new Color(68f / 255f, 48f / 255f, 93f / 255f);
					case 4:		return new Color(112f / 255f, 72f / 255f, 170f / 255f);
					case 5:		return new Color(136f / 255f, 90f / 255f, 203f / 255f);
					case 6:		return new Color(168f / 255f, 127f / 255f, 1f);
					case 7:		return new Color(135f / 255f, 66f / 255f, 1f);
				}
				break;
			case 5:		// 골드
				switch (step)
				{
					case 0:		return new Color(22f / 255f, 18f / 255f, 10f / 255f);
					case 1:		return new Color(33f / 255f, 28f / 255f, 16f / 255f);
					case 2:		return new Color(69f / 255f, 58f / 255f, 33f / 255f);
					case 3:		return new Color(93f / 255f, 79f / 255f, 48f / 255f);
					case 4:		return new Color(170f / 255f, 147f / 255f, 72f / 255f);
					case 5:		return new Color(203f / 255f, 167f / 255f, 90f / 255f);
					case 6:		return new Color(1f, 214f / 255f, 127f / 255f);
					case 7:		return new Color(1f, 195f / 255f, 66f / 255f);
				}
				break;
			case 6:		// 레드
				switch (step)
				{
					case 0:		return new Color(22f / 255f, 10f / 255f, 10f / 255f);
					case 1:		return new Color(33f / 255f, 16f / 255f, 16f / 255f);
					case 2:		return new Color(69f / 255f, 33f / 255f, 33f / 255f);
					case 3:		return new Color(93f / 255f, 48f / 255f, 48f / 255f);
					case 4:		return new Color(170f / 255f, 72f / 255f, 72f / 255f);
					case 5:		return new Color(203f / 255f, 90f / 255f, 90f / 255f);
					case 6:		return new Color(1f, 127f / 255f, 127f / 255f);
					case 7:		return new Color(1f, 66f / 255f, 66f / 255f);
				}
				break;
		}
		return Color.white;
	}
}
