/*
 * On Awake, shows the render texture requested with true on this object's UITexture.
 */
using UnityEngine;

public class SeatRenderTextureSetup : MonoBehaviour {
    private UITexture render;
    void Awake() {
        render = transform.GetComponent<UITexture>();
        render.mainTexture = GameManager.Instance.GetRenderTexture(true);
    }
}
