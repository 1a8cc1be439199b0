using UnityEngine;
using System;

public class VersionUtility
{

    /// <summary>
    /// ドットを除いた数値としてバージョン情報を比較します.
    /// 右が左以上の場合はtrueを返します.
    /// それ以外や数値に変換できない場合はfalseを返します.
    /// </summary>
    /// <param name="_dataVersion"></param>
    /// <param name="_romVersion"></param>
    /// <returns></returns>
    public static bool CompareTo(string _dataVersion, string _romVersion, int _versionCount = 3)
    {
        // A null argument throws from Replace and ends in false here.
        try
        {
            int dataVersion = 0;
            int romVersion = 0;
            if (!int.TryParse(_dataVersion.Replace(".", string.Empty), out dataVersion))
            {
                return false;
            }

            if (!int.TryParse(_romVersion.Replace(".", string.Empty), out romVersion))
            {
                return false;
            }

            return dataVersion <= romVersion;
        }
        catch (Exception)
        {
        }

        return false;
    }
}
