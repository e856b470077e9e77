/*
 * Sets up the fishing scene. It publishes itself as the static Instance, and on Start clears chat,
 * removes the loading UI and opens the fishing window. SetCamera glides the camera toward one of
 * two points. Update redraws a four-point line from the Point transforms every frame.
 */
using UnityEngine;
using System.Collections;

public class FishingInit : MonoBehaviour
{
    public static FishingInit Instance = null;

    public Transform fishingCamera;
    public Transform[] cameraPoint;
    public Animator rabbit;
    public LineRenderer line;
    public Transform[] Point;

    private Vector3 start = new Vector3(-11.6f, 16.4f, 18.7f);
    private Vector3 end = new Vector3(-11f, 14.4f, 19.8f);

    IEnumerator cameraIenum;

    void Awake()
    {
        Instance = this;
        start = cameraPoint[0].position;
        end = cameraPoint[1].position;
    }

    void Start()
    {
        ChattingManager.Instance.allChatList.Clear();
        LoadingUIManager.Instance.DestoryUI();
        // Show Fishing UI
        FishingUIManager.Instance.fishingWindow.ShowWindow();

        if (Globals.tutorialHold)
            Globals.tutorialHold = false;
    }

    public void PlayFishingAnimation(string aniStr)
    {
        rabbit.SetTrigger(aniStr);
    }

    /// <summary>
    /// Any running move is stopped first so two coroutines never fight over the camera. The new
    /// move starts from wherever the camera currently is.
    /// </summary>
    public void SetCamera(bool Onfishing)
    {
        if (cameraIenum != null)
        {
            StopCoroutine(cameraIenum);
        }

        cameraIenum = cameraMove(Onfishing);
        StartCoroutine(cameraIenum);
    }

    IEnumerator cameraMove(bool Onfishing)
    {
        float t = 0;
        Vector3 pos = fishingCamera.position;
        Quaternion rot = fishingCamera.rotation;
        // t grows by twice the frame time, so a move lasts about half a second; at 60 fps that is
        // roughly 30 frames. Lerp clamps t above 1, so the final frame lands on the target.
        while (t < 1)
        {
            t += Time.deltaTime * 2f;
            if (Onfishing)
            {
                fishingCamera.position = Vector3.Lerp(pos, cameraPoint[0].position, t);
                fishingCamera.rotation = Quaternion.Lerp(rot, cameraPoint[0].rotation, t);
            }
            else
            {
                fishingCamera.position = Vector3.Lerp(pos, cameraPoint[1].position, t);
                fishingCamera.rotation = Quaternion.Lerp(rot, cameraPoint[1].rotation, t);
            }
            yield return null;
        }
    }

    void Update()
    {
        // Point needs at least four entries, and the line must have at least four positions.
        line.SetPosition(0, Point[0].position);
        line.SetPosition(1, Point[1].position);
        line.SetPosition(2, Point[2].position);
        line.SetPosition(3, Point[3].position);
    }
}
