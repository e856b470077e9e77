/*
 * Abstract base making each data class supply a table name and primary-key strings.
 */
namespace Assets.src.datas
{
    public abstract class DNData
    {
        public abstract string[] getPrimaryKey();
        public abstract string getTableName();
    }
}
