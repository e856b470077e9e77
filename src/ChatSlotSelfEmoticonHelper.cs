/*
 * Fills the local player's own emoticon chat slot. After a one-time child lookup, Invalidate
 * renames the slot from the shared ChattingManager.Count counter, loads the texture named
 * "Emoticon" plus the text minus its first character, and shows the 12-hour time.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChatSlotSelfEmoticonHelper : MonoBehaviour {
    private ChatInfo data;
    private UITexture emoticonTex;
    private UILabel timeLab;
    private bool isInit = false;

    private void Init() {
        if (isInit) {
            return;
        }
        isInit = true;

        // get graphic objects in children
        Transform tr = transform;
        emoticonTex = tr.Find("Message/Emoticon").GetComponent<UITexture>();
        timeLab = tr.Find("Message/Time").GetComponent<UILabel>();
    }

    public void Invalidate(ChatInfo data) {
        Init();

        // init local data	
        this.data = data;
        name = ChattingManager.Count.ToString("D6");
        ChattingManager.Count++;
        emoticonTex.mainTexture = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<Texture>("itemicon.unity3d", string.Format("Emoticon{0}", data.text.Remove(0, 1)));
        timeLab.text = data.date.ToLocal().ToString("hh:mm:ss");
    }
}
