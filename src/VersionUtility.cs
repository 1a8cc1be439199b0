/*
 * Compares two dotted version strings numerically, part by part.
 */
using UnityEngine;
using System;

public class VersionUtility
{

    /// <summary>
    /// ドットで区切った各部を数値としてバージョン情報を比較します.
    /// 右が左以上の場合はtrueを返します.
    /// それ以外や数値に変換できない場合はfalseを返します.
    /// </summary>
    /// <param name="_dataVersion"></param>
    /// <param name="_romVersion"></param>
    /// <returns></returns>
    public static bool CompareTo(string _dataVersion, string _romVersion, int _versionCount = 3)
    {
        // A null argument throws from Split and ends in false here.
        try
        {
            string[] dataParts = _dataVersion.Split('.');
            string[] romParts = _romVersion.Split('.');
            // Parts missing from the shorter string count as 0, so 1.2 and 1.2.0 compare equal and
            // return true.
            int count = Math.Max(dataParts.Length, romParts.Length);
            for (int i = 0; i < count; i++)
            {
                int dataVersion = 0;
                int romVersion = 0;
                if (i < dataParts.Length && !int.TryParse(dataParts[i], out dataVersion))
                {
                    return false;
                }

                if (i < romParts.Length && !int.TryParse(romParts[i], out romVersion))
                {
                    return false;
                }

                // The first differing part decides. For example, 1.2.10 against 1.3 stops at 2 < 3
                // and returns true, even though 10 > 3.
                if (dataVersion != romVersion)
                {
                    return dataVersion < romVersion;
                }
            }

            // All parts equal returns true.
            return true;
        }
        catch (Exception)
        {
        }

        return false;
    }
}
