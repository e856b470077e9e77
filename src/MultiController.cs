using UnityEngine;

// Town character of a user in the multi room: mine or another user's, driven by room events.
public class MultiController : MonoBehaviour
{
    public PlayerController pc { get; private set; }

    private MultiUnitType unitType;

    void Awake()
    {
        pc = GetComponent<PlayerController>();
    }

    public void SetMultiUnitType(MultiUnitType type)
    {
        unitType = type;
    }

    public bool IsMine()
    {
        return unitType == MultiUnitType.Mine;
    }

    public void Move(Vector3 position)
    {
        pc.MoveDestination(position);
    }

    public void Attack(GuildTownDamage gtd)
    {
        pc.GetAnimationCont().PlayAnimation_Attack(gtd.attactNum);
    }

    public void ShowEmoticon(byte emoticonId)
    {
        pc.townhudCont.ShowEmoticon(emoticonId);
    }

    public void StartFishing()
    {
        pc.SetFishingStick();
    }

    // A catch: the rod's end clip, after which fishing goes on.
    public void FishingGetItem()
    {
        pc.EndFishing();
    }

    public void EndFishing()
    {
        pc.RemoveFishingStick();
    }

    public void StartSleep(int bedIndex)
    {
        pc.SetBed(bedIndex);
    }

    public void EndSleep()
    {
        pc.RemoveBed();
    }
}
