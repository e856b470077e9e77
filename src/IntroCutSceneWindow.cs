/*
 * Plays the intro cut scene as one main coroutine. A mask darkens over a first image, the intro
 * music starts, and localized messages follow one by one, with five further images fading in on
 * top between message groups. The lobby loads at the end. Each message fades in, stays while its
 * matching sound effect plays, then fades out; MessageButtonClick sets isNext to cut the running
 * phase short. SkipButtonClick stops every coroutine and loads the lobby at once. Init must run
 * before Play so the texture slots, label, mask and buttons exist.
 */
using UnityEngine;
using System.Collections;

public class IntroCutSceneWindow : MonoBehaviour
{
    /// <summary>
    /// Indexed together with texList: realTexSize[i] is the width and height in pixels applied when
    /// texList[i] is shown.
    /// </summary>
    public Texture[] texList;
    public Vector2[] realTexSize;

    /// <summary>
    /// Slots Tex0 to Tex5; the sequence in C_CutScentPlay uses slots 0 to 4.
    /// </summary>
    private UITexture[] imageTex = new UITexture[6];
    private UILabel messageLab;
    private UISprite maskSpr;

    private GameObject skipObj;
    private GameObject backObj;

    /// <summary>
    /// Set by MessageButtonClick and reset by C_ShowMessageLinear. A click during the fade-in ends
    /// only the fade-in. A click during the hold ends both the hold and the fade-out.
    /// </summary>
    private bool isNext = false;

    /// <summary>
    /// Seconds for the positioned and moving image fades. messageShowDuration is the seconds for
    /// each message fade-in and fade-out.
    /// </summary>
    private float imageShowDuration = 2f;
    private float messageShowDuration = 1.7f;
    private UILabel msgLab;

    public void Init()
    {
        Transform tr = transform;

        // Finds each slot by its name; a missing child throws here.
        for (int i = 0; i < imageTex.Length; ++i)
        {
            imageTex[i] = tr.Find(string.Format("Tex{0}", i)).GetComponent<UITexture>();
        }

        messageLab = tr.Find("Message").GetComponent<UILabel>();
        maskSpr = tr.Find("Panel/Mask").GetComponent<UISprite>();
        skipObj = tr.Find("Skip").gameObject;
        backObj = tr.Find("Back").gameObject;
    }

    public void Play()
    {
        gameObject.SetActive(true);
        StartCoroutine(C_CutScentPlay());
    }

    private IEnumerator C_CutScentPlay()
    {
        backObj.SetActive(false);
        skipObj.SetActive(true);


        NonCreateSingleton<SoundManager>.Instance.StopBGM();

        // The mask starts clear over texture 0 in slot 0 and reaches alpha 1 during the 3 second
        // wait that follows.
        ShowMaskInstantly(0f);
        ShowTextureInstantly(0, 0);
        ShowMaskLinear(1f, 3f);

        yield return new WaitForSeconds(3f);

        NonCreateSingleton<SoundManager>.Instance.PlayBGM("BGM_IntroCutScene1", false);
        NonCreateSingleton<SoundManager>.Instance.SetBGMLoop(false);

        // Texture 1 replaces texture 0 in the same slot while the mask fades back to clear over 2
        // seconds.
        ShowTextureInstantly(0, 1);
        ShowMaskLinear(0f, 2f);
        backObj.SetActive(true);

        // Message coroutines are awaited in turn, but image fades are started without waiting.
        // Each new image fades in over 1 second while the next message is also fading in.
        yield return StartCoroutine(C_ShowMessageLinear(87607));
        yield return StartCoroutine(C_ShowMessageLinear(87608));
        yield return StartCoroutine(C_ShowMessageLinear(87615));
        ShowTextureLinear(1, 2, 1f);
        yield return StartCoroutine(C_ShowMessageLinear(87616));
        yield return StartCoroutine(C_ShowMessageLinear(87617));
        yield return StartCoroutine(C_ShowMessageLinear(87618));
        ShowTextureLinear(2, 3, 1f);
        yield return StartCoroutine(C_ShowMessageLinear(87619));
        yield return StartCoroutine(C_ShowMessageLinear(87623));
        yield return StartCoroutine(C_ShowMessageLinear(87624));
        ShowTextureLinear(3, 4, 1f);
        yield return StartCoroutine(C_ShowMessageLinear(87625));
        yield return StartCoroutine(C_ShowMessageLinear(87626));
        yield return StartCoroutine(C_ShowMessageLinear(87627));
        ShowTextureLinear(4, 5, 1f);
        yield return StartCoroutine(C_ShowMessageLinear(87628));
        yield return StartCoroutine(C_ShowMessageLinear(87638));

        // Reached only after the last message ends; skipping reaches GoLobby directly.
        GoLobby();
    }

