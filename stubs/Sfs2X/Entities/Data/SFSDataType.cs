// Replacement for the SmartFoxServer 2X client's Sfs2X.Entities.Data.SFSDataType: the type tags of the binary form of SFSObject/SFSArray.
namespace Sfs2X.Entities.Data
{
    public enum SFSDataType
    {
        NULL,
        BOOL,
        BYTE,
        SHORT,
        INT,
        LONG,
        FLOAT,
        DOUBLE,
        UTF_STRING,
        BYTE_ARRAY,
        SHORT_ARRAY,
        INT_ARRAY,
        SFS_OBJECT,
        SFS_ARRAY
    }
}
