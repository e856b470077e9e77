using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class CSVReader
{
    private string text;
    private int pos;
    private Dictionary<string, int> header = new Dictionary<string, int>();
    private List<string> fields = new List<string>();

    public CSVReader(string text)
    {
        this.text = text;
    }

    /// <summary>
    /// The first record names the columns. Names are trimmed, cells are not, and a repeated name
    /// keeps its last position.
    /// </summary>
    public void ReadHeader()
    {
        header.Clear();
        if (Read())
        {
            for (int i = 0; i < fields.Count; i++)
                header[fields[i].Trim()] = i;
        }
    }

    public bool Read()
    {
        fields.Clear();
        // Returns false only at the end of the text. A blank line reads as one empty field.
        if (pos >= text.Length) return false;

        StringBuilder sb = new StringBuilder();
        bool quoted = false;
        while (pos < text.Length)
        {
            char c = text[pos++];
            if (quoted)
            {
                // Inside quotes, a doubled quote is one literal quote, and commas and line breaks
                // are kept, so a cell may span lines.
                if (c != '"') sb.Append(c);
                else if (pos < text.Length && text[pos] == '"') sb.Append(text[pos++]);
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',')
            {
                fields.Add(sb.ToString());
                sb.Length = 0;
            }
            else if (c == '\r' || c == '\n')
            {
                // "\r\n" counts as one break; a lone '\r' or '\n' also ends the record.
                if (c == '\r' && pos < text.Length && text[pos] == '\n') pos++;
                break;
            }
            else sb.Append(c);
        }
        fields.Add(sb.ToString());
        return true;
    }

    public string GetString(string column)
    {
        int index;
        // An unknown column or a short row gives an empty string.
        if (header.TryGetValue(column, out index) && index < fields.Count)
            return fields[index];
        return string.Empty;
    }

    public int GetInt(string column)
    {
        string value = GetString(column);
        // An empty cell reads as 0; any other non-number throws.
        return value.Length == 0 ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
    }

    public float GetFloat(string column)
    {
        string value = GetString(column);
        return value.Length == 0 ? 0f : float.Parse(value, CultureInfo.InvariantCulture);
    }
}
