/*
 * Singleton UI manager that finds and initialises its ChatWindow child in Init, and on DestroyUI
 * clears the shared instance before destroying its own object.
 */
using UnityEngine;

public class ChatUIManager : BaseUIManager<ChatUIManager>, IBaseUI
{
    public ChatWindow chatWindow;

    public void Init()
    {
        chatWindow = transform.Find("ChatWindow").GetComponent<ChatWindow>();
        chatWindow.Init();
    }

    public void DestroyUI()
    {
        _instance = null;

        Destroy(this.gameObject);
    }

    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
