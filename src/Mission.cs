/*
 * Holds one mission's table data and live progress, with sort, name and progress-ratio helpers.
 */
using UnityEngine;

public class Mission
{
	public int ID;
	public int stringID;
	public int iconName;
	public MissionGroup missionGroup;
	public int group;
	public int list;
	public MissionType misstionType;
	public string option;
	public int value;
	public string clearPoint;
	public int Point;
	public bool isGroup;
    public bool isIng;
	
	public int CompleteNum;
	public byte State;
	public RewardSimpleData[] reward = new RewardSimpleData[3];

    /// <summary>
    /// 1:수령준비완료 0:진행중 2:수령완료
    /// </summary>
    public byte Sort
    {
        get
        {
            // Maps State to the key: 0 → 1, 1 → 0, 2 or more → 2.
            if(State == 0)
            {
                return 1;
            }
            else if(State == 1)
            {
                return 0;
            }
            else if(State >= 2)
            {
                return 2;
            }

            return 0;
        }
    }

	public string Name
	{
        get
        {
            return LocalizationData.Instance.GetString(stringID);
        }
	}

    public float Ratio
    {
        get
        {
            // Unclamped: 3 of 10 gives 0.3, a count kept past the goal gives more than 1, and
            // value 0 gives infinity or NaN.
            return (float)CompleteNum / (float)value;
        }
    }
}
