using System.Collections.Generic;

namespace Assets.database
{
    public class DataTable
    {
        public List<string> Columns = new List<string>();
        public List<DataRow> Rows = new List<DataRow>();

        public void AddRow(object[] values)
        {
            DataRow row = new DataRow();
            // Values map to Columns by position. More values than columns throws; fewer leave the
            // later columns unassigned.
            for (int i = 0; i < values.Length; i++)
            {
                row[Columns[i]] = values[i];
            }
            Rows.Add(row);
        }
    }
}
