/*
 * Collects column-name/value pairs and renders them as the column list and the value list of an
 * SQL INSERT, with strings quoted and embedded single quotes doubled. Column names must be unique,
 * because put uses Dictionary.Add, which throws on a duplicate key.
 */
using System.Collections;
using System.Collections.Generic;

public class ValuePairs {
    private Dictionary<string, object> mValues;

    public ValuePairs() {
        mValues = new Dictionary<string, object>(8);
    }

    public void put(string colName, int value) {
        mValues.Add(colName, value);
    }

    public void put(string colName, string value) {
        mValues.Add(colName, value);
    }

    public void put(string colName, float value) {
        mValues.Add(colName, value);
    }

    /// <summary>
    /// Converts the columns names in a comma separated string
    /// </summary>
    public string getColumns() {
        // getColumns and getValues walk the same unchanged dictionary, so their lists line up by
        // position; for example {a:1, b:"x"} gives "a , b" here and "1 , 'x'" below.
        int itemCount = mValues.Count;
        IEnumerator<KeyValuePair<string, object>> enumerator = mValues.GetEnumerator();
        string value = string.Empty;
        for (int i = 0; i < itemCount; i++) {
            enumerator.MoveNext();
            KeyValuePair<string, object> item = enumerator.Current;
            value += item.Key;
            if (i < itemCount - 1) {
                value += " , ";
            }
        }
        return value;
    }

    /// <summary>
    /// Converts the values in a comma separated string
    /// </summary>
    public string getValues() {
        int itemCount = mValues.Count;
        IEnumerator<KeyValuePair<string, object>> enumerator = mValues.GetEnumerator();
        string value = string.Empty;
        for (int i = 0; i < itemCount; i++) {
            enumerator.MoveNext();
            KeyValuePair<string, object> item = enumerator.Current;
            object o = item.Value;
            // Invariant culture makes 1.5f render as 1.5, never 1,5; a string is then replaced by
            // its quoted form, so it's becomes 'it''s'.
            string v = System.Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture);
            if (o is string) {
                v = "'" + o.ToString().Replace("'", "''") + "'";
            }
            value += v;
            if (i < itemCount - 1) {
                value += " , ";
            }
        }
        return value;
    }
}
