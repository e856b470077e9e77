using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace ServerContents
{
    // The game-zone login parameters (key "6" of the LoginRequest). The byte[] fields arrive
    // already encrypted with the session token.
    public class GameLoginRequestWrapper
    {
        public int AppVersion;
        public byte IsGuestMode;
        public byte OSType;
        public byte[] UniqueIdEncrypted;
        public int AuthKey;
        public int UpdateKey;
        public string ContryCode;
        public byte[] imgBytes;
        public byte[] passwd;
        public byte IsCreate;
        public byte LoginType;
        public byte[] serverAcountKey;

        /// <summary>
        /// The keys "1" to "12" are the wire layout, so renumbering one changes what the receiver
        /// reads.
        /// </summary>
        public ISFSObject ToSFSObject()
        {
            SFSObject obj = SFSObject.NewInstance();
            obj.PutInt("1", AppVersion);
            obj.PutByte("2", IsGuestMode);
            obj.PutByte("3", OSType);
            // None of the four byte[] fields is checked for null before it is wrapped, so all four
            // must be set before this is called.
            obj.PutByteArray("4", new ByteArray(UniqueIdEncrypted));
            obj.PutInt("5", AuthKey);
            obj.PutInt("6", UpdateKey);
            obj.PutUtfString("7", ContryCode);
            obj.PutByteArray("8", new ByteArray(imgBytes));
            obj.PutByteArray("9", new ByteArray(passwd));
            obj.PutByte("10", IsCreate);
            obj.PutByte("11", LoginType);
            obj.PutByteArray("12", new ByteArray(serverAcountKey));
            return obj;
        }
    }
}
