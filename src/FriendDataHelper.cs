using UnityEngine;

/// <summary>
/// 친구정보를 들고 있는 헬퍼
/// </summary>
public class FriendDataHelper : MonoBehaviour
{
    /// <summary>
    /// Read by DropFriendHelper.OnDrop from the dragged copy to learn which friend was dropped.
    /// </summary>
    public FriendData data;

    public void SetFriendData(FriendData _data)
    {
        data = _data;
    }

    public FriendData GetFriendData()
    {
        return data;
    }
}
