/*
 * Fades a color property on every material of this renderer from startColor to endColor over
 * duration seconds each time the public change flag flips in either direction. Update compares
 * change with its last seen value, snapshots both colors, and restarts the fade coroutine,
 * stopping any run still in progress.
 */
using UnityEngine;
using System.Collections;
	
public class ColorAnimationHelper : MonoBehaviour 
{
    public bool change;
    bool beforeChange;
    Color saveStartColor;
    Color saveEndColor;

    public string propertyName = "_MainColor";
    public Color startColor = Color.black;
    public Color endColor = Color.black;
    public float duration = 1.0f;
    Material[] materials;
    IEnumerator colorChangeIenum;
	// Use this for initialization
	void Awake() 
    {
        materials = GetComponent<Renderer>().materials;
        beforeChange = change;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (change != beforeChange)
        {
            beforeChange = change;
            saveStartColor = startColor;
            saveEndColor = endColor;
            if (colorChangeIenum != null)
            {
                StopCoroutine(colorChangeIenum);
            }
            colorChangeIenum = ColorChange();
            StartCoroutine(colorChangeIenum);
        }
	}

    IEnumerator ColorChange()
    {
        // Turns seconds into progress per second: duration 0.5 gives 2, so a 0.1-second frame adds
        // 0.2 and the fade takes about five frames.
        float invDuration = 1.0f / duration;
        float timer = 0.0f;
        while (timer < 1.0f)
        {
            yield return null;

            timer += Time.deltaTime * invDuration;
            for (int i = 0; i < materials.Length; ++i)
            {
                // Lerp clamps timer above 1, so the last frame lands exactly on the end color.
                materials[i].SetColor(propertyName, Color.Lerp(saveStartColor, saveEndColor, timer));
            }
        }
    }
}
