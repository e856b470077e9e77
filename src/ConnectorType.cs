/// <summary>
/// Two connector kinds: Login (0, the default) and Game (1).
/// </summary>
public enum ConnectorType
{
    Login, 
    Game,
}
