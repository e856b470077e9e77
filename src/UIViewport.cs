using UnityEngine;

/// <summary>
/// Restricts the camera that owns it to the part of the screen lying between
/// the two specified corner transforms, as seen by the source camera.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    private Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            // Only topLeft's active state switches the camera.
            if (topLeft.gameObject.activeInHierarchy)
            {
                Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

                transform.position = (topLeft.position + bottomRight.position) * 0.5f;

                // Screen y grows upward, so bottomRight gives the lower edge. E.g. on 1000x500,
                // v0=(100,400) and v1=(300,100) give x 0.1, y 0.2, width 0.2, height 0.6.
                Rect rect = new Rect(v0.x / Screen.width, v1.y / Screen.height,
                    (v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height);

                // Scales with the viewport's height fraction; fullSize 1 and height 0.6 give 0.6.
                float orthographicSize = fullSize * rect.height;

                if (rect != mCam.rect) mCam.rect = rect;
                if (mCam.orthographicSize != orthographicSize)
                    mCam.orthographicSize = orthographicSize;

                mCam.enabled = true;
            }
            else
            {
                mCam.enabled = false;
            }
        }
    }
}
