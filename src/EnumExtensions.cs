/*
 * Converts between SceneList values and their names through a table built lazily on first use and
 * shared by both methods. Each lookup scans the table linearly and throws
 * InvalidOperationException when nothing matches.
 */
using System;


public static class EnumExtensions
{
    private class EnumExtensionsData
    {
        SceneList _enumType;

        string _enumName = string.Empty;
        public EnumExtensionsData(string name, SceneList type)
        {
            _enumName = name;
            _enumType = type;
        }

        public SceneList enumType
        {
            get
            {
                return _enumType;
            }
        }
        public string Name
        {
            get
            {
                return _enumName;
            }
        }
    }

    private static EnumExtensionsData[] _table;

    public static string ToStringFromEnum(this SceneList value)
    {
        // The table holds one entry per value returned by Enum.GetValues, with the name from
        // ToString; whichever method runs first builds it.
        if (_table == null)
        {
            SceneList[] values = (SceneList[])Enum.GetValues(typeof(SceneList));

            _table = new EnumExtensionsData[values.Length];

            for (int i = 0; i < values.Length; ++i)
            {
                string name = values[i].ToString();
                _table[i] = new EnumExtensionsData(name, values[i]);
            }
        }

        for (int i = 0; i < _table.Length; ++i)
        {
            if (_table[i].enumType == value)
                return _table[i].Name;
        }

        throw new InvalidOperationException();
    }

    public static SceneList ToEnumFromString(this string value)
    {
        if (_table == null)
        {
            SceneList[] values = (SceneList[])Enum.GetValues(typeof(SceneList));

            _table = new EnumExtensionsData[values.Length];

            for (int i = 0; i < values.Length; ++i)
            {
                string name = values[i].ToString();
                _table[i] = new EnumExtensionsData(name, values[i]);
            }
        }

        for (int i = 0; i < _table.Length; ++i)
        {
            // Comparing lengths first skips most names cheaply; Equals then does a case-sensitive
            // ordinal match, so a differently cased name finds nothing and throws. A null string
            // throws at value.Length.
            if (_table[i].Name.Length != value.Length)
                continue;

            if (_table[i].Name.Equals(value))
                return _table[i].enumType;
        }

        throw new InvalidOperationException();
    }
}
