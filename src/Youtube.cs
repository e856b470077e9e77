public class LineUserAuth
{
    /// <summary>
    /// Only the login ID reaches the profile; display name, image URL and status message become
    /// empty strings, so the profile holds no display data.
    /// </summary>
    public LineUserAuth(string accessToken, string loginID)
    {
        AccessToken = accessToken;
		m_LineUserProfile = new LineUserProfile(loginID, string.Empty, string.Empty, string.Empty); 
    }

    public string AccessToken { get; private set; }
    public LineUserProfile m_LineUserProfile { get; private set; }
}

public class LineUserProfile
{
	/// <summary>
	/// Public and writable, it starts at zero and nothing in this class changes it.
	/// </summary>
	public long UnlockTime = 0;

    /// <summary>
    /// StatusMessage becomes an empty string when the caller omits it.
    /// </summary>
    public LineUserProfile(string loginID, string displayName, string profileImageURL, string statusMessage = "")
    {
		UserID = loginID;
        DisplayName = displayName;
        ProfileImageURL = profileImageURL;
        StatusMessage = statusMessage;
    }
	
	/// <summary>
	/// Unlike the four-argument constructor, this leaves UserID and StatusMessage null rather than
	/// empty, so readers of them must handle null.
	/// </summary>
	public LineUserProfile(string displayName, string profileImageURL)
	{
		DisplayName = displayName;
		ProfileImageURL = profileImageURL;
	}

	public string UserID { get; private set; }
    public string DisplayName { get; private set; }
    public string ProfileImageURL { get; private set; }
    public string StatusMessage { get; private set; }
}

public class MultiCharacter
{
    public enum ActingState
    {
        None,
        Attack,
        Fishing,
        Sleep
    }
    public int id;
    public int level;
    public int titleId;
    public string name;
    public int heroId;
    public float x;
    public float y;
    public float z;
    public int heroNetId;
    public string guildName;
    public byte curTrans = 0;
    public ePlayerStatus actingState;
    public byte sponserLevel = 0;
    public byte bedIndex = 0;
    public int equipGrade;

    /// <summary>
    /// Stays null until assigned from outside; nothing here creates it.
    /// </summary>
    public MultiController controller;
}
