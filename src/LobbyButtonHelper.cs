/*
 * Animates a lobby button icon on press. Awake records the icon's rest position and a spot delta
 * units lower. A press starts a lerp from rest down to the lowered spot, and a release lerps back
 * up, each over duration seconds.
 */
using UnityEngine;
using System.Collections;

public class LobbyButtonHelper : MonoBehaviour
{
    public Transform iconTran;

    private bool isPress;
    private Vector3 beforePos;
    private Vector3 afterPos;

    public float delta = 5f;

    public float duration = 0.1f;
    /// <summary>
    /// The reciprocal is cached so each frame multiplies instead of dividing; a duration of 0.1
    /// gives 10, which finishes the move in about 0.1 seconds.
    /// </summary>
    private float invDuration;

    private void Awake()
    {
        beforePos = iconTran.localPosition;
        afterPos = beforePos;
        beforePos.y -= delta;

        invDuration = 1f / duration;
    }

    private void OnPress(bool _isPress)
    {
        // The isPress flag filters repeated events, so only a change of state restarts an
        // animation.
        if (_isPress)
        {
            if (!isPress)
            {
                isPress = true;
                Up();
            }
        }
        else
        {
            if (isPress)
            {
                isPress = false;
                Down();
            }
        }
    }

    private void Down()
    {
        // Stopping the other coroutine first keeps the two lerps from fighting, and the new move
        // starts from its fixed end point rather than the icon's current spot.
        StopAllCoroutines();
        StartCoroutine(C_Down());
    }
    private IEnumerator C_Down()
    {
        float timer = 0;
        while (timer < 1f)
        {
            yield return null;
            // The timer can pass 1 on the last frame, but Vector3.Lerp clamps it, so the icon
            // lands exactly on the end point.
            timer += Time.deltaTime * invDuration;
            iconTran.localPosition = Vector3.Lerp(beforePos, afterPos, timer);
        }
    }
    private void Up()
    {
        StopAllCoroutines();
        StartCoroutine(C_Up());
    }
    private IEnumerator C_Up()
    {
        float timer = 0;
        while (timer < 1f)
        {
            yield return null;
            timer += Time.deltaTime * invDuration;
            iconTran.localPosition = Vector3.Lerp(afterPos, beforePos, timer);
        }
    }
}
