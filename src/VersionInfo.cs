/*
 * ScriptableObject asset holding the app version string, a bundle version number and a creation
 * time stamp, loaded at run time from Resources through Load.
 */
using UnityEngine;

/// <summary>
/// アプリのバージョン情報.
/// インスペクタで決まるのでEditorから編集してください.
/// </summary>
[System.Serializable]
public class VersionInfo : ScriptableObject
{

    #region SerializeField
    [SerializeField]
    private string m_Version;           // アプリのバージョン
    [SerializeField]
    private int m_BundleVersion;           // アプリのバージョン
    [SerializeField]
    private int m_UTC;                  // バージョン作成日
    #endregion

    private const string PATH_DATA = "VersionInfo/versionInfo";

    public static VersionInfo Load()
    {
        // The as cast yields null when no VersionInfo asset is found at that Resources path, so
        // callers must handle a null result.
        VersionInfo instance = Resources.Load(PATH_DATA, typeof(VersionInfo)) as VersionInfo;
        return instance;
    }

    /// <summary>
    /// アプリのバージョン
    /// </summary>
    public string Version
    {
        get { return this.m_Version; }
        // The setters are private and never called in this class, so the values come only from the
        // serialized asset.
        private set { this.m_Version = value; }
    }

    public int BundleVersion
    {
        get { return this.m_BundleVersion; }
        private set { this.m_BundleVersion = value; }
    }


    /// <summary>
    /// バージョン作成日
    /// </summary>
    public int UTC
    {
        get { return this.m_UTC; }
        private set { this.m_UTC = value; }
    }
}
