/*
 * Pans the camera held by CameraManager across the ground plane from drag deltas, then lets it
 * glide on with decaying momentum. Press must be called on touch down and on touch up. While
 * pressed, Update only dampens the momentum; after release, Update applies the stored momentum
 * each frame.
 */
using UnityEngine;

public class DragCamera : MonoBehaviour
{
    /// <summary>
    /// Used as bounds, not as a rectangle: x and width clamp world z, while y and height clamp
    /// world x.
    /// </summary>
    public Rect DragLimit;

    public Vector2 scale = new Vector2(0.01f, -0.01f);
    public float momentumAmount = 35f;

    private Vector2 mMomentum = Vector2.zero;
    private float mScroll = 0f;
    private bool mPressed = false;

    public void Press(bool isPressed)
    {
        mPressed = isPressed;
        if (isPressed)
        {
            mMomentum = Vector2.zero;
            mScroll = 0f;
        }
    }

    private void OnDrag(Vector2 delta)
    {
        // Screen axes map crosswise: with scale (0.01, -0.01), a delta of (10, 5) gives drag
        // (-0.1, 0.05), which moves the camera 0.05 along x and -0.1 along z.
        Vector2 drag = Vector2.Scale(delta, -scale);
        Vector3 drag3D = new Vector3(drag.y, 0, drag.x);
        Vector3 dragPos = CameraManager.Instance.cachedTran.position + drag3D;

        //limit
        float clampX = Mathf.Clamp(dragPos.x, DragLimit.y, DragLimit.height);
        float clampZ = Mathf.Clamp(dragPos.z, DragLimit.x, DragLimit.width);


        float height = CameraManager.Instance.cachedTran.position.y;
        CameraManager.Instance.cachedTran.position = new Vector3(clampX, height, clampZ);
        // With momentumAmount 35, each call adds about 0.23 times the drag to the momentum (0.35
        // times 0.67).
        mMomentum = Vector2.Lerp(mMomentum, mMomentum + drag * (0.01f * momentumAmount), 0.67f);
    }

    private void Update()
    {
        float delta = RealTime.deltaTime;

        if (mPressed)
        {
            mScroll = 0f;
        }
        else
        {
            // Apply momentum
            mMomentum += scale * (mScroll * 20f);
            mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, delta);

            if (mMomentum.magnitude > 0.01f)
            {
                Vector3 dragMomentum = new Vector3(NGUIMath.SpringDampen(ref mMomentum, 9f, delta).y, 0f,
                                                    NGUIMath.SpringDampen(ref mMomentum, 9f, delta).x);
                Vector3 dragPosition = CameraManager.Instance.cachedTran.position + dragMomentum;

                //limit
                float clampX = Mathf.Clamp(dragPosition.x, DragLimit.y, DragLimit.height);
                float clampZ = Mathf.Clamp(dragPosition.z, DragLimit.x, DragLimit.width);

                float height = CameraManager.Instance.cachedTran.position.y;
                CameraManager.Instance.cachedTran.position = new Vector3(clampX, height, clampZ);
            }
            else
            {
                mScroll = 0f;
            }
        }

        NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
    }
}
