/// <summary>
/// Controller kinds 0 to 5; Player aliases Hero, so both share value 0.
/// </summary>
public enum ControllerType
{
    Hero,
    Monster,
    
    Pet, 
    
    NPC,
    Coin,
    Siege,
    Player = Hero,
}