    private void ShowTextureInstantly(int index, int texId)
    {
        // Resets position to the origin and sizes the slot from realTexSize; alpha is left as it
        // was.
        imageTex[index].transform.localPosition = Vector3.zero;
        imageTex[index].mainTexture = texList[texId];
        imageTex[index].enabled = true;
        imageTex[index].width = (int)realTexSize[texId].x;
        imageTex[index].height = (int)realTexSize[texId].y;
    }

    private void ShowTextureInstantly(int index, int texId, Vector3 pos)
    {
        imageTex[index].transform.localPosition = pos;
        imageTex[index].mainTexture = texList[texId];
        imageTex[index].enabled = true;
        imageTex[index].width = (int)realTexSize[texId].x;
        imageTex[index].height = (int)realTexSize[texId].y;
    }

    private void ShowMessageInstantly(int msgId)
    {
        messageLab.text = LocalizationData.Instance.GetString(msgId);
        messageLab.enabled = true;
    }

    private void ShowMaskInstantly(float alpha)
    {
        maskSpr.alpha = alpha;
    }

    private void ShowTextureLinear(int index, int texId, Vector3 pos, float scale = 1f)
    {
        imageTex[index].transform.localPosition = pos;
        imageTex[index].alpha = 0f;
        imageTex[index].mainTexture = texList[texId];
        imageTex[index].enabled = true;
        imageTex[index].width = (int)realTexSize[texId].x;
        imageTex[index].height = (int)realTexSize[texId].y;
        imageTex[index].transform.localScale = new Vector3(scale, scale, 1f);

        StartCoroutine(C_ShowTextureLinear(imageTex[index], imageShowDuration));
    }

    private void ShowTextureLinear(int index, int texId, float duration = 1f)
    {
        imageTex[index].alpha = 0f;
        imageTex[index].mainTexture = texList[texId];
        imageTex[index].enabled = true;
        imageTex[index].width = (int)realTexSize[texId].x;
        imageTex[index].height = (int)realTexSize[texId].y;

        StartCoroutine(C_ShowTextureLinear(imageTex[index], duration));
    }

    private IEnumerator C_ShowTextureLinear(UITexture tex, float duration)
    {
        // Alpha follows the normalised timer. The loop can end with alpha just below 1, so the
        // last line sets it exactly.
        float timer = 0f;
        float invDuration = 1f / duration;

        while (timer < 1f)
        {
            tex.alpha = timer;

            yield return null;
            timer += Time.deltaTime * invDuration;
        }

        tex.alpha = 1f;
    }

    private void ShowTextureLinearWithMove(int index, int texId, Vector3 startPos, Vector3 endPos)
    {
        imageTex[index].transform.localPosition = startPos;
        imageTex[index].alpha = 0f;
        imageTex[index].mainTexture = texList[texId];
        imageTex[index].enabled = true;
        imageTex[index].width = (int)realTexSize[texId].x;
        imageTex[index].height = (int)realTexSize[texId].y;

        StartCoroutine(C_ShowTextureLinearWithMove(imageTex[index], startPos, endPos, imageShowDuration));
    }

    private IEnumerator C_ShowTextureLinearWithMove(UITexture tex, Vector3 startPos, Vector3 endPos, float duration)
    {
        float timer = 0f;
        float invDuration = 1f / duration;

        while (timer < 1f)
        {
            // Alpha and position share one timer, so at timer 0.5 the image is half visible and
            // halfway from startPos to endPos.
            tex.alpha = timer;
            tex.transform.localPosition = Vector3.Lerp(startPos, endPos, timer);

            yield return null;
            timer += Time.deltaTime * invDuration;
        }

        tex.alpha = 1f;
        tex.transform.localPosition = endPos;
    }

    private void ChangeTextureLinear(int index, Vector3 pos, float scale)
    {
        StartCoroutine(C_ChangeTextureLinear(imageTex[index].transform, pos, new Vector3(scale, scale, 1f), imageShowDuration));
    }

    private IEnumerator C_ChangeTextureLinear(Transform tran, Vector3 endPos, Vector3 endScale, float duration)
    {
        // Starts from the transform's current position and scale, so a second call mid-move
        // continues from wherever the image is.
        Vector3 startPos = tran.localPosition;
        Vector3 startScale = tran.localScale;
        float timer = 0f;
        float invDuration = 1f / duration;

        while (timer < 1f)
        {
            tran.localPosition = Vector3.Lerp(startPos, endPos, timer);
            tran.localScale = Vector3.Lerp(startScale, endScale, timer);

            yield return null;
            timer += Time.deltaTime * invDuration;
        }

        tran.transform.localPosition = endPos;
        tran.transform.localScale = endScale;
    }

