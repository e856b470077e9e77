/*
 * One mailbox entry, parsed from a server SFSObject by SetMailData, whose keys "1" to "8" fill the
 * index, type, reward parts, text key and expiry. text is looked up from the text key on every
 * read rather than stored.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class MailData
{
	public int index;
    public MailType mailType;
    public RewardSimpleData reward;
    int textKey;

    
    public string text
    {
        get { return LocalizationData.Instance.GetServerKeyWord( textKey ); }
    }

	public System.DateTime expireDate;

	public void SetMailData( ISFSObject obj )
    {
		index = obj.GetInt ("1");
        mailType = obj.GetByte("2").ToEnum<MailType>();
        reward = new RewardSimpleData( obj.GetByte( "3" ).ToEnum<RewardDataType>(), obj.GetInt("5"), obj.GetInt("4"), (int)obj.GetByte("6"), 1 );        
        textKey = obj.GetInt("7");
        expireDate = obj.GetLong("8").ToDateTime();
    }
}
