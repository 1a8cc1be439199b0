/*
 * Writes .usm movie files from asset bundle TextAssets into a CriMovie folder under the asset
 * bundle cache, and answers questions about them: whether a file must be written, whether a name
 * exists, and which files are present. Every method is static and builds its path from the same
 * cache root and folder.
 */
using UnityEngine;
using System.IO;
using System;
using System.Linq;

public class CriMovieManager : SingleObject<CriMovieManager>
{
    const string usmOutputFolder = "/CriMovie/";
    const string assetBundlePath = "CriMovie/";

    protected void Awake() {}

    // Initialization
    protected void Start() {}
    
    // ムービーのパスを取得
    public static string GetUsmPath() {
        return FileUtility.AssetBundle.CachePath() + usmOutputFolder;
    }

    // AssetBundle からロードするムービーファイル名を返す
    public static string GetUsmFileName(string path) {
        string assetName = System.IO.Path.GetFileNameWithoutExtension(path);
        return assetName + ".usm";
    }

    // Usmの配置
    public static bool IsDeployUsm(string assetName, int utc) {
        // Returns true when the movie must be written: the file is missing, or utc, a Unix time,
        // is later than the file's last write time. Example: a file written at 1000 gives true for
        // utc 1200 and false for utc 900.
        string usmPath = FileUtility.AssetBundle.CachePath() + usmOutputFolder;
        string baseName = System.IO.Path.GetFileNameWithoutExtension (assetName);
        string name = usmPath + baseName + ".usm";
        
        if (System.IO.File.Exists (name))
        {
            int lastWriteTimeUtc = TimeUtility.GetUnixTime (System.IO.File.GetLastWriteTimeUtc (name));
            return utc > lastWriteTimeUtc;
        }
        
        return true;
    }
    public static void DeployUsm(UnityEngine.Object asset) {
        // The asset must be a TextAsset; its bytes replace any existing file of that name.
        var textAsset = asset as TextAsset;
        string usmPath = FileUtility.AssetBundle.CachePath() + usmOutputFolder;
        string baseName = Path.GetFileNameWithoutExtension (asset.name);
        
        if (!Directory.Exists (usmPath)) {
            Directory.CreateDirectory (usmPath);
        }
        string name = usmPath + baseName + ".usm";
        File.WriteAllBytes (name, textAsset.bytes);
    }

    public static bool ExistUsm(string name)
    {
        string path = GetUsmPath() + name;
        return System.IO.File.Exists(path);
    }

    public static void DeleteAllUsm()
    {
        String dataPath = FileUtility.AssetBundle.CachePath() + usmOutputFolder;
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }

    /// <summary>
    /// ダウンロード済のusmファイル名の配列を返す
    /// </summary>
    /// <returns>The deployed usm file names.</returns>
    public static string[] GetDeployedUsmFileNames()
    {
        // The folder must exist, because Directory.GetFiles throws otherwise; full paths are
        // reduced to bare names such as intro.usm.
        string[] usmFiles = Directory.GetFiles(GetUsmPath(), "*.usm", SearchOption.TopDirectoryOnly);
        return usmFiles.Select<string, string>(GetUsmFileName).ToArray();
    }
}
