/*
 * Puts a render texture on this UITexture and turns horizontal drags on it into spins of a 3D
 * object about the world Y axis.
 */
using UnityEngine;

public class RenderTextureSetup : MonoBehaviour {
    public bool isSeat;
    public int index;

    private UITexture render;
    void Awake() {
        // Seat instances get no texture here and only handle drags.
        if(isSeat) { return; }
        render = transform.GetComponent<UITexture>();
        render.mainTexture = GameManager.Instance.GetRenderTexture(false);
    }

    void OnDrag(Vector2 delta) {
        if (isSeat == false) {
            // The angle is -20 times the horizontal drag times frame time: a drag of 10 at
            // deltaTime 0.02 turns the object by -4 degrees.
            GameManager.Instance.renderObj.transform.Rotate(0.0f, -20.0f * delta.x * Time.deltaTime, 0.0f, Space.World);
        }
        else {
            // Index 5 selects the seat pet object, and any other index selects an entry of
            // seatRender.
            if(index == 5) {
                if(GameManager.Instance.seatPetrenderObj != null) {
                    GameManager.Instance.seatPetrenderObj.transform.Rotate(0.0f, -20.0f * delta.x * Time.deltaTime, 0.0f, Space.World);
                }
            }
            else {
                if(GameManager.Instance.seatRender[index] != null) {
                    GameManager.Instance.seatRender[index].transform.Rotate(0.0f, -20.0f * delta.x * Time.deltaTime, 0.0f, Space.World);
                }
            }
        }
    }
}
