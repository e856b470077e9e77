namespace SealServerCommon.DataWraper.SystemData
{
    // The reward of a cleared stage, as GameManager and StageClearWindow hold it.
    public class ClearStageRewardDataObject
    {
    }
}
