/*
 * Network wait spinner: ShowSpiner and HideSpiner toggle it, and each activation starts Spin,
 * which keeps the graphic and backdrop hidden for 0.2 s, then rotates mTrans every frame.
 */
using System.Collections;
using UnityEngine;

public class SpinerWindow : MonoBehaviour
{
    public Transform mTrans;
    public GameObject backObj;
    public Vector3 rotationsPerSecond = new Vector3(0, 0.1f, 0);
    public void SetActiveSpiner(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
    public void ShowSpiner()
    {
        if (LoadingUIManager.IsInatance)
            return;
        if (gameObject.activeSelf)
            return;
        gameObject.SetActive(true);
    }
    public void HideSpiner()
    {
        if (NetworkManager.Instance.isStay)
            return;
        if (!gameObject.activeSelf)
            return;
        // The children are hidden too, so on the next OnEnable they stay hidden until Spin's delay
        // ends.
        mTrans.gameObject.SetActive(false);
        backObj.SetActive(false);
        gameObject.SetActive(false);
    }
    void OnEnable()
    {
        StartCoroutine(Spin());
    }

    IEnumerator Spin()
    {
        yield return new WaitForSeconds(0.2f);
        backObj.SetActive(true);
        mTrans.gameObject.SetActive(true);
        while (true)
        {
            ApplyDelta(RealTime.deltaTime);
            yield return null;
        }
    }

    void ApplyDelta(float delta)
    {
        // rotationsPerSecond is in turns per second; multiplying by 360 gives degrees, so the
        // default y of 0.1 turns 36 degrees per second around the local Y axis.
        delta *= 360f;
        Quaternion euler = Quaternion.Euler(rotationsPerSecond * delta);
        mTrans.rotation = mTrans.rotation * euler;
    }
}