    private void ShakeTexture(int index, float power, int count, float duration)
    {
        StartCoroutine(C_ShakeTexture(imageTex[index], power, count, duration));
    }

    private IEnumerator C_ShakeTexture(UITexture tex, float power, int count, float duration)
    {
        float timer = 0f;
        // The duration is split into count equal swings, each an x offset from the sin curve over
        // 0 to 1 times power. A duration of 1 with count 4 gives swings of 0.25 seconds.
        float resolveDuration = duration / count;
        float invDuration = 1f / (resolveDuration);
        int cnt = 0;
        Vector3 startPos = tex.transform.localPosition;

        while (cnt < count)
        {
            timer = 0f;
            while (timer < 1f)
            {
                float offset = CurveManager.Instance.sin.Evaluate(timer) * power;
                tex.transform.localPosition = startPos + new Vector3(offset, 0f, 0f);

                yield return null;
                timer += Time.deltaTime * invDuration;
            }

            ++cnt;
        }
    }

    private IEnumerator C_ShowMessageLinear(int msgId)
    {
        // The fade-in, hold and fade-out share messageLab. The sound effect uses the message id as
        // its name, so text and clip are paired by id.
        messageLab.alpha = 0f;
        messageLab.text = LocalizationData.Instance.GetString(msgId);
        messageLab.enabled = true;

        float timer = 0f;
        float invDuration = 1f / (messageShowDuration);

        while (timer < 1f && isNext == false)
        {
            messageLab.alpha = timer;

            yield return null;
            timer += Time.deltaTime * invDuration;
        }

        isNext = false;
        messageLab.alpha = 1f;

        NonCreateSingleton<SoundManager>.Instance.PlayEffect(msgId.ToString(), 1f, false, false, false);

        // The hold length is the effect's play time in seconds, read again each frame.
        // Time.deltaTime is scaled, so the 3x or 1.5x time scale from pressing the background
        // shortens the hold as well.
        timer = 0f;
        while (timer < NonCreateSingleton<SoundManager>.Instance.PlayEffectTime(msgId.ToString()) && isNext == false)    // 명언 보여주는 시간
        {
            yield return null;
            timer += Time.deltaTime * 1f;
        }

        timer = 0f;
        while (timer < 1f && isNext == false)
        {
            messageLab.alpha = 1f - timer;

            yield return null;
            timer += Time.deltaTime * invDuration;
        }

        // Stops the effect even when a click cut the hold short.
        NonCreateSingleton<SoundManager>.Instance.StopEffect(msgId.ToString());

        isNext = false;
        messageLab.alpha = 0f;
    }

    private void ShowMaskLinear(float alpha, float duration)
    {
        // Starts from the mask's current alpha, so a new fade continues from where the last one
        // stopped.
        StartCoroutine(C_ShowMaskLinear(maskSpr.alpha, alpha, duration));
    }

    private IEnumerator C_ShowMaskLinear(float start, float end, float duration)
    {
        float timer = 0f;
        float invDuration = 1f / duration;

        while (timer < 1f)
        {
            maskSpr.alpha = Mathf.Lerp(start, end, timer);

            yield return null;
            timer += Time.deltaTime * invDuration;
        }

        maskSpr.alpha = end;
    }

    private void HideTextureInstantlyAll()
    {
        for (int i = 0; i < imageTex.Length; ++i) 
        { 
            // Resets alpha to 1 while disabling each slot, so a later instant show appears fully
            // opaque.
            imageTex[i].alpha = 1f;
            imageTex[i].enabled = false;
        }
    }

    private void HideMessageInstantly()
    {
        messageLab.enabled = false;
    }

    private void GoLobby()
    {
        // Restores normal speed, which pressing the background changes to 3 or 1.5.
        Time.timeScale = 1f;

        NonCreateSingleton<SoundManager>.Instance.PlayBGM("BGM_Lobby", false);
        LoadingManager.Load("Lobby_Town_RE", LoaingType.Simple2);
    }

    public void SkipButtonClick()
    {
        // Stops the main sequence and any running fades so none keep touching the UI while the
        // lobby loads.
        StopAllCoroutines();
        GoLobby();
    }


    public void MessageButtonClick()
    {
        isNext = true;
    }

    void OnDestroy()
    {
        // Destroys every texture in texList and the texture each slot still holds, then drops both
        // arrays.
        for (int i = 0; i < texList.Length; ++i )
            DestroyImmediate(texList[i]);

        for (int i = 0; i < imageTex.Length; ++i)
            DestroyImmediate(imageTex[i].mainTexture);

        texList = null;
        imageTex = null;
    }
}
