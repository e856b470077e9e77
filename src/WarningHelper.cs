/*
 * Shapes and orients a ground warning marker, either a circle or a rectangle with an optional
 * arrow child. It recycles the marker to the pool once Play's duration has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WarningHelper : MonoBehaviour {

    public WarningType type;

    private Transform cachedTran;

    private Transform arrowTran;

    private void Awake() {
        cachedTran = transform;

        if (type == WarningType.Rect)
            arrowTran = cachedTran.Find("Arrow");
    }

    public void Resize_Circle(float radius) {
        // The scale is 0.2 per unit of radius, so radius 5 gives scale 1 on x and z.
        float scale = radius * 0.2f;
        cachedTran.localScale = new Vector3(scale, 1, scale);
    }

    public void Resize_Rect(float range, float radius) {
        // Length scales at 0.1 per unit of range and width at 0.2 per unit of radius. For example,
        // range 20 and radius 5 give (2, 1, 1).
        Vector3 scale = new Vector3(range * 0.1f, 1.0f, radius * 0.2f);
        cachedTran.localScale = scale;
    }

    public void Rotate_Rect(float angle) {
        cachedTran.rotation = Quaternion.Euler(new Vector3(0, angle, 0));
    }

    public void Set_Rect(bool arrow) {
        // arrowTran is looked up only when type is Rect, so for other types it is null here.
        arrowTran.gameObject.SetActive(arrow);
    }

    public void Play(float duration) {
        StartCoroutine(C_Remove(duration));
    }

    private IEnumerator C_Remove(float duration) {
        yield return new WaitForSeconds(duration);
        gameObject.Recycle();
    }
}
