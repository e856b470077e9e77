
/// <summary>
/// Finds and initializes the child InGameTalkWindow. DestroyUI clears the shared instance and
/// destroys the object.
/// </summary>
public class TalkUIManager : BaseUIManager<TalkUIManager>, IBaseUI
{
    public InGameTalkWindow inGameTalkWindow;

    public void Init()
    {
        this.inGameTalkWindow = GetComponentInChildren<InGameTalkWindow>();
        this.inGameTalkWindow.Init();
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
