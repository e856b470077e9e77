// Detail rows of BasisType.CONTENTS_OPEN_LEVEL.
public enum CONTENTS_OPEN
{
    INFINITY = 3,
}
