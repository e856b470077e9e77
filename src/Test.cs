/*
 * A DNData row holding a user id and name, set by the two-argument constructor or left at 0 and
 * null by the parameterless one.
 */
using Assets.src.datas;

public class Test : DNData
{
    public int user_id;
    public string user_name;

    public Test()
    {
    }

    public Test(int user_id, string user_name)
    {
        this.user_id = user_id;
        this.user_name = user_name;
    }

    public override string[] getPrimaryKey()
    {
        return new string[] { string.Empty };
    }

    public override string getTableName()
    {
        return string.Empty;
    }
}
