/*
 * On Awake, hides the children named "0", "1" and "2" and shows one of them: child 0 in diary
 * mode, otherwise the child at stage balance minus one (balance 3 shows child 2).
 */
using UnityEngine;

public class StageBlance : MonoBehaviour
{
    // 컷씬은 따로 추가하지 않는다
    private bool isCutScene = false;

    private Transform[] balance = new Transform[3];

    private void Awake()
    {
        if (isCutScene)
            return;

        for (int i = 0; i < 3; i++)
        {
            balance[i] = transform.Find(i.ToString());
            balance[i].gameObject.SetActive(false);
        }

        if (Globals.skyCutSceneIsDiary)
            balance[0].gameObject.SetActive(true);
        else
            balance[(int)GameManager.Instance.stage.balance - 1].gameObject.SetActive(true);
    }
}
