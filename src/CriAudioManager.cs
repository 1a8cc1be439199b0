/*
 * Plays background music, effects, jingles and voices through one CriAtomSource per category, all
 * attached to this object and kept in atomSourceDic. It also stores the cue-sheet data files
 * (.acf, .acb, .awb) in two cache folders, one for downloaded data and one for in-app data. Start
 * sets up the CRI library once, guarded by the static isInitialized that OnDestroy resets, then
 * reads cue names and builds the sources. Play methods resolve names through TrimCueName and take
 * volumes from ExternalData. Update fires a pending voice callback and restarts ended BGM, and
 * PlayBGM moves to downloaded data while IsLoadFromInApp is set.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class CriAudioManager : SingleObject<CriAudioManager>
{   
    /// <summary>
    /// The int overloads of SetVolume, SaveVolume and GetCategoryVolume cast to this enum, so the
    /// order fixes the numbers: BGM 0, SE 1, JG 2, VOICE 3.
    /// </summary>
    public enum AudioCategory
    {
        BGM,
        SE,
        JG,
        VOICE
    }

    /// <summary>
    /// Prefabs instantiated once in Start; the copies are kept in the fields below and destroyed in
    /// OnDestroy.
    /// </summary>
    [SerializeField] CriAtom _criware;
    [SerializeField] GameObject _errorHandler;
    [SerializeField] GameObject _initializer;

    /// <summary>
    /// Sheet name assigned to every source and used to read the cue list in Start.
    /// </summary>
    string cueSheetName = "nrb";
    Dictionary<AudioCategory, CriAtomSource> atomSourceDic = new Dictionary<AudioCategory, CriAtomSource>();
    List<string> cueNameList = new List<string>();
    /// <summary>
    /// Maps each lowercased cue name to its stored spelling, for TrimCueName and isCueName.
    /// </summary>
    Dictionary<string,string> cueNameDictionary = new Dictionary<string, string>();

    /// <summary>
    /// The BGM source checked every frame by ForceUpdateBGM; SetUpAudioSource replaces it whenever
    /// it creates a new BGM source.
    /// </summary>
    CriAtomSource bgmSource;
    /// <summary>
    /// Static, so it is shared by all instances: only the first Start after a reset instantiates
    /// and sets up the library, and OnDestroy clears it again.
    /// </summary>
    static bool isInitialized;

    CriAtom criware;
    GameObject errorHandler;
    GameObject initializer;

    AudioCategory audioCategory;
    System.Action audioCallback;

    const string dataOutputFolder = "/CriAudio/";
    const string inAppDataOutputFolder = "/InAppCriAudio/";
    const string assetBundlePath = "CriAudio/";
    /// <summary>
    /// Fade-in and fade-out time given to the BGM fader, so a new BGM cue crossfades with the
    /// previous one.
    /// </summary>
    const int crossFadeTime = 500;

    /// <summary>
    /// インゲームバンドルからロードをするかどうか(フィーチャーフォンの太極降臨1回目はインゲームバンドルロードをする)
    /// </summary>
    public static bool IsLoadFromInApp { get; set; } = false;
    
    /// <summary>
    /// インゲームバンドルのパス
    /// </summary>
    public static string GetInAppDataPath()
    {
        // Same cache root as GetDataPath but a separate subfolder, so DeleteAll leaves these files
        // in place.
        return FileUtility.AssetBundle.CachePath() + inAppDataOutputFolder;
    }
    
    /// <summary>
    /// ACFをインゲームバンドルに配置する
    /// </summary>
    public static void DeployInAppAcf(Object asset)
    {
        // The asset must be a TextAsset; otherwise textAsset is null and reading its bytes throws.
        var textAsset = asset as TextAsset;
        string path = GetInAppDataPath();
        string baseName = Path.GetFileNameWithoutExtension(asset.name);
        // GetFileNameWithoutExtension removes only the last extension: an asset named
        // nrb.acf.bytes gives nrb.acf, which already contains .acf, so nothing is appended; an
        // asset named nrb gives nrb.acf.
        string nameExtesion = baseName.Contains(".acf") ? null : ".acf";
        
        // WriteAllBytes creates the file or overwrites an existing one, so deploying again
        // replaces the data.
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        string name = path + baseName + nameExtesion;
        File.WriteAllBytes(name, textAsset.bytes);
    }

    /// <summary>
    /// ACBをインゲームバンドルに配置する
    /// </summary>
    public static void DeployInAppAcb(Object asset)
    {
        // Same steps as DeployInAppAcf, with the .acb extension.
        var textAsset = asset as TextAsset;
        string path = GetInAppDataPath();
        string baseName = Path.GetFileNameWithoutExtension(asset.name);
        string nameExtesion = baseName.Contains(".acb") ? null : ".acb";
        
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        string name = path + baseName + nameExtesion;
        File.WriteAllBytes(name, textAsset.bytes);
    }

    /// <summary>
    /// AWBをインゲームバンドルに配置する
    /// </summary>
    public static void DeployInAppAwb(Object asset)
    {
        // Same steps as DeployInAppAcf, with the .awb extension.
        var textAsset = asset as TextAsset;
        string path = GetInAppDataPath();
        string baseName = Path.GetFileNameWithoutExtension(asset.name);
        string nameExtesion = baseName.Contains(".awb") ? null : ".awb";
        
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        string name = path + baseName + nameExtesion;
        File.WriteAllBytes(name, textAsset.bytes);
    }

    /// <summary>
    /// 指定されたCRIアセットを端末にインゲームデータが配置されているかどうか
    /// </summary>
    public static bool IsDeployedInAppCriAudio(string fileName)
    {
        // True only when all three files exist; the checks stop at the first missing one.
        return IsDeployedInAppAcf(fileName) && IsDeployedInAppAcb(fileName) && IsDeployedInAppAwb(fileName);
    }
    /// <summary>
    /// 指定されたACFを端末にインゲームデータが配置されているかどうか
    /// </summary>
    public static bool IsDeployedInAppAcf(string fileName)
    {
        string dataPath = GetInAppDataPath();
        // Any extension on fileName is dropped first, so nrb, nrb.acb and nrb.bytes all check
        // nrb.acf.
        string path = dataPath + Path.GetFileNameWithoutExtension(fileName) + ".acf";
        return System.IO.File.Exists(path);
    }
    /// <summary>
    /// 指定されたACBを端末にインゲームデータが配置されているかどうか
    /// </summary>
    public static bool IsDeployedInAppAcb(string fileName)
    {
        string dataPath = GetInAppDataPath();
        string path = dataPath + Path.GetFileNameWithoutExtension(fileName) + ".acb";
        return System.IO.File.Exists(path);
    }
    /// <summary>
    /// 指定されたAWBを端末にインゲームデータが配置されているかどうか
    /// </summary>
    public static bool IsDeployedInAppAwb(string fileName)
    {
        string dataPath = GetInAppDataPath();
        string path = dataPath + Path.GetFileNameWithoutExtension(fileName) + ".awb";
        return System.IO.File.Exists(path);
    }

    public static bool IsInitialized()
    {
        return isInitialized;
    }

    protected void Start()
    {
        // Only the first instance after a reset sets up the library; a later instance skips to
        // reading cues and building its own sources.
        if (!isInitialized)
        {
            isInitialized = true;

            initializer = Instantiate(_initializer);
            errorHandler = Instantiate(_errorHandler);
            
            criware = Instantiate(_criware);
            // assetsPath must be set before Setup, which loads from it; on the in-app first battle
            // it is replaced by the in-app folder and IsLoadFromInApp is raised so the next
            // PlayBGM can switch back to downloaded data.
            criware.assetsPath = GetDataPath();

            if (SingleObject<ExternalData>.instance.IsInAppFirstBattle == true)
            {
                criware.assetsPath = GetInAppDataPath();
                IsLoadFromInApp = true;
            }
            criware.Setup();
        }
        
        /// CueNameの取得
        CriAtomExAcb acb = CriAtom.GetAcb(cueSheetName);
        // If the sheet cannot be obtained the name lists stay empty, so TrimCueName returns names
        // unchanged and isCueName is false for every name.
        if (acb != null) {
            CriAtomEx.CueInfo[] cueInfos;
            cueInfos = acb.GetCueInfoList();
            foreach (var info in cueInfos)
            {
                cueNameList.Add(info.name);
                // Dictionary.Add throws on a duplicate key, so two cues whose names differ only in
                // case would stop Start here.
                cueNameDictionary.Add(info.name.ToLower(), info.name);
            }
        }

        // Runs for every instance, even when the library setup above was skipped.
        SetUpAudioSource();

        /// CrossFadeするときはBGM登録しておく
        if (bgmSource == null && atomSourceDic.ContainsKey(AudioCategory.BGM))
        {
            bgmSource = atomSourceDic[AudioCategory.BGM];
        }
    }

    /// <summary>
    /// 全カテゴリのCriAtomSourceを設定
    /// </summary>
    void SetUpAudioSource() {
        // Visits all four categories; existing sources are reused, missing ones are created
        // without 3D positioning, and the BGM source gets its fader on each call, including after
        // ReleaseAtomSources has emptied the dictionary.
        foreach (AudioCategory category in System.Enum.GetValues(typeof(AudioCategory)))
        {
            CriAtomSource source;

            /// AudioSourceがなければ追加しAudioSourceを設定
            if (!atomSourceDic.ContainsKey(category))
            {
                source = gameObject.AddComponent<CriAtomSource>();
                source.cueSheet = cueSheetName;
                source.cueName = string.Empty;
                source.use3dPositioning = false;
                atomSourceDic.Add(category, source);

                if (category == AudioCategory.BGM)
                    bgmSource = source;
            }
            else
            {
                source = atomSourceDic[category];
            }

            if (category == AudioCategory.BGM)
            {
                // With the fader attached, starting a new BGM cue fades the old one out while the
                // new one fades in.
                source.player.AttachFader();
                source.player.SetFadeInTime(crossFadeTime);
                source.player.SetFadeOutTime(crossFadeTime);
            }
        }
    }

    protected void Update()
    {
        // Each frame handles the pending voice callback first, then the BGM restart check.
        if (audioCallback != null)
        {
            // Only one pending callback exists. It is checked against the VOICE source, so play
            // or volume calls on other categories do not affect it.
            if (GetAtomSource(AudioCategory.VOICE).status == CriAtomSource.Status.PlayEnd)
            {
                audioCallback();
                // Cleared after running, so each callback fires once.
                audioCallback = null;
            }
        }
        ForceUpdateBGM();
    }

    CriAtomSource GetAtomSource(AudioCategory _category)
    {
        CriAtomSource source = null;
        // Creates a missing source on demand, without the 3D and fader setup that SetUpAudioSource
        // applies.
        if (!atomSourceDic.ContainsKey(_category))
        {
            source = gameObject.AddComponent<CriAtomSource>();
            source.cueSheet = cueSheetName;
            source.cueName = string.Empty;
            atomSourceDic.Add(_category, source);
        }
        else
        {
            source = atomSourceDic[_category];
        }
        // Side effect: records the category touched last.
        audioCategory = _category;
        return source;
    }

    /// <summary>
    /// 大文字小文字を無視して一致するCueNameがあればそれを返し、なければそのまま返す
    /// </summary>
    public string TrimCueName(string _cueName)
    {
        string cuename;
        // Lookup is by lowercase key: Bgm_Title becomes bgm_title and returns the stored spelling,
        // such as BGM_Title; an unknown name comes back as given. A null name throws at ToLower.
        if (cueNameDictionary.TryGetValue(_cueName.ToLower(), out cuename))
        {
            return cuename;
        }
        return _cueName;
    }
    /// <summary>
    /// CueNameが有効か（大文字小文字を無視）
    /// </summary>
    public bool isCueName(string _cueName)
    {
        return cueNameDictionary.ContainsKey(_cueName.ToLower());
    }

    public void PlayBGM(string _cueName)
    {
        if (CriAudioManager.IsLoadFromInApp)
        {
            // While the in-app data is loaded, each BGM request first tries to move to the
            // downloaded data.
            this.SwitchCriAtomSourcesToMaster();
        }
        /// CrossFadeBGM
        CriAtomSource source = GetAtomSource(AudioCategory.BGM);
        string name = TrimCueName(_cueName);
        // Asking for the cue already set on the BGM source does nothing, so the same music is not
        // restarted; after the sources are rebuilt the cue name is empty again, so the cue plays.
        if (source.cueName == name) return;
        // ForceUpdateBGM moves the start time to the current position, so it is reset to zero for
        // a new cue.
        source.player.SetStartTime(0);
        source.cueName = name;
        // Volume is read from the saved setting on each play, so a SetVolume change lasts only
        // until the next Play.
        source.volume = SingleObject<ExternalData>.instance.getBgmVolume;
        source.Play();
    }

    public void PlayJG(string _cueName)
    {
        // Jingles use the SE volume setting.
        var source = GetAtomSource(AudioCategory.JG);
        source.cueName = TrimCueName(_cueName);
        source.volume = SingleObject<ExternalData>.instance.getSEVolume;
        source.Play();
    }

    public void PlaySE(string _cueName)
    {
        var source = GetAtomSource(AudioCategory.SE);
        source.cueName = TrimCueName(_cueName);
        source.volume = SingleObject<ExternalData>.instance.getSEVolume;
        source.Play();
    }

    public void PlayVOICE(string _cueName, System.Action _callback = null)
    {
        var source = GetAtomSource(AudioCategory.VOICE);
        source.cueName = TrimCueName(_cueName);
        source.volume = SingleObject<ExternalData>.instance.getVoiceVolume;
        source.Play();

        // A call without a callback keeps any pending one, which then fires when this newer voice
        // ends.
        if (_callback != null)
        {
            audioCallback = _callback;
        }
    }

    public float GetCategoryVolume(int _category){
        // SE and JG share one setting; a number outside the enum falls through to 1.
        switch ((AudioCategory)_category) {
            case AudioCategory.BGM:
                return SingleObject<ExternalData>.instance.getBgmVolume;
            case AudioCategory.JG:
            case AudioCategory.SE:
                return SingleObject<ExternalData>.instance.getSEVolume;
            case AudioCategory.VOICE:
                return SingleObject<ExternalData>.instance.getVoiceVolume;
        }
        return 1f;
    }

    public void SetVolume(AudioCategory _category, float _volume)
    {
        SetVolume((int)_category, _volume);
    }

    public void SetVolume(int _category, float volume)
    {
        // Only the live source changes; the stored setting stays, so the next Play call resets the
        // volume from ExternalData.
        var source = GetAtomSource((AudioCategory)_category);
        switch ((AudioCategory)_category) {
        case AudioCategory.BGM:
            source.volume = volume;
            break;
        case AudioCategory.SE:
        case AudioCategory.JG:
            source.volume = volume;
            break;
        case AudioCategory.VOICE:
            source.volume = volume;
            break;
        }
    }

    public void SaveVolume(AudioCategory _category, float _volume)
    {
        SaveVolume((int)_category, _volume);
    }

    public void SaveVolume(int _category, float volume)
    {
        // The chained assignment stores the setting and applies the same value to the source; SE
        // and JG share a setting, but only the named category's source is updated now.
        var source = GetAtomSource((AudioCategory)_category);
        switch ((AudioCategory)_category) {
        case AudioCategory.BGM:
            source.volume = SingleObject<ExternalData>.instance.setBgmVolume = volume;
            break;
        case AudioCategory.SE:
        case AudioCategory.JG:
            source.volume = SingleObject<ExternalData>.instance.setSEVolume = volume;
            break;
        case AudioCategory.VOICE:
            source.volume = SingleObject<ExternalData>.instance.setVoiceVolume = volume;
            break;
        }
    }

    public void StopBGM()
    {
        var source = GetAtomSource(AudioCategory.BGM);
        source.Stop();
    }

    public void StopSE()
    {
        var source = GetAtomSource(AudioCategory.SE);
        source.Stop();
    }

    public void StopVOICE()
    {
        var source = GetAtomSource(AudioCategory.VOICE);
        source.Stop();
    }

    public void StopAll(bool isForced)
    {
        // Removing the fader makes the BGM stop without fading out; the fader is attached again
        // only by SetUpAudioSource.
        if (isForced)
        {
            var source = GetAtomSource(AudioCategory.BGM);
            source.player.DetachFader();
        }
        
        /// 全て止める
        StopBGM();
        StopSE();
        StopVOICE();
    }

    /// <summary>
    /// CriAudioのファイルが保存されているフォルダのパスを返す
    /// </summary>
    /// <returns>The path.</returns>
    public static string GetDataPath()
    {
        // Folder that DeployAcf, DeployAcb and DeployAwb write to, and that Start loads from
        // outside the in-app first battle.
        return FileUtility.AssetBundle.CachePath() + dataOutputFolder;
    }
    
    /// <summary>
    /// Acfのファイル名を返す
    /// </summary>
    public static string GetAcfFileName(string path)
    {
        // Example: a path such as CriAudio/nrb.bytes gives nrb.acf.
        string assetName = System.IO.Path.GetFileNameWithoutExtension(path);
        return assetName + ".acf";
    }
    
    /// <summary>
    /// Acbのファイル名を返す
    /// </summary>
    public static string GetAcbFileName(string path)
    {
        string assetName = System.IO.Path.GetFileNameWithoutExtension(path);
        return assetName + ".acb";
    }
    
    /// <summary>
    /// Awbのファイル名を返す
    /// </summary>
    public static string GetAwbFileName(string path)
    {
        string assetName = System.IO.Path.GetFileNameWithoutExtension(path);
        return assetName + ".awb";
    }

    public static void DeployAcf(Object asset)
    {
        // Same steps as DeployInAppAcf, but written to the downloaded data folder.
        var textAsset = asset as TextAsset;
        string path = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
        string baseName = Path.GetFileNameWithoutExtension(asset.name);
        string nameExtesion = baseName.Contains (".acf") ? null : ".acf";
        
        if (!Directory.Exists (path)) {
            Directory.CreateDirectory (path);
        }
        string name = path + baseName + nameExtesion;
        File.WriteAllBytes (name, textAsset.bytes);
    }
    public static void DeployAcb(Object asset)
    {
        var textAsset = asset as TextAsset;
        string path = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
        string baseName = Path.GetFileNameWithoutExtension(asset.name);
        string nameExtesion = baseName.Contains (".acb") ? null : ".acb";
        
        if (!Directory.Exists (path)) {
            Directory.CreateDirectory (path);
        }
        string name = path + baseName + nameExtesion;
        File.WriteAllBytes (name, textAsset.bytes);
    }
    public static void DeployAwb(Object asset)
    {
        var textAsset = asset as TextAsset;
        string path = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
        string baseName = Path.GetFileNameWithoutExtension(asset.name);
        string nameExtesion = baseName.Contains (".awb") ? null : ".awb";
        
        if (!Directory.Exists (path)) {
            Directory.CreateDirectory (path);
        }
        string name = path + baseName + nameExtesion;
        File.WriteAllBytes (name, textAsset.bytes);
    }


    /// <summary>
    /// 指定されたCRIアセットを端末に配置されているかどうか
    /// </summary>
    public static bool IsDeployedCriAudio(string fileName)
    {
        // True only when all three files for the name exist in the downloaded data folder.
        return IsDeployedAcf(fileName) && IsDeployedAcb(fileName) && IsDeployedAwb(fileName);
    }
    /// <summary>
    /// 指定されたACFを端末に配置されているかどうか
    /// </summary>
    public static bool IsDeployedAcf(string fileName)
    {
        string dataPath = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
        string path = dataPath + Path.GetFileNameWithoutExtension(fileName) + ".acf";
        return System.IO.File.Exists(path);
    }
    /// <summary>
    /// 指定されたACBを端末に配置されているかどうか
    /// </summary>
    public static bool IsDeployedAcb(string fileName)
    {
        string dataPath = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
        string path = dataPath + Path.GetFileNameWithoutExtension(fileName) + ".acb";
        return System.IO.File.Exists(path);
    }
    /// <summary>
    /// 指定されたAWBを端末に配置されているかどうか
    /// </summary>
    public static bool IsDeployedAwb(string fileName)
    {
        string dataPath = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
        string path = dataPath + Path.GetFileNameWithoutExtension(fileName) + ".awb";
        return System.IO.File.Exists(path);
    }

    public static bool ExistFile(string name)
    {
        // The name is used as given, so it must include its extension.
        string path = GetDataPath() + name;
        return System.IO.File.Exists(path);
    }

    /// <summary>
    /// 全データの削除
    /// </summary>
    public static void DeleteAll()
    {
        // Deletes the downloaded data folder and everything below it; the in-app folder is kept.
        string dataPath = FileUtility.AssetBundle.CachePath() + dataOutputFolder;
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }

    void ForceUpdateBGM()
    {
        // A BGM that reached its end is started again from the time the player reports; a stopped
        // BGM has another status and stays stopped.
        if (bgmSource == null) return;
        var player = bgmSource.player;
        var status = player.GetStatus();

        if (status == CriAtomExPlayer.Status.PlayEnd)
        {
            player.SetStartTime(player.GetTime());
            player.Start();
        }
    }

    void OnDestroy()
    {
        // The forced stop comes first so the BGM ends without a fade; then the lists and created
        // objects are dropped and isInitialized is reset so the next instance sets up the library
        // again.
        StopAll(true);
        cueNameDictionary.Clear();
        cueNameList.Clear();
        atomSourceDic.Clear();

        if (criware != null)
        {
            DestroyObject(criware.gameObject);
            criware = null;
        }

        if(errorHandler != null)
        {
            DestroyObject(errorHandler);
            errorHandler = null;
        }

        if(initializer != null)
        {
            DestroyObject(initializer);
            initializer = null;
        }

        isInitialized = false;
    }
    
    /// <summary>
    /// インゲームバンドルのデータでロードしている場合にDLACのデータのものに切り替える
    /// </summary>
    public void SwitchCriAtomSourcesToMaster()
    {
        // On the in-app first battle, or the first run after an asset bundle reload, the in-app
        // data stays in use.
        if (SingleObject<ExternalData>.instance.IsInAppFirstBattle || SingleObject<ExternalData>.instance.IsReloadAssetBundleFirst)
        {
            /// 太極初回かアプデ後の初回は何もしない
            return;
        }
        
        // Without downloaded files for the nrb sheet there is nothing to switch to.
        if (!CriAudioManager.IsDeployedCriAudio("nrb"))
        {
            /// 音データをダウンロードしていないので何もしない
            return;
        }
        
        // Order matters: the library is shut down and the old sources destroyed, the path points
        // at downloaded data before Setup, and SetUpAudioSource builds new sources and the BGM
        // fader. The flag is cleared so PlayBGM stops switching. The cue name lists read in Start
        // are not rebuilt.
        this.ReleaseAtomSources();
        criware.assetsPath = CriAudioManager.GetDataPath();
        criware.Setup();
        SetUpAudioSource();
        CriAudioManager.IsLoadFromInApp = false;
    }
    
    /// <summary>
    /// CriAtomをシャットダウンし、CriAudioのAtomSourceを破棄する
    /// </summary>
    public void ReleaseAtomSources()
    {
        // The library is shut down before the sources that use it are destroyed; the dictionary is
        // emptied so the next GetAtomSource or SetUpAudioSource creates fresh sources.
        criware.PublicCallShutdown();
        
        foreach (CriAtomSource source in atomSourceDic.Values)
        {
            Destroy(source);
        }
        atomSourceDic.Clear();
    }
}
