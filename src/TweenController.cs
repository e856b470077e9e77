/*
 * Moves Target along this object's iTweenPath: Awake places it on the first node, and Start runs
 * one iTween.MoveTo using time, EaseType and LoopType, facing along the path.
 */
using UnityEngine;

[RequireComponent(typeof(iTweenPath))]
public class TweenController : MonoBehaviour
{
    private iTweenPath tween;

    public GameObject Target;

    public float time;
    public iTween.EaseType EaseType = iTween.EaseType.linear;
    public iTween.LoopType LoopType;

    void Awake()
    {
        tween = transform.GetComponent<iTweenPath>();

        Target.transform.position = tween.nodes[0];
    }

    void Start()
    {
        iTween.MoveTo(Target,
            iTween.Hash("path", iTweenPath.GetPath(tween.pathName), "time", time, "orienttopath", true, "easetype", EaseType, "looptype", LoopType));
    }
}
