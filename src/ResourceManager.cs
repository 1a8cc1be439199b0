/*
 * ResourceManager is a singleton MonoBehaviour that turns loaded assets into game data and keeps
 * the textures, fonts and strings built from them. Most Load methods take a TextAsset, decode its
 * bytes into a JSON string and deserialize it; the _useBin false paths instead read a list
 * component off a GameObject. The async overloads hand decoding to a ThreadManager job and return
 * results through a callback. Texture ID lists are stored as raw text in idListTexts and parsed
 * into TextureNames per type, which then yields asset paths or registers keys on TextureCombiner
 * components. Awake must run before the other members are used, since it creates the downloader,
 * the combiners and the default language strings.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using AssetBundleResource;
using SpriteStudioForUnity;
using Object = UnityEngine.Object;

/// <summary>
/// Reached through SingleObject&lt;ResourceManager&gt;.instance, as CacheMapObject.Clear does;
/// Create either finds this component in the scene or instantiates the prefab that holds it.
/// </summary>
public class ResourceManager : SingleObject<ResourceManager> {

	/// <summary>
	/// Awake adds a downloader component only when the prefab leaves this unset.
	/// </summary>
	public AssetBundleDownloader abdownloader = null;

	public static string IdListPath = "IDList/";

	/// <summary>
	/// Entries line up by index with TextureNamesType, from Icon to StageBannerGaiden, which makes
	/// 18 entries.
	/// </summary>
	public static string[] textureListNames = new string[] {
		"IconImageList",
		"CardImageList",
		"StageBannerStoryList",
		"StageBannerEventList",
		"MapObjList",
		"ThumbnailImageList",
		"GashaCharaBgImageList",
		"StoryBgList",
		"StoryCharaList",
		"StoryPictureList",
		"HomeBGList",
		"HomeHelpTextureDataList",
		"CommonTextureList",
		"DescriptionTextureList",
		"GimmickSymbolImageList",
		"AchievementsTextureList",
		"AchievementsCharaIconList",
		"StageBannerGaidenImageList"
	};

	public static string CardPath = "Card/";
	public static string HomeBGPath = "HomeBG/";
	/// <summary>
	/// Folder prefix per TextureNamesType, read by (int)type in LoadTextureNames and
	/// LoadTextureNameLines. HomeHelp, CommonTextures, Description and AchievementsTextures all
	/// share the CommonTextures folder, and TrimTextureAssetName adds a subfolder for each of them.
	/// </summary>
	public static string[] texturePathNames = new string[] {
		"Icon",
		"Card",
		"StageBannerStory",
		"StageBannerEvent",
		"MapObj",
		"Thumbnail",
		"GashaBgData",
		"StoryBg",
		"StoryChara",
		"StoryPicture",
		"HomeBG",
		"CommonTextures",
		"CommonTextures",
		"CommonTextures",
		"GimmickSymbol",
		"CommonTextures",
		"AchievementsCharaIcon",
		"StageBannerGaiden",
	};

	/// <summary>
	/// Entries line up by index with SpriteTextType, from Sprite to Gimmick.
	/// </summary>
	public static string[] spriteNameList = new string[]
	{
    	"SpriteList",
        "SpriteAnimationList",
        "SpriteTextureList",
        "SpriteEffectList",
        "SpriteCutInList",
        "SpriteBgList",
        "SpriteGimmickList"
	};
	/// <summary>
	/// Keys are lowercased asset paths, so lookups through these helpers ignore case; values may be
	/// Texture2D or SSController.
	/// </summary>
	private Dictionary<string, UnityEngine.Object> downLoadResourceCaches = new Dictionary<string, UnityEngine.Object>();
	/// <summary>
	/// Resolves the path from the parsed ID list first, so LoadTextList must already have run for
	/// _type.
	/// </summary>
	public bool IsDownLoadResourceCache(TextureNamesType _type, int _imageId)
	{
		return IsDownLoadResourceCache(GetTextureAssetName(_type, _imageId));
	}

	/// <summary>
	/// A destroyed object compares equal to null through Unity's overloaded equality, so its stale
	/// entry is removed and false is returned, and the caller can load the asset again.
	/// </summary>
	public bool IsDownLoadResourceCache(string _assetPath)
	{
		string assetName = _assetPath.ToLower();
		if (downLoadResourceCaches.ContainsKey(assetName)) {
			if (downLoadResourceCaches[assetName] != null) {
				return true;
			} else {
				downLoadResourceCaches.Remove(assetName);
			}
		}
		return false;
	}

	/// <summary>
	/// Builds the key the same way as the type-and-id overload of IsDownLoadResourceCache.
	/// </summary>
	public Texture2D GetDownLoadResourceCache(TextureNamesType _type, int _imageId)
	{
		return GetDownLoadResourceCache(GetTextureAssetName(_type, _imageId));
	}

	/// <summary>
	/// Uses the dictionary indexer, which throws KeyNotFoundException for a missing key, so check
	/// IsDownLoadResourceCache first. A cached value of another type comes back as null from the as
	/// cast.
	/// </summary>
	public Texture2D GetDownLoadResourceCache(string _assetPath)
	{
		string assetName = _assetPath.ToLower();
		return this.downLoadResourceCaches[assetName] as Texture2D;
	}

	/// <summary>
	/// Same lookup as GetDownLoadResourceCache but cast to SSController; a missing key also throws
	/// here.
	/// </summary>
	public SSController GetSSControllerCache(string _assetPath)
	{
		string assetName = _assetPath.ToLower();
		return this.downLoadResourceCaches [assetName] as SSController;
	}

	public void AddDownLoadResourceCache(TextureNamesType _type, int _imageId, Texture2D texture)
	{
		string assetName = GetTextureAssetName(_type, _imageId);
		AddDownLoadResourceCache(assetName, texture);
	}

	/// <summary>
	/// The first asset stored for a path wins; a later add for the same lowercased path is ignored
	/// and does not replace it.
	/// </summary>
	public void AddDownLoadResourceCache(string _assetPath, Object asset)
	{
		if (!downLoadResourceCaches.ContainsKey(_assetPath.ToLower()))
		{
			downLoadResourceCaches.Add(_assetPath.ToLower(), asset);
		}
	}

	/// <summary>
	/// Unloads assets that nothing references any more, so it frees memory only after the cache
	/// dictionaries have dropped their references.
	/// </summary>
	public void UnloadUnusedAssets()
	{
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Only drops the references. Unlike ClearHelpTextureList and ClearDescriptionTexture, it does
	/// not call Resources.UnloadAsset on the textures.
	/// </summary>
	public void DestroyResourceDataInfo()
	{
		helpTextureList.Clear();
		descriptionTextureList.Clear();
	}

	/// <summary>
	/// Serialized region assets; GetRegionAssetList picks the one that the region lookups read.
	/// </summary>
	public RegionAsset regionAssetTST = null;
	public RegionAsset regionAssetSTG = null;
	public RegionAsset regionAssetCHK = null;
	public RegionAsset regionAssetBNE = null;

	/// <summary>
	/// The value returned is regionAssetBNE.
	/// </summary>
	public RegionAsset GetRegionAssetList() {
		RegionAsset _regionAsset = this.regionAssetCHK;
		_regionAsset = this.regionAssetBNE;
		return _regionAsset;
	}

	/// <summary>
	/// Walks the list from the end, so the result comes out in reverse order. With ids [1,2,3] and
	/// _regionId 2, the result is [3,1].
	/// </summary>
	public List<RegionAssetData> GetRegionAssetNoPickUpList(int _regionId) {
		List<RegionAssetData> _regionList = new List<RegionAssetData>();
		RegionAsset _regionAsset = GetRegionAssetList ();
		for (int i = _regionAsset.regionList.Count - 1; i > -1; i -= 1) {
			if (_regionAsset.regionList [i].regionId != _regionId) {
				_regionList.Add (_regionAsset.regionList [i]);
			}
		}
		return _regionList;
	}

	/// <summary>
	/// The enum value is cast to its integer id, which is then treated as a 1-based position.
	/// </summary>
	public RegionAssetData GetRegionAssetData(GameConfig.RegionList _regionList) {
		return GetRegionAssetData ((int)_regionList);
	}

	/// <summary>
	/// Region ids are 1-based positions in regionList, so id 1 reads index 0. An id of 0, or one
	/// past the count, throws ArgumentOutOfRangeException.
	/// </summary>
	public RegionAssetData GetRegionAssetData(int _regionId) {
		RegionAsset _regionAsset = GetRegionAssetList ();
		return _regionAsset.regionList [_regionId - 1];
	}

	public bool IsExistStringTexture(string _fileName) {
		return false;
	}

	public Texture2D GetStringTexture(string _fileName) {
		return null;
	}

	/// <summary>
	/// Filled by SetPvPNaviCharaTexture; ClearPvpNabiCharas empties it and unloads its textures.
	/// </summary>
	public List<Texture2D> pvpNabiCharas = new List<Texture2D>();
	public void SetPvPNaviCharaTexture(Object asset)
	{
		// An asset that is not a Texture2D is added as null, and ClearPvpNabiCharas skips such
		// entries.
		pvpNabiCharas.Add(asset as Texture2D);
	}

	/// <summary>
	/// The outer key is a lowercased asset file name; the inner dictionary maps a path to a name,
	/// as built by LoadStoryTextureList.
	/// </summary>
	public Dictionary<string, Dictionary<string, string>> storyTextrueList = new Dictionary<string, Dictionary<string, string>>();
	/// <summary>
	/// Returns null rather than throwing when the story has no entry.
	/// </summary>
	public Dictionary<string, string> GetStoryTextrueList(int _id) {
		if (!this.storyTextrueList.ContainsKey(LoadStoryDataTexture.GetAssetBinName(_id).ToLower())) {
			return null;
		}
		return this.storyTextrueList[LoadStoryDataTexture.GetAssetBinName(_id).ToLower()];
	}

    /// <summary>
    /// Empties the story map through the shared utility; later lookups return null until the map is
    /// loaded again.
    /// </summary>
    public void ClearStoryTextureList()
    {
        CYSAREX.Utility.ClearDictionary(ref storyTextrueList);
    }
 
    /// <summary>
    /// Merges the per-story maps in the order of _ids. When two stories share a key, the value from
    /// the earlier id is kept.
    /// </summary>
    public Dictionary<string, string> GetStoryTextrueConvertList(List<int> _ids)
    {
		Dictionary<string, string> nameDic = new Dictionary<string, string>();
    	foreach (int key in _ids)
    	{
    	 	Dictionary<string, string> lists = GetStoryTextrueList(key);
			foreach(KeyValuePair<string, string> data in lists) {
				if(!nameDic.ContainsKey(data.Key)) {
					nameDic.Add(data.Key, data.Value);
				}	
			}
    	}
		return nameDic;
    }
    
    /// <summary>
    /// Keyed by asset name in LoadHomeButtons; ClearHomeButtonsTexture unloads and empties it.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Texture2D> homeButtonsTexture = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Loaded from Resources in Awake; ClearErrorTexture unloads the asset without clearing this
    /// field.
    /// </summary>
    public Texture2D errorTexture = null;
	public void ClearErrorTexture()
	{
		// Unity's implicit bool is false for null and for destroyed objects, so only a live
		// texture is unloaded.
		if (errorTexture)
		{
			Resources.UnloadAsset(errorTexture);
		}
	}
	
	/// <summary>
	/// Unloads every live texture, then empties the dictionary so that LoadHomeButtons can add the
	/// same names again.
	/// </summary>
	public void ClearHomeButtonsTexture()
	{
		foreach (Texture2D texture in homeButtonsTexture.Values)
		{
			if (texture)
			{
				Resources.UnloadAsset(texture);
			}
		}
		homeButtonsTexture.Clear ();
	}

	/// <summary>
	/// Same unload-then-clear pattern for help textures, stored through SetHelpTexture.
	/// </summary>
	public void ClearHelpTextureList()
	{
		foreach (Texture2D texture in helpTextureList.Values)
		{
			if (texture)
			{
				Resources.UnloadAsset(texture);
			}
		}
		helpTextureList.Clear ();
	}

	/// <summary>
	/// Same unload-then-clear pattern for description textures.
	/// </summary>
	public void ClearDescriptionTexture()
	{
		foreach (Texture2D texture in descriptionTextureList.Values)
		{
			if (texture)
			{
				Resources.UnloadAsset(texture);
			}
		}
		descriptionTextureList.Clear ();
	}

	/// <summary>
	/// Same unload-then-clear pattern for achievement textures.
	/// </summary>
	public void ClearAchievementsTexture()
	{
		foreach (Texture2D texture in achievementsTextureList.Values)
		{
			if (texture)
			{
				Resources.UnloadAsset(texture);
			}
		}
		achievementsTextureList.Clear ();
	}
	
	/// <summary>
	/// The list may hold null entries from failed casts, and the bool check skips them.
	/// </summary>
	public void ClearPvpNabiCharas() 
	{
		foreach (Texture2D texture in pvpNabiCharas)
		{
			if (texture)
			{
				Resources.UnloadAsset(texture);
			}
		}
		pvpNabiCharas.Clear ();
	}
	
	/// <summary>
	/// ttpTextures came from Resources.Load in LoadTtPTexture. Clearing it makes the next
	/// LoadTtPTexture call load each texture again.
	/// </summary>
	public void ClearTtPTextures()
	{
		foreach (KeyValuePair<string, Texture2D> kv in ttpTextures)
		{
			Texture2D texture = kv.Value;
			if (texture)
			{
				Resources.UnloadAsset(texture);
			}
		}
		ttpTextures.Clear();
	}
	
	/// <summary>
	/// Only forgets the cache entries here; the cached objects are not unloaded.
	/// </summary>
	public void clearCaches()
	{
		downLoadResourceCaches.Clear();

		SingleObject<TtPResourceManager>.instance.DestroyResources();
	}


	/// <summary>
	/// Builds a new dictionary on every access, holding only the entries whose isUse is true, so
	/// edits to the result never reach _countryList.
	/// </summary>
	public Dictionary<string, CountryListAsset.CountryAssetData> getCountryList {
		get {
			Dictionary<string, CountryListAsset.CountryAssetData> tmp = new Dictionary<string, CountryListAsset.CountryAssetData>();
			foreach (KeyValuePair<string, CountryListAsset.CountryAssetData> key in _countryList)
			{
				if (key.Value.isUse == false) {
					continue;
				}
				tmp.Add(key.Key, key.Value);
			}
			return tmp;
		}
	}

	/// <summary>
	/// Looks in the full list, so entries whose isUse is false are still returned.
	/// </summary>
	public CountryListAsset.CountryAssetData GetCountryData(string _countryCode) {
		if (!_countryList.ContainsKey(_countryCode)) {
			return null;
		}
		return _countryList[_countryCode];
	}

	/// <summary>
	/// Like getCountryList, this returns a filtered copy that holds only the languages whose isUse
	/// is true.
	/// </summary>
	public Dictionary<string, LanguageListAsset.LanguageAssetData> getLanguageList {
		get {
			Dictionary<string, LanguageListAsset.LanguageAssetData> tmp = new Dictionary<string, LanguageListAsset.LanguageAssetData>();
			foreach (KeyValuePair<string, LanguageListAsset.LanguageAssetData> key in _languageList)
			{
				if (key.Value.isUse == false) {
					continue;
				}
				tmp.Add(key.Key, key.Value);
			}
			return tmp;
		}
	}

	/// <summary>
	/// Looks in the full language list, isUse false included, and returns null for an unknown code.
	/// </summary>
	public LanguageListAsset.LanguageAssetData GetLanguageConfigData(string _languageCode) {
		if (!_languageList.ContainsKey(_languageCode)) {
			return null;
		}
		return _languageList[_languageCode];
	}

	/// <summary>
	/// GetVoiceCode maps ja and en to themselves and every other language to ja. The result
	/// therefore has at most two entries, and each appears only if _languageList has that code.
	/// </summary>
	public Dictionary<string, LanguageListAsset.LanguageAssetData> getVoiceList {
		get {
			Dictionary<string, LanguageListAsset.LanguageAssetData> tmp = new Dictionary<string, LanguageListAsset.LanguageAssetData>();
			foreach (LanguageStringParams.LANGUAGE key in Enum.GetValues(typeof(LanguageStringParams.LANGUAGE)))
			{
				string command = GetVoiceCode(key);
				if (tmp.ContainsKey(command)) {
					continue;
				}
				if (!_languageList.ContainsKey(command)){
					continue;
				}
				tmp.Add(command, _languageList[command]);
			}
			return tmp;
		}
	}

	public bool ContainsHelpTexture(string _key)
	{
		return helpTextureList.ContainsKey(_key);
	}

	/// <summary>
	/// Returns null for an unknown key instead of throwing.
	/// </summary>
	public Texture2D GetHelpTexture(string _key)
	{
		if (!helpTextureList.ContainsKey(_key)) {
			return null;
		}
		return helpTextureList[_key];
	}

	/// <summary>
	/// Keeps the first texture stored for a key; a second Set for the same key is ignored.
	/// </summary>
	public void SetHelpTexture(string _key, Texture2D _texture)
	{
		if (!helpTextureList.ContainsKey(_key)) {
			helpTextureList.Add(_key, _texture);
		}
	}

	/// <summary>
	/// Description textures follow the same contains, get and set-once rules as help textures.
	/// </summary>
	public bool ContainsDescriptionTexture(string _key)
	{
		return descriptionTextureList.ContainsKey(_key);
	}

	public Texture2D GetDescriptionTexture(string _key)
	{
		if (!descriptionTextureList.ContainsKey(_key)) {
			return null;
		}
		return descriptionTextureList[_key];
	}

	/// <summary>
	/// The first texture stored for a key stays until ClearDescriptionTexture or
	/// DestroyResourceDataInfo runs.
	/// </summary>
	public void SetDescriptionTexture(string _key, Texture2D _texture)
	{
		if (!descriptionTextureList.ContainsKey(_key)) {
			descriptionTextureList.Add(_key, _texture);
		}
	}

	/// <summary>
	/// Achievement textures follow the same contains, get and set-once rules.
	/// </summary>
	public bool ContainsAchievementsTexture(string _key)
	{
		return achievementsTextureList.ContainsKey(_key);
	}

	public Texture2D GetAchievementsTexture(string _key)
	{
		if (!achievementsTextureList.ContainsKey(_key)) {
			return null;
		}
		return achievementsTextureList[_key];
	}

	/// <summary>
	/// The first texture stored for a key stays until ClearAchievementsTexture runs.
	/// </summary>
	public void SetAchievementsTexture(string _key, Texture2D _texture)
	{
		if (!achievementsTextureList.ContainsKey(_key)) {
			achievementsTextureList.Add(_key, _texture);
		}
	}

	/// <summary>
	/// Fills _languageString lazily from _languageStringData when the dictionary is empty. Unlike
	/// LoadLanguageString, it keeps the two-character backslash-n sequence as written, and it logs
	/// an error for a repeated id while keeping the first.
	/// </summary>
	public Dictionary<string, string> getLanguageString {
		get {
			if (!_languageString.Any() && _languageStringData != null) {
				foreach (LanguageString _langStr in _languageStringData.dataLsd.lss)
				{
					if (!_languageString.ContainsKey(_langStr.id)) {
						_languageString.Add(_langStr.id, _langStr.languageString);
					} else {
						Debug.LogError("[getLanguageString] ローカライズデータが見つからない ID=" + _langStr.id + " | Text=" + _langStr.languageString);
					}
				}
			}
			return _languageString;
		}
	}

	/// <summary>
	/// Creates two empty slots indexed by (int)UILabel.LanguageFontType, so SetLanguageFontType can
	/// store new fonts.
	/// </summary>
	public void ResetLanguageFontList()
	{
		languageFontList = new Font[2];
	}

	/// <summary>
	/// Indexes the array by the enum value; a value of 2 or more falls outside the two slots and
	/// throws.
	/// </summary>
	public bool IsLanguageFontType(UILabel.LanguageFontType _fontType)
	{
		return languageFontList[(int)_fontType] != null;
	}

	public Font GetLanguageFontType(UILabel.LanguageFontType _fontType)
	{
		return languageFontList[(int)_fontType];
	}

	/// <summary>
	/// The first font stored for a type stays until ResetLanguageFontList; later calls are ignored.
	/// </summary>
	public void SetLanguageFontType(UILabel.LanguageFontType _fontType, Font _fontData)
	{
		if (!IsLanguageFontType(_fontType)) {
			languageFontList[(int)_fontType] = _fontData;
		}
	}

	/// <summary>
	/// Serialized sources read by LoadCountryList and LoadLanguageList in Awake.
	/// </summary>
	public CountryListAsset countryListAsset = null;
	public LanguageListAsset languageListAsset = null;
	/// <summary>
	/// Set by LoadLanguageString and read lazily by getLanguageString.
	/// </summary>
	[NonSerialized]
	private LanguageStringData _languageStringData = null;
	private Dictionary<string, string> _languageString = new Dictionary<string, string>();
	private Dictionary<string, CountryListAsset.CountryAssetData> _countryList = new Dictionary<string, CountryListAsset.CountryAssetData>();
	private Dictionary<string, LanguageListAsset.LanguageAssetData> _languageList = new Dictionary<string, LanguageListAsset.LanguageAssetData>();
	private Dictionary<string, Texture2D> helpTextureList = new Dictionary<string, Texture2D>();
	private Dictionary<string, Texture2D> descriptionTextureList = new Dictionary<string, Texture2D>();
	private Dictionary<string, Texture2D> achievementsTextureList = new Dictionary<string, Texture2D>();
	public Font[] languageFontList = new Font[2];

	/// <summary>
	/// Each queue collects textures from its Load...Textrue method. LoadConvertTextrues hands each
	/// non-empty queue to its TextureCombiner and then clears it.
	/// </summary>
	private List<Texture2D> iconsTexture = new List<Texture2D>();
	private List<Texture2D> stageBannerStoryTextures = new List<Texture2D>();
	private List<Texture2D> stageBannerEventTextures = new List<Texture2D>();
	private List<Texture2D> thumbnailTextures = new List<Texture2D>();
	private List<Texture2D> multiStampTextures = new List<Texture2D>();
	private List<Texture2D> gimmickSymbolTextures = new List<Texture2D>();
	private List<Texture2D> achievementsCharaIcons = new List<Texture2D>();
	/// <summary>
	/// Filled by AddStageBannerStoryPath and AddStageBannerEventPath.
	/// LoadStageBannerStoryTextrue(callback) loads each story path.
	/// </summary>
	private List<string> stageBannerStoryPaths = new List<string>();
	private List<string> stageBannerEventPaths = new List<string>();

	/// <summary>
	/// Raw ID list text keyed by enum name, shared by TextureNamesType through LoadTextList and
	/// SpriteTextType through LoadSpriteList. The first text stored for each name stays until
	/// ResetTextImageList.
	/// </summary>
	private Dictionary<string, string> idListTexts = new Dictionary<string, string>();
	/// <summary>
	/// The values double as indices into textureListNames, texturePathNames and TextureNames, and
	/// Count sets the size of the TextureNames array.
	/// </summary>
	public enum TextureNamesType
	{
		Icon,
		Card,
		StageBannerStory,
		StageBannerEvent,
		MapObj,
		Thumbnail,
		UnitGashaBg,
		StoryBg,
		StoryChara,
		StoryPicture,
		HomeBG,
		HomeHelp,
		CommonTextures,
		Description,
		GimmickSymbol,
		AchievementsTextures,
		AchievementsCharaIcons,
		StageBannerGaiden,
		Count,
	}
	
	/// <summary>
	/// Upper bounds of the CommonTextures id ranges used by TrimTextureAssetName: up to 999, 1000
	/// to 1999, 2000 to 2999, 3000 to 3999, and 4000 to 4999.
	/// </summary>
	const int CommonTetureIdCommonBoot = 999;
	const int CommonTetureIdCommonDownload = 1999;
	const int CommonTetureIdLanguageBoot = 2999;
	const int CommonTetureIdLanguageDownload = 3999;
	const int CommonTetureIdLanguageMultiStamp = 4999;
	
	/// <summary>
	/// Holds one map from id to path for each TextureNamesType. A slot stays null until that type's
	/// list is parsed.
	/// </summary>
	private Dictionary<int, string>[] TextureNames = new Dictionary<int, string>[(int)TextureNamesType.Count];

	public enum SpriteTextType
	{
		Sprite,
		Motion,
		Texture,
		Effect,
		CutIn,
		Bg,
		Gimmick,
		Count
	}

	/// <summary>
	/// One combiner per combined texture kind, all added in Awake. Each gets its own sheet and cell
	/// sizes in the matching Load method.
	/// </summary>
	[HideInInspector]
	public TextureCombiner unitTextureCombiner = null;
	[HideInInspector]
	public TextureCombiner stageBannerStoryTextureCombiner = null;
	[HideInInspector]
	public TextureCombiner thumbnailTextureCombiner = null;
	[HideInInspector]
	public TextureCombiner multiStampTextureCombiner = null;
	[HideInInspector]
	public TextureCombiner gimmickSymbolTextureCombiner = null;
	[HideInInspector]
	public TextureCombiner achievementsCharaIconCombiner = null;

    [NonSerialized]
    public EvoAbilityTree evoAbilityTree = new EvoAbilityTree();

    /// <summary>
    /// Data holders that start empty; the matching Load methods return fresh instances for callers
    /// to assign here, except LoadEvoAbilityTree, which sets its field itself.
    /// </summary>
    public RulesDataAsset.RulesDataMaster rulesData = new RulesDataAsset.RulesDataMaster();

    public Dictionary<uint, CircleData> circleDatas = new Dictionary<uint, CircleData>();

    public Dictionary<int, AIPattern.AIPatternList> aiDatas = new Dictionary<int, AIPattern.AIPatternList>();

    public CardTrimmingController cardTrimmingDatas = new CardTrimmingController();

    public GashaTicketList gashaTicketList = new GashaTicketList();

    public GemLimitedList gemLimitedList = new GemLimitedList();

	public Dictionary<string, string[]> ngWords = new Dictionary<string, string[]>();

    public MatchBonusReward matchBonus = new MatchBonusReward();

	/// <summary>
	/// Set by SetAtlasSpriteDatas and searched by GetAtlasSpriteData.
	/// </summary>
	private AtlasSpriteDatas atlasSpriteDatas;
    /// <summary>
    /// Set by SetAtlasTexture; UnloadAssetbundledAtlases destroys the textures of the entries that
    /// match an id.
    /// </summary>
    private List<UIAtlas> assetbundledAtlases;

	/// <summary>
	/// Keyed as "tutorial_{id}" in lowercase, to match GetTutorialDataList.
	/// </summary>
	public Dictionary<string, List<TutorialData>> tutorialData = new Dictionary<string, List<TutorialData>>();

	public Dictionary<int, List<TtPData>> ttpDatas = new Dictionary<int, List<TtPData>>();
	public MIROVIA.NGUI.Effect.Asset.List nguiEffects = new MIROVIA.NGUI.Effect.Asset.List();

	[HideInInspector]
    public HomeHelpDataWrapper hhdWrapper = new HomeHelpDataWrapper();

	private List<TitleCallListData> titleCallDataList;

	private Dictionary<string, Texture2D> ttpTextures = new Dictionary<string, Texture2D>();

	public ResourceManager()
	{
	}

	/// <summary>
	/// The country and language lists are read from the serialized assets before the default
	/// strings are loaded. The combiners must exist before any Load...Textrue method calls Init on
	/// them.
	/// </summary>
	protected void Awake()
	{
		if (abdownloader == null) {
			abdownloader = gameObject.AddComponent<AssetBundleDownloader> ();
		}
		if (errorTexture == null)
		{
			errorTexture = Resources.Load<Texture2D>("Textrue/error");
		}

		// 国リストを読み込む
		LoadCountryList();
		// 言語リストを読み込む
		LoadLanguageList();

		// デフォルト言語＋デフォルト言語のローカライズデータを読み込む
		LoadDefaultLanguageData ();

		// Each AddComponent call adds a separate TextureCombiner, so the six fields never share a
		// sheet.
		unitTextureCombiner = gameObject.AddComponent <TextureCombiner> ();
		stageBannerStoryTextureCombiner = gameObject.AddComponent <TextureCombiner> ();
		thumbnailTextureCombiner = gameObject.AddComponent <TextureCombiner> ();
		multiStampTextureCombiner = gameObject.AddComponent <TextureCombiner>();
		gimmickSymbolTextureCombiner = gameObject.AddComponent <TextureCombiner> ();
		achievementsCharaIconCombiner = gameObject.AddComponent <TextureCombiner> ();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Returns the existing manager if one is already in the scene. Otherwise it instantiates the
	/// prefab from Resources and returns the SingleObject instance.
	/// </summary>
	public static ResourceManager Create()
	{
		ResourceManager _this = FindObjectOfType<ResourceManager>();
		if (_this)
		{
			return _this;
		}

		// Renaming the clone keeps a fixed object name in place of the "(Clone)" suffix that
		// Instantiate adds.
		GameObject obj = Instantiate(Resources.Load("Prefabs/Manager/ResourceManager")) as GameObject;
		obj.name = "ResourceManager";

		Transform transformCache = obj.transform;
		transformCache.localScale = Vector3.one;
		transformCache.localPosition = Vector3.zero;
		_this = transformCache.GetComponent<ResourceManager>();
		return instance;
	}

	/// <summary>
	/// Drops the file part and every '&amp;': "a/b&amp;c/d.png" gives "a/bc". A name with no '/'
	/// makes Substring throw.
	/// </summary>
	public static string GetMultiFileAssetBundleName(string assetName)
	{
		return assetName.Substring(0, assetName.LastIndexOf('/')).Replace("&", string.Empty);
	}

	public bool IsLoadFromLocal { get { return false; } }
	public void SetLoadFromLocal(bool _isLocalFlag)
	{
	}
	public bool IsLocalAssetBundle { get { return false; } }
	public bool CheckAssetBundleCRC { get { return true; } }

	/// <summary>
	/// With _useBin false, it reads the LanguageStringAsset component of a GameObject; with true,
	/// it decodes a JSON TextAsset. Duplicate ids keep the first string, and the two-character
	/// backslash-n sequence becomes a real newline.
	/// </summary>
	public void LoadLanguageString(Object asset, bool _useBin) {
		// Clearing first drops the strings of the previous language before the new ones are added.
		_languageString.Clear();
		if (!_useBin) {
			GameObject _onj = asset as GameObject;
			this._languageStringData = _onj.GetComponent<LanguageStringAsset>().lsd;
		} else {
			this._languageStringData = ImportBytesData<LanguageStringData> (asset);
		}
		if (this._languageStringData != null)
		{ 
			foreach (LanguageString _langStr in this._languageStringData.dataLsd.lss)
			{
				if (!_languageString.ContainsKey(_langStr.id))
				{
					this._languageString.Add(_langStr.id, _langStr.languageString.Replace("\\n", "\n"));
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds _countryList from countryListAsset. Entries with a null or empty code are skipped,
	/// and the first entry for each code is kept.
	/// </summary>
	public void LoadCountryList()
	{
		_countryList.Clear();
		if (countryListAsset == null) {
			return;
		}
		foreach (CountryListAsset.CountryAssetData _country in countryListAsset.list)
		{
			if (String.IsNullOrEmpty(_country.code)){
				continue;
			}
			if (!_countryList.ContainsKey(_country.code))
			{ 
				_countryList.Add(_country.code, _country);
			}
		}
	}
	
	/// <summary>
	/// Rebuilds _languageList with the same rules: empty codes are skipped and the first entry per
	/// code wins.
	/// </summary>
	public void LoadLanguageList()
	{
		_languageList.Clear();
		if (languageListAsset == null) {
			return;
		}
		foreach (LanguageListAsset.LanguageAssetData _language in languageListAsset.list)
		{
			if (String.IsNullOrEmpty(_language.code)){
				continue;
			}
			if (!_languageList.ContainsKey(_language.code))
			{ 
				_languageList.Add(_language.code, _language);
			}
		}
	}

	/// <summary>
	/// デフォルト言語データのロード
	/// </summary>
	public void LoadDefaultLanguageData()
	{
		// 最低でデフォルト言語は用意する
		if (this._languageString.Any ()) {
			// Returns early when strings are already loaded, so a language loaded earlier is not
			// replaced by the default.
			return;
		}
		string _defaultLanguagePath = LanguageStringAsset.GetDefaultLanguagePath(SystemConfig.GetDefaultLanguage());
		LanguageStringAsset _asset = Resources.Load<LanguageStringAsset>(_defaultLanguagePath);
		if (_asset != null)
		{
			LoadLanguageString(_asset.gameObject, false);
		}
	}
	
	/// <summary>
	/// Casts to TextAsset, decodes its bytes into a JSON string and deserializes it. A null or
	/// non-TextAsset input fails at textAsset.bytes. Most JSON loaders below follow this same
	/// pattern.
	/// </summary>
	public PlayerParamInfo LoadPlayerParam(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<PlayerParamInfo>();
	}

    public List<RankTableData> LoadRankTable(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<RankTableData>>();
    }

	/// <summary>
	/// Hands the parsed help directory to hhdWrapper instead of returning it.
	/// </summary>
	public void LoadHelpData(Object asset)
	{
		HelpDirectoryWrapper2 wrapper = null;

		{
			TextAsset textAsset = asset as TextAsset;
			string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
			wrapper = jsonStr.JsonToObject<HelpDirectoryWrapper2>();
		}

		hhdWrapper.SetHelpData2(wrapper);
	}
    
    public RulesDataAsset.RulesDataMaster LoadRules(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<RulesDataAsset.RulesDataMaster>();
    }

    /// <summary>
    /// Unlike most loaders, a missing or non-TextAsset input returns an empty controller instead of
    /// throwing.
    /// </summary>
    public CardTrimmingController LoadCardTrimmingData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		if(textAsset == null) {
			return new CardTrimmingController ();
		}
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<CardTrimmingController>();
    }

    /// <summary>
    /// Returns an empty list for a missing input, and parses with Unity's JsonUtility rather than
    /// JsonToObject.
    /// </summary>
    public GashaTicketList LoadGashaTicketList(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		if(textAsset == null) {
			return new GashaTicketList();
		}
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return JsonUtility.FromJson<GashaTicketList>(jsonStr);        
    }
    
    /// <summary>
    /// Same null guard and JsonUtility parse as LoadGashaTicketList.
    /// </summary>
    public GemLimitedList LoadGemLimitedDataList(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		if(textAsset == null) {
			return new GemLimitedList();
		}
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return JsonUtility.FromJson<GemLimitedList>(jsonStr);        
    }
    
	/// <summary>
	/// Any failure, including a null asset or bad JSON, yields an empty dictionary.
	/// </summary>
	public Dictionary<string, string[]> LoadNgWord(Object asset)
	{
		try{
			TextAsset textAsset = asset as TextAsset;
			string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
			return StringUtil.Deserialize<Dictionary<string, string[]>>(jsonStr, true);
		} catch(Exception) {
		}
		return new Dictionary<string, string[]>();
	}

    public MatchBonusReward LoadMatchBonus(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<MatchBonusReward>();
    }

	public StageInfo LoadStageInfo(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;

		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<StageInfo>();
	}

    // サークル
	public List<CircleData> LoadCircleData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<CircleData>>();
    }

	public List<TtPData> LoadTtPDatas(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<TtPDataList>().TtPDatas;
	}
	
    public List<AIPattern.AIPatternList> LoadAIData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode (textAsset.bytes);
		return jsonStr.JsonToObject<List<AIPattern.AIPatternList>>();
    }

	/// <summary>
	/// The bytes are read here, so the job holds only the byte array. Decoding and the callback
	/// happen inside the job given to ThreadManager.RequestJob, and asset.name is passed along with
	/// it.
	/// </summary>
	public void LoadAIData(Object asset, System.Action<List<AIPattern.AIPatternList>> callback)
	{
		TextAsset textAsset = asset as TextAsset;
		byte[] bytes = textAsset.bytes;
		SingleObject<ThreadManager>.instance.RequestJob((job) =>
		{
			string jsonStr = ObfuscatedText.Decode(bytes);
			callback(jsonStr.ListJsonUtilityToObject<AIPattern.AIPatternList>());
		},
		null,
		asset.name);
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException if two entries share a missionId.
	/// </summary>
	public Dictionary < uint, MissionInfo > LoadMissionInfos(Object asset) 
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode (textAsset.bytes);
		List< CombinedMissionData > cache = jsonStr.JsonToObject<List< CombinedMissionData >>();
		Dictionary< uint, MissionInfo > data = new Dictionary< uint, MissionInfo >();
		
		foreach (CombinedMissionData mission in cache)
		{
			data.Add(mission.missionId, mission.missionInfo);
		}
		
		return data;
	}

	/// <summary>
	/// Same mapping as the synchronous overload, but it runs inside a ThreadManager job and parses
	/// the list with ListJsonUtilityToObject.
	/// </summary>
	public void LoadMissionInfos(Object asset, System.Action<Dictionary < uint, MissionInfo >> callback) 
	{
		TextAsset textAsset = asset as TextAsset;
		byte[] bytes = textAsset.bytes;
		SingleObject<ThreadManager>.instance.RequestJob((job) =>
        {
			string jsonStr = ObfuscatedText.Decode (bytes);
			List< CombinedMissionData > cache = jsonStr.ListJsonUtilityToObject<CombinedMissionData>();
			Dictionary< uint, MissionInfo > data = new Dictionary< uint, MissionInfo >();
			
			foreach (CombinedMissionData mission in cache)
			{
				data.Add(mission.missionId, mission.missionInfo);
			}
			
			callback(data);
        },
		null,
		asset.name);
	}

	/// <summary>
	/// The key is the lowercased file name of each assetName. A repeated key keeps the first story,
	/// and within a story the first name for each path wins.
	/// </summary>
	public Dictionary<string, Dictionary<string, string>> LoadStoryTextureList(Object asset) {
		TextAsset textAsset = asset as TextAsset;
		
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);

		// デシリアライズ
		List<CombinedStoryTextureData> cache = jsonStr.JsonToObject<List<CombinedStoryTextureData>>();
		Dictionary<string, Dictionary<string, string>> data = new Dictionary<string, Dictionary<string, string>>();
		
		foreach (CombinedStoryTextureData story in cache)
		{
			string key = Path.GetFileName(story.assetName).ToLower();

			// 既にロードされているかどうか
			if (data.ContainsKey(key)) {
				continue;
			}

			Dictionary<string, string> dic = new Dictionary<string, string>();
			foreach (CombinedStoryTexture storyTexture in story.storyTextures)
			{
				if (!dic.ContainsKey(storyTexture.path)) {
					dic.Add(storyTexture.path, storyTexture.name);
				}
			}
			data.Add(key, dic);
		}
		
		return data;
	}

    /// <summary>
    /// With _useBin false, it reads UnitList from a GameObject; with true, it decodes a wrapped
    /// JSON list through ImportBytesListData.
    /// </summary>
    public List<Unit> LoadUnit (Object asset, bool _useBin)
	{
        if (!_useBin) {
        	GameObject gameObject = asset as GameObject;
        	return gameObject.GetComponent<UnitList>().units;
		}
        return ImportBytesListData<Unit>(asset);
    }

	/// <summary>
	/// On the GameObject path, the callback runs before this method returns; on the binary path, it
	/// runs from the ThreadManager job.
	/// </summary>
	public void LoadUnit (Object asset, bool _useBin, System.Action<List<Unit>> callback)
	{
		if (!_useBin) {
			GameObject gameObject = asset as GameObject;

			callback(gameObject.GetComponent < UnitList >().units);
		} else {
			ImportBytesListData < Unit >(asset, callback);
		}
    }

    public void LoadLeagueUnit(Object asset, bool _useBin ,  System.Action<List<UnitLeagueData>> callback)
    {
        if(_useBin == false)
        {
            GameObject gameObject = asset as GameObject;
            callback(gameObject.GetComponent<UnitLeagueDataAsset>().unitLeagueData);
        }else{
            ImportBytesListData<UnitLeagueData>(asset , callback);
        }
    }

    public List<Unit> LoadEnemy (Object asset, bool _useBin)
	{
        if (!_useBin) {
        	GameObject gameObject = asset as GameObject;
        	return gameObject.GetComponent<UnitList>().units;
		}
        return ImportBytesListData<Unit>(asset);
    }
    
	public void LoadEnemy (Object asset, bool _useBin, System.Action<List<Unit>> callback)
	{
        if (!_useBin) {
        	GameObject gameObject = asset as GameObject;
        	callback(gameObject.GetComponent<UnitList>().units);
		} else {
			ImportBytesListData<Unit>(asset, callback);
		}
    }
    
    /// <summary>
    /// Returns only the bosses list from the parsed wrapper object.
    /// </summary>
    public List<BossList> LoadBossList (Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<BossListData>().bosses;
    }

	/// <summary>
	/// The skill loaders below share the two paths of LoadUnit; the buddy and field lists read the
	/// same PassiveSkillList component as passive skills.
	/// </summary>
	public List<Skill> LoadSkillList (Object asset, bool _useBin)
	{
		if (!_useBin) {
			GameObject gameObject = asset as GameObject;
			return gameObject.GetComponent<SkillList>().skills;
		}
		return ImportBytesListData<Skill> (asset);
	}
	
	public List<AbilitySkill> LoadAbilitySkillList(Object asset, bool _useBin)
	{
		if (!_useBin) {
			GameObject gameObject = asset as GameObject;
			return gameObject.GetComponent<AbilitySkillList>().abilitySkills;
		}
		return ImportBytesListData<AbilitySkill> (asset);
	}

	public List<PassiveSkill> LoadPassiveSkillList (Object asset, bool _useBin)
	{
		if (!_useBin) {
			GameObject gameObject = asset as GameObject;
			return gameObject.GetComponent<PassiveSkillList>().passiveSkills;
		}
		return ImportBytesListData<PassiveSkill> (asset);
	}

	public List<PassiveSkill> LoadBuddySkillList (Object asset, bool _useBin)
	{
		if (!_useBin) {
			GameObject gameObject = asset as GameObject;
			return gameObject.GetComponent<PassiveSkillList>().passiveSkills;
		}
		return ImportBytesListData<PassiveSkill> (asset);
	}

	public List<PassiveSkill> LoadFieldSkillList (Object asset, bool _useBin)
	{
		if (!_useBin) {
			GameObject gameObject = asset as GameObject;
			return gameObject.GetComponent<PassiveSkillList>().passiveSkills;
		} 
		return ImportBytesListData<PassiveSkill> (asset);
	}

	/// <summary>
	/// Replaces evoAbilityTree in place rather than returning it.
	/// </summary>
	public void LoadEvoAbilityTree (Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		evoAbilityTree = jsonStr.JsonToObject<EvoAbilityTree>();
	}

	/// <summary>
	/// Returns only arenaLists from the parsed ArenaListBin wrapper.
	/// </summary>
	public List<ArenaList> LoadPvPListData (Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode (textAsset.bytes);
		
		return jsonStr.JsonToObject<ArenaListBin>().arenaLists;
    }

	/// <summary>
	/// Parses with JsonUtilityToObject inside the job, where the synchronous overload uses
	/// JsonToObject.
	/// </summary>
	public void LoadPvPListData (Object asset , System.Action<List<ArenaList>> callback)
	{
		TextAsset textAsset = asset as TextAsset;
		byte[] bytes = textAsset.bytes;
		SingleObject<ThreadManager>.instance.RequestJob((job) =>
        {
			string jsonStr = ObfuscatedText.Decode (bytes);
			callback(jsonStr.JsonUtilityToObject<ArenaListBin>().arenaLists);
        },
		null,
		asset.name);
    }
    
	public ArenaParamData LoadPvPParamData (Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode (textAsset.bytes);
		
		return jsonStr.JsonToObject<ArenaParamBin>().arenaParamData;
    }
	
	/// <summary>
	/// Stores the text, with carriage returns stripped, under the type name and parses it into
	/// TextureNames once. A second call for the same type returns at once until ResetTextImageList
	/// clears idListTexts.
	/// </summary>
	public void LoadTextList(Object asset, TextureNamesType type)
	{
		string text_type = type.ToString();

		
		if (idListTexts.ContainsKey(text_type))
		{
			return;
		}
		
		TextAsset textAsset = null;
		string text = string.Empty;
		
		textAsset = asset as TextAsset;
		
		text = textAsset.GetTextUTF8().Replace("\r", string.Empty);

		if (!idListTexts.ContainsKey(text_type))
		{
			string key = text_type;
			idListTexts.Add(key , text);
			LoadTextureNames(type);
		}
	}
	
	/// <summary>
	/// Stores the text as it is, without removing carriage returns.
	/// </summary>
	public void LoadSpriteList(Object asset, SpriteTextType type)
	{
		string text_type = type.ToString();
		
		if (idListTexts.ContainsKey(text_type))
		{
			return;
		}
		
		TextAsset textAsset = null;
		
		textAsset = asset as TextAsset;
		
		idListTexts.Add(text_type , textAsset.GetTextUTF8());
	}

	public void LoadLocalImageList()
	{
	}
	
	/// <summary>
	/// Each call re-runs Init with a 2048 by 2048 sheet and 128 by 128 cells, then queues the
	/// texture; LoadConvertTextrues combines the queue.
	/// </summary>
	public void LoadIconTextrue(Object asset)
	{

		unitTextureCombiner.Init(2048, 2048, 128, 128, ShaderFormat.RGBA);
		
		Texture2D texture = asset as Texture2D;
		
		iconsTexture.Add(texture);
	}
	
	/// <summary>
	/// Same pattern with 224 by 126 cells; both LoadStageBannerStoryTextrue(callback) and
	/// LoadConvertTextrues combine this queue.
	/// </summary>
	public void LoadStageBannerStoryTextrue(Object asset)
	{
		stageBannerStoryTextureCombiner.Init(2048, 2048, 224, 126, ShaderFormat.RGBA);
		
		Texture2D texture = asset as Texture2D;
		stageBannerStoryTextures.Add(texture);		
	}

    public List<RTPvPChampCycleData> LoadLeagueCycleData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<RTPvPChampCycleData>>();
    }

    public List<RTPvPChampRankingFrameData> LoadLeagueRankingFrameData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<RTPvPChampRankingFrameData>>();
    }

    public List<RTPvPChampLeagueListData> LoadLeagueLeagueData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<RTPvPChampLeagueListData>>();
    }

    public LeagueParamData LoadLeagueParamData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<LeagueParamData>();
    }

    /// <summary>
    /// Maps each rankingId to its list. A null parse returns the empty dictionary, and a repeated
    /// rankingId makes Add throw.
    /// </summary>
    public Dictionary<uint, List<RTPvPChampRankingData>> LoadLeagueRankingListData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);

        Dictionary<uint, List<RTPvPChampRankingData>> listData = new Dictionary<uint, List<RTPvPChampRankingData>>();

        List<RTPvPChampCombinedRankingData> cacheData = jsonStr.JsonToObject<List<RTPvPChampCombinedRankingData>>();
		if (cacheData == null) {
			return listData;
		}
        foreach (RTPvPChampCombinedRankingData elem in cacheData)
		{
			listData.Add(elem.rankingId, elem.rankingDatas);
		}
        return listData;
    }

    public Dictionary<uint, RTPvPChampItemInfo> LoadLeagueItemListData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);

        Dictionary<uint, RTPvPChampItemInfo> listData = new Dictionary<uint, RTPvPChampItemInfo>();
        return listData;
    }
    
    public List<RTPvPChampResultBonusData> LoadLeagueResultBonusData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<RTPvPChampResultBonusData>>();
    }

    public List<RTPvPChampSeasonData> LoadLeagueSeasonData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<RTPvPChampSeasonData>>();
    }

    public List<RTPvPChampTitleData> LoadLeagueTitleData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<RTPvPChampTitleData>>();
    }

    public RTPvPChampCPUAsset.RTPvPChampCPUList LoadLeagueCPUData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<RTPvPChampCPUAsset.RTPvPChampCPUList>();
    }
	

	/// <summary>
	/// This coroutine opens a connection and fills ed.leagueParamData and ed.leagueSeasonDatas only
	/// when they are missing. It then loads the season resources for _cycleId, calls failed or
	/// succeeded, and closes the connection last.
	/// </summary>
	public IEnumerator LoadLeagueResources(uint _cycleId, uint _seasonId,  System.Action succeeded, System.Action failed)
	{
        // コネクトを流しておく
        SingleObject<CommonManager>.instance.ConnectOpen();

        bool isFailed = false;
        // パラメーターのキャッシュがあるかどうか
		if(ed.leagueParamData == null) {
			// A null result marks failure, but the second callback puts an empty LeagueParamData
			// in place without marking failure.
			yield return SingleObject<ABRManager>.instance.LoadLeagueParamDataCoroutine(paramData =>
			{
				if(paramData != null) {
					ed.leagueParamData = paramData;
				} else {
					isFailed = true;
				}
			},
			name =>
			{
				ed.leagueParamData = new LeagueParamData(); 
			});
		}

        // シーズンデータのキャッシュがあるかどうか
        if(ed.leagueSeasonDatas == null || ed.leagueSeasonDatas.Count == 0) {
			// Here both a null result and the second callback mark failure.
			yield return SingleObject<ABRManager>.instance.LoadLeagueSeasonDatasCoroutine(seasonDatas =>
			{
				if(seasonDatas != null) {
					ed.leagueSeasonDatas = seasonDatas;
				} else {
					isFailed = true;
				}
			},
			name =>
			{
			    isFailed = true;
			});
		}

        // シーズンに関するリソースのロード
        uint cycleId = _cycleId;
        // A cycle id of 0 fails without loading season resources, and the remaining steps still
        // run, so the connection gets closed.
        if (cycleId == 0)
        {
            isFailed = true;
        }
        else
        {
            yield return ed.LoadLeagueSeasonResources(cycleId, _seasonId,
            () =>
            {
            },
            () =>
            {
                isFailed = true;
            });
        }

		// Both callbacks are optional, and ConnectClose runs after whichever one is called.
		if (isFailed)
        {
			if(failed != null) {
				failed();
			}
		}
        else
        {
			if(succeeded != null) {
				succeeded();
			}
		}

        // コネクトを閉じておく
        SingleObject<CommonManager>.instance.ConnectClose();
	}

    public List<RTPvPChamp .ClientRuleData > LoadSpecialRuleParamData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<RTPvPChamp .ClientRuleData >>();
    }
    public RTPvPChampMatching .RTPvPChampMatchingAssetData LoadMatchingParamData(Object asset)
    {
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<RTPvPChampMatching .RTPvPChampMatchingAssetData>();
    }

	/// <summary>
	/// Uses the same 2048 by 2048 sheet and 128 by 128 cells as icons, with its own combiner.
	/// </summary>
	public void LoadThumbnailTextrue(Object asset)
	{
		thumbnailTextureCombiner.Init(2048, 2048, 128, 128, ShaderFormat.RGBA);
		
		Texture2D texture = asset as Texture2D;
		thumbnailTextures.Add(texture);
	}

	/// <summary>
	/// Uses a 512 by 512 sheet with 128 by 128 cells; its keys come from
	/// LoadCombinerTextureNamesForMultiStamp, not from an ID list.
	/// </summary>
	public void LoadMultiStampTextrue(Object asset)
	{
		multiStampTextureCombiner.Init(512, 512, 128, 128, ShaderFormat.RGBA);
		Texture2D texture = asset as Texture2D;
		multiStampTextures.Add(texture);
	}
	
	/// <summary>
	/// Uses a 512 by 512 sheet with 64 by 64 cells.
	/// </summary>
	public void LoadGimmickSymbolTextrue(Object asset)
	{
		gimmickSymbolTextureCombiner.Init(512, 512, 64, 64, ShaderFormat.RGBA);
		Texture2D texture = asset as Texture2D;
		gimmickSymbolTextures.Add(texture);
	}

	/// <summary>
	/// Uses a 1024 by 1024 sheet with 256 by 256 cells.
	/// </summary>
	public void LoadAchievementsCharaIcons(Object asset)
	{
		achievementsCharaIconCombiner.Init(1024, 1024, 256, 256, ShaderFormat.RGBA);
		Texture2D texture = asset as Texture2D;
		achievementsCharaIcons.Add(texture);
	}
	        
	/// <summary>
	/// Keyed by asset name. A name already present is ignored, so the first texture stays until
	/// ClearHomeButtonsTexture.
	/// </summary>
	public void LoadHomeButtons(Object asset)
    {
		string key = asset.name;
        if (homeButtonsTexture.ContainsKey(key))
        {
            return;
        }

		Texture2D texture = asset as Texture2D;
		homeButtonsTexture.Add(key, texture);
    }

	/// <summary>
	/// Looks up "tutorial_{id}", which matches the keys made by LoadTutorialData. An asset named
	/// "Tutorial_3.bytes" is stored as "tutorial_3" and returned for id 3.
	/// </summary>
	public List<TutorialData> GetTutorialDataList(int _tutorial_id) {
		string tutorialId = string.Format("tutorial_{0}", _tutorial_id);
		if (tutorialData.ContainsKey(tutorialId)) {
			return tutorialData[tutorialId];
		}
		return null;
	}
	
	public void LoadTutorialData(Object asset)
	{
		string key = System.IO.Path.GetFileNameWithoutExtension(asset.name).ToLower();
		List<TutorialData> data = new List<TutorialData>();

		TextAsset textAsset = asset as TextAsset;			
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
			
		data = jsonStr.JsonToObject<List<TutorialData>>();

        // The first data for a key is kept; a later load of the same name is parsed and then
        // discarded.
        if (!tutorialData.ContainsKey(key))
		{
			tutorialData.Add(key, data);
        }
    }
    
	public List<MultiStampData> LoadMultiStampData(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<MultiStampData>>();
	}
	
	public List<GimmickData> LoadGimmickData(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<GimmickData>>();
	}
	
	public List<DescriptionDisplayData> LoadDescriptionDisplayData(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<DescriptionDisplayData>>();
	}
	
	public UnitDropMissionData LoadUnitDropMissionData(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<UnitDropMissionData>();
	}

	/// <summary>
	/// JSON object keys are strings, so each is parsed to uint. Any exception, such as a
	/// non-numeric key, returns the empty dictionary.
	/// </summary>
	public Dictionary<uint, List<int>> LoadMapGimmickListData(Object asset)
	{
		Dictionary<uint, List<int>> gimmickDataDic = new Dictionary<uint, List<int>>();
		try
		{
			TextAsset textAsset = asset as TextAsset;			
			string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
			
			Dictionary<string, List<int>> dic = jsonStr.JsonToObject<Dictionary<string, List<int>>>();
			
			return dic.ToDictionary(x => uint.Parse(x.Key), x => x.Value);
		}
		catch
		{
		}
		return gimmickDataDic;
	}
	
	public RewardJewelDataList LoadRewardDataList(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<RewardJewelDataList>();
	}

	/// <summary>
	/// A repeated missionId makes Add throw.
	/// </summary>
	public Dictionary<uint, CombinedOnDemandMissionData> LoadOnDemandMissionDataList(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		List<CombinedOnDemandMissionData> cache = jsonStr.JsonToObject<List<CombinedOnDemandMissionData>>();
		Dictionary<uint, CombinedOnDemandMissionData> listData = new Dictionary<uint, CombinedOnDemandMissionData>();
		foreach (CombinedOnDemandMissionData elem in cache)
		{
			listData.Add(elem.missionId, elem);
		}
		return listData;
	}

	public List<TransitModeParamData> LoadTransitModeData(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<TransitModeParamData>>();
	}

	public List<ShinobiAchievementsData> LoadAchievementsData(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<ShinobiAchievementsData>>();
	}

	/// <summary>
	/// finished is called from the second delegate passed to RequestJob, and it is not checked for
	/// null.
	/// </summary>
	public void LoadAchievementsData(Object asset , System.Action <List<ShinobiAchievementsData>> callback , System.Action finished)
	{
		TextAsset textAsset = asset as TextAsset;
		byte[] bytes = textAsset.bytes;
		SingleObject<ThreadManager>.instance.RequestJob((job) =>
        {
			string jsonStr = ObfuscatedText.Decode (bytes);
			callback(jsonStr.ListJsonUtilityToObject<ShinobiAchievementsData>());
        },
        (job)=>{
            finished();
        },
		asset.name);
	}

	public List<AchievementsCategoryRankData> LoadAchievementsCategoryData(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<AchievementsCategoryRankData>>();
	}

	public List<SRoadMapClearReward> LoadSRoadMapClearRewardData(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<SRoadMapClearReward>>();
	}

	/// <summary>
	/// The result is sorted by ascending sortNo, using the difference between two values cast to
	/// int as the comparison.
	/// </summary>
	public List<UnitTypeData> LoadUnitTypeDataList(Object asset, bool _useBin)
	{
		List<UnitTypeData> unitTypeDataList = new List<UnitTypeData>();
		if (unitTypeDataList.Count < 1) {
			if (!_useBin) {
				GameObject gameObject = asset as GameObject;
				unitTypeDataList = gameObject.GetComponent < UnitTypeAsset >().unitTypeList;
			} else {
				unitTypeDataList = ImportBytesListData<UnitTypeData> (asset);
			}
		}
		unitTypeDataList.Sort((x, y) => (int)(x.sortNo - y.sortNo));
		return unitTypeDataList;
	}

	public List<ConnectSkill> LoadConnectSkillDataList(Object asset, bool _useBin) {
		if (!_useBin) {
			GameObject gameObject = asset as GameObject;
			return gameObject.GetComponent < ConnectSkillAsset >().connectSkill;
		}
		return ImportBytesListData<ConnectSkill> (asset);
	}
	public AssistantCharacterData LoadSetHelperData(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<AssistantCharacterData>();
	}

	public BeginnerSignDataAsset LoadSetBeginnerSignDataAsset(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<BeginnerSignDataAsset>();
	}

	public SpecialAttackAsset LoadTokkouAsset(Object asset)
	{
		return new SpecialAttackAsset();
	}

	/// <summary>
	/// Reads a wrapped JSON list through ImportBytesListData.
	/// </summary>
	public List<SpecialAttackData> LoadSetSpecialAttackDataList(Object asset)
	{
		return ImportBytesListData<SpecialAttackData> (asset);
	}

	public LotteryTicketListAsset.Contents LoadSetLotteryTicketList(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<LotteryTicketListAsset.Contents>();
	}
	
	public List<TitleCallListData> LoadSetTitleCallData(UnityEngine.Object asset)
    {
		return ImportBytesListData<TitleCallListData> (asset);
    }

	/// <summary>
	/// Generic static form of the decode-then-deserialize pattern used by the loaders.
	/// </summary>
	public static T TextAssetToObject<T>(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<T>();
	}

	/// <summary>
	/// For each non-empty queue, it builds the combined texture, registers the ID list keys on the
	/// combiner and clears the queue. A UnityException stops the remaining steps, so later queues
	/// stay uncleared.
	/// </summary>
	public void LoadConvertTextrues()
	{
		try {
			if (iconsTexture.Any ()) {
				unitTextureCombiner.Init (iconsTexture, 128, 128, ShaderFormat.RGBA);
				LoadCombinerTextureNames (TextureNamesType.Icon);
				iconsTexture.Clear ();
			}
			if (stageBannerStoryTextures.Any ()) {
				stageBannerStoryTextureCombiner.Init (stageBannerStoryTextures, 224, 126, ShaderFormat.RGBA);
				LoadCombinerTextureNames (TextureNamesType.StageBannerStory);
				stageBannerStoryTextures.Clear ();
			}
			if (thumbnailTextures.Any ()) {
				thumbnailTextureCombiner.Init (thumbnailTextures, 128, 128, ShaderFormat.RGBA);
				LoadCombinerTextureNames (TextureNamesType.Thumbnail);
				thumbnailTextures.Clear ();
			}
			if (multiStampTextures.Any ()) {
				multiStampTextureCombiner.Init (multiStampTextures, 128, 128, ShaderFormat.RGBA);
				LoadCombinerTextureNamesForMultiStamp ();
				multiStampTextures.Clear();
			}
			if (gimmickSymbolTextures.Any ()) {
				gimmickSymbolTextureCombiner.Init (gimmickSymbolTextures, 64, 64, ShaderFormat.RGBA);
				LoadCombinerTextureNames (TextureNamesType.GimmickSymbol);
				gimmickSymbolTextures.Clear ();
			}
			if (achievementsCharaIcons.Any ()) {
				achievementsCharaIconCombiner.Init (achievementsCharaIcons, 256, 256, ShaderFormat.RGBA);
				LoadCombinerTextureNames (TextureNamesType.AchievementsCharaIcons);
				achievementsCharaIcons.Clear ();
			}
		} catch (UnityException) {}
    }

	/// <summary>
	/// Returns an empty list when no text is stored for the type name.
	/// </summary>
	public List<string> LoadTextList(string type)
	{
		if (!idListTexts.ContainsKey(type))
		{
			return new List<string>();
		}
		
		return GetTextList(idListTexts[type]);
	}
	
	/// <summary>
	/// Splits on '\n' and drops empty lines and lines starting with '#', ';' or "//". For example,
	/// "1,a\n#x\n\n2,b" gives ["1,a","2,b"]. A line that still ends in '\r' is not empty, which is
	/// why LoadTextList strips carriage returns first.
	/// </summary>
	public static List<string> GetTextList(string text)
	{
		string[] temp = text.Split('\n');
		List<string> textList = new List<string>();
		
		foreach (string line in temp)
		{
			if (line.Length == 0)
			{
				continue;
			}
			
			if (line[0] == '#' || line[0] == ';')
			{
				continue;
			}
			
			if (line.Length >= 2 && line[0] == '/' && line[1] == '/')
			{
				continue;
			}
			
			textList.Add(line);
		}
		
		return textList;
	}

	public List<string> LoadTextureList(TextureNamesType type)
	{
		string idType = type.ToString();
		return LoadTextList(idType);
	}


	/// <summary>
	/// Parses the given text directly instead of idListTexts, and keeps the whole second field,
	/// extension included, before appending .png.
	/// </summary>
	public void LoadTextureNameLines(TextureNamesType type , string text)
	{
		TextureNames[(int)type] = new Dictionary<int, string>();
		
		foreach (string line in GetTextList(text))
		{
			string[] s = line.Split(',');
			int key = 0;
			
			try
			{
				// If the first field fails to parse, key stays 0, so the line is stored under id 0
				// when that id is still free.
				key = int.Parse(s[0]);
			}
			catch{}
			
			if (key < 0)
			{
				continue;
			}
			
			if (TextureNames[(int)type].ContainsKey(key))
			{
				continue;
			}
			
			string assetName = s[1];
			
			if (assetName == string.Empty)
			{
				continue;
			}
			
			assetName = string.Format("{0}/{1}", texturePathNames[(int)type], TrimTextureAssetName(type, key, assetName));

			assetName += ".png";
			
			TextureNames[(int)type].Add(key, assetName);
		}
	}
	
	/// <summary>
	/// storyTextrueList.Add throws if the file name is already present. For a line without a comma,
	/// key1 keeps the first field because it is assigned before s[1] throws inside the try, and
	/// val1 stays empty.
	/// </summary>
	public void LoadStoryTextures(string _assetName, string text)
	{
		string key = Path.GetFileName(_assetName);
		storyTextrueList.Add(key, new Dictionary<string, string>());

		foreach (string line in GetTextList(text))
		{
			string[] s = line.Split(',');
			string key1 = string.Empty;
			string val1 = string.Empty;
			
			try
			{
				key1 = s[0];
				val1 = s[1];
			}
			catch{ }

			if (!this.storyTextrueList[key].ContainsKey(key1)) {
				this.storyTextrueList[key].Add(key1, val1);
			}
		}
	}
	
	/// <summary>
	/// For Icon, the line "12,cards/foo.jpg" gives id 12 and "Icon/foo.png". The folder and
	/// extension of the second field are dropped, TrimTextureAssetName may add a subfolder, and
	/// .png is appended.
	/// </summary>
	public void LoadTextureNames(TextureNamesType type)
	{
		TextureNames[(int)type] = new Dictionary<int, string>();
		
		foreach (string line in LoadTextureList(type))
		{
			string[] s = line.Split(',');
			int key = 0;
			
			try
			{
				key = int.Parse(s[0]);
			}
			catch{}

			// Lines without a comma are skipped. Negative ids are skipped, and a repeated id keeps
			// its first mapping.
			if (s.Length < 2) {
				continue;
			}

			if (key < 0)
			{
				continue;
			}
			
			if (TextureNames[(int)type].ContainsKey(key))
			{
				continue;
			}
			
			string assetName = s[1];
			
			if (assetName == string.Empty)
			{
				continue;
			}

			assetName = string.Format("{0}/{1}", texturePathNames[(int)type], TrimTextureAssetName(type, key, Path.GetFileNameWithoutExtension(assetName))) + ".png";

			TextureNames[(int)type].Add(key, assetName);
		}
	}

	/// <summary>
	/// Returns the raw stored text, or an empty string when that sprite list was never loaded.
	/// </summary>
	public string LoadSpriteText(SpriteTextType type)
	{
		string text_type = type.ToString();

		return idListTexts.ContainsKey(text_type) ? idListTexts[type.ToString()] : string.Empty;
	}

	public AtlasSpriteDatas LoadAtlasSpriteDatas(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
        string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
        return jsonStr.JsonToObject<AtlasSpriteDatas>();
	}

	public List<TitleCallListData> LoadTitleCallListDataList(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return jsonStr.JsonToObject<List<TitleCallListData>>();
	}

	/// <summary>
	/// Adds one key per ID list line to the combiner for the type, in line order. An id that fails
	/// to parse adds 0, and types without a combiner are ignored.
	/// </summary>
	public void LoadCombinerTextureNames(TextureNamesType type)
	{
		string idType = type.ToString();
		foreach (string line in LoadTextList(idType))
		{
			string[] s = line.Split(',');
			uint key = 0;

			try
			{
				key = uint.Parse(s[0]);
			}
			catch{}

			switch (type)
			{
			case TextureNamesType.Icon:
				unitTextureCombiner.Add(key);
				break;
			case TextureNamesType.StageBannerStory:
				stageBannerStoryTextureCombiner.Add(key);
				break;
			case TextureNamesType.Thumbnail:
				thumbnailTextureCombiner.Add(key);
				break;
			case TextureNamesType.GimmickSymbol:
				gimmickSymbolTextureCombiner.Add(key);
				break;
			case TextureNamesType.AchievementsCharaIcons:
				achievementsCharaIconCombiner.Add(key);
				break;
			}
		}
	}

	/// <summary>
	/// Registers one key per multi-stamp entry for the player's current rank, taken from
	/// ExternalData.
	/// </summary>
	public void LoadCombinerTextureNamesForMultiStamp()
	{
		foreach (MultiStampData data in ed.GetMultiStampDataList(ed.getPlayerRank))
		{
			multiStampTextureCombiner.Add((uint)data.imageId);
		}
	}

	/// <summary>
	/// For CommonTextures, id 500 gives "boot/x", 1500 gives "download/x", 2500 gives
	/// "&lt;language&gt;/boot/x", 3500 gives "&lt;language&gt;/download/x", and 4500 gives
	/// "&lt;language&gt;/multistamp/x". Ids of 5000 or more leave the name unchanged. HomeHelp,
	/// Description and AchievementsTextures always get the language download folder.
	/// </summary>
	private string TrimTextureAssetName(TextureNamesType type, int imageId, string assetName)
	{
		switch (type)
		{
		case TextureNamesType.HomeHelp:
		case TextureNamesType.Description:
		case TextureNamesType.AchievementsTextures:
			assetName = ed.language.ToString() + "/download/" + assetName;
			break;
		case TextureNamesType.CommonTextures:
			if (imageId <= CommonTetureIdCommonBoot) {
				assetName = "boot/" + assetName;
			} else if (imageId <= CommonTetureIdCommonDownload) {
				assetName = "download/" + assetName;
			} else if (imageId <= CommonTetureIdLanguageBoot) {
				assetName = ed.language.ToString() + "/boot/" + assetName;
			} else if (imageId <= CommonTetureIdLanguageDownload) {
				assetName = ed.language.ToString() + "/download/" + assetName;
			} else if (imageId <= CommonTetureIdLanguageMultiStamp) {
				assetName = ed.language.ToString() + "/multistamp/" + assetName;
			}
			break;
		}
		return assetName;
	}

	public void SetAtlasSpriteDatas(AtlasSpriteDatas datas)
	{
		atlasSpriteDatas = datas;
	}

	/// <summary>
	/// Returns the first spriteList whose atlasId matches, or null when none matches or no data has
	/// been set.
	/// </summary>
	public List<UISpriteData> GetAtlasSpriteData(int atlasId)
	{
		if (atlasSpriteDatas != null) {
			foreach (AtlasSpriteData data in atlasSpriteDatas.spriteDatas) {
				if (data.atlasId == atlasId) {
					return data.spriteList;
				}
			}
		}
		return null;
	}

	public void SetAtlasTexture(List<UIAtlas> atlases, List<int> ids)
	{
		assetbundledAtlases = atlases;
	}

	/// <summary>
	/// Applies the stored sprite data to the atlas when atlasId is not negative. It returns a
	/// texture only if LoadCommonTexture calls its callback before returning; otherwise it returns
	/// null.
	/// </summary>
	public Texture2D LoadAtlasTexture(UIAtlas atlas, int atlasId)
	{
		if (atlasId >= 0) {
			var spriteDatas = GetAtlasSpriteData(atlasId);
			if (spriteDatas != null) {
				atlas.spriteList = spriteDatas; 
			}
		}

		Texture2D atlasTexture = null;
		ABRManager.instance.LoadCommonTexture(atlasId, texture => 
		{
			atlasTexture = texture;
		});

		return atlasTexture;
	}

	/// <summary>
	/// The default -1 matches only atlases whose atlasId is -1.
	/// </summary>
	public void UnloadAssetbundledAtlases(int atlasId = -1)
	{
		if (assetbundledAtlases != null) {
			for (int i = 0; i < assetbundledAtlases.Count; i++)
            {
                UIAtlas obj = assetbundledAtlases[i];
                if (obj != null && obj.atlasId == atlasId)
                {
                    obj.DestroyTexture();
                }
            }
        }
	}

	/// <summary>
	/// Returns without unloading anything when there is no material or no main texture; otherwise
	/// it unloads the texture before the material.
	/// </summary>
	public void UnloadAssetBundleMaterial(Material material)
	{
		if (material == null) {
			return;
		}
		
		if (material.mainTexture == null) {
			return;
		}
		
		Resources.UnloadAsset (material.mainTexture);
		Resources.UnloadAsset (material);
		
		material = null;
	}

	/// <summary>
	/// Unloads through Resources.UnloadAsset, where UnloadTextureBinary uses Destroy.
	/// </summary>
	public void UnloadAssetBundleTexture(Texture texture) {
		if (texture == null) {
			return;
		}
		Resources.UnloadAsset (texture);
		texture = null;
	}

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	/// <summary>
	/// Unloads the queued textures, clears the combiners and banner paths, and unloads every cached
	/// texture set. Resources.UnloadUnusedAssets runs last, after all these references are dropped.
	/// </summary>
	public void ClearTempTextrueList()
	{
		FreeTexture2D (iconsTexture);
		FreeTexture2D (stageBannerEventTextures);
		FreeTexture2D (thumbnailTextures);
		FreeTexture2D (multiStampTextures);
		FreeTexture2D (gimmickSymbolTextures);
		FreeTexture2D (achievementsCharaIcons);

		unitTextureCombiner.Clear();
		thumbnailTextureCombiner.Clear();
		multiStampTextureCombiner.Clear();
		gimmickSymbolTextureCombiner.Clear();
		achievementsCharaIconCombiner.Clear();

		ClearBannerTextureCombiner ();

		stageBannerStoryPaths.Clear();
		stageBannerEventPaths.Clear();

		ClearErrorTexture();
		ClearHomeButtonsTexture();
		ClearHelpTextureList();
		ClearDescriptionTexture();
		ClearAchievementsTexture();
		ClearPvpNabiCharas();
		ClearTtPTextures();

		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Unloads each live texture in the list, then empties the list.
	/// </summary>
	private void FreeTexture2D(List<Texture2D> list)
	{
		foreach(var s in list) {
			if (s) {
				Resources.UnloadAsset(s);
			}
		}
		list.Clear();
	}

    public void AddStageBannerStoryPath(string path)
    {
        stageBannerStoryPaths.Add(path);
    }
    public void AddStageBannerEventPath(string path)
    {
        stageBannerEventPaths.Add(path);
    }

	/// <summary>
	/// Loads each story banner path in turn and queues each texture through
	/// LoadStageBannerStoryTextrue(Object). Because count rises only in the success callback, the
	/// while loop keeps yielding until every path has delivered a texture. Then the queue is
	/// combined and the callback runs.
	/// </summary>
	public IEnumerator LoadStageBannerStoryTextrue(System.Action callback)
	{
		int count = 0;
		foreach(var path in stageBannerStoryPaths)
		{
			string name = System.IO.Path.GetFileName(path);
			yield return StartCoroutine(SingleObject<ABRManager>.instance.LoadObfuscatedTextureCoroutine(path, name, true, false, true,
			asset =>			    
			{
				LoadStageBannerStoryTextrue(asset);
				count++;
			},
			null));
		}

		while(count < stageBannerStoryPaths.Count) yield return null;

		if(stageBannerStoryTextures.Any())
		{
			stageBannerStoryTextureCombiner.Init(stageBannerStoryTextures, 224, 126, ShaderFormat.RGBA);
			LoadCombinerTextureNames(TextureNamesType.StageBannerStory);
			stageBannerStoryTextures.Clear();
		}

		if(callback != null) callback();
	}

	/// <summary>
	/// Starts the story banner loader and yields each frame until its callback has fired.
	/// </summary>
	public IEnumerator LoadBannerTextureCombiner(System.Action callback = null)
	{
		int count = 0;
    	StartCoroutine(LoadStageBannerStoryTextrue(() => 
        { 
            count++;
        }));

        while(count < 1) yield return null;
		if(callback != null) callback();
	}

	/// <summary>
	/// Also clears the event banner queue, but does not unload any of the textures.
	/// </summary>
	public void ClearBannerTextureCombiner()
	{
		stageBannerStoryTextures.Clear();
		stageBannerEventTextures.Clear();
		stageBannerStoryTextureCombiner.Clear();
	}

	/// <summary>
	/// Forgets the parsed names and raw lists, so LoadTextList and LoadSpriteList accept new text
	/// for every type.
	/// </summary>
	public void ResetTextImageList()
	{
		TextureNames = new Dictionary<int, string>[(int)TextureNamesType.Count];
		idListTexts.Clear();
	}

	/// <summary>
	/// Returns an empty list for an unparsed type. The copy lets callers change the result without
	/// touching TextureNames.
	/// </summary>
	public List<int> GetTextureIds(TextureNamesType type)
	{
		int typeId = (int)type;
		if (TextureNames == null || TextureNames[typeId] == null) {
			return new List<int>();
		}

		try{
			return new List<int>(TextureNames[typeId].Keys);
		} catch(System.Exception) {
		}

		return new List<int>();
	}
	
	/// <summary>
	/// Returns the stored path, such as "Icon/foo.png", or an empty string when the type is
	/// unparsed or the id is unknown.
	/// </summary>
	public string GetTextureAssetName(TextureNamesType type, int imageId)
	{
		int typeId = (int)type;
		if (TextureNames ==  null || TextureNames[typeId] == null) {
			return string.Empty;
		}

		try{
			if (!TextureNames[typeId].ContainsKey(imageId))
			{
				return string.Empty;
			}
		} catch(System.Exception) {
		}

		string file = TextureNames[typeId][imageId];
		return file;
	}
	
	/// <summary>
	/// Searches every type in enum order and returns the first path that contains textureName as a
	/// substring, so "foo" matches "Icon/foo2.png" if that path comes first.
	/// </summary>
	public string GetTextureAssetName(string textureName)
	{
		if (TextureNames == null) {
			return string.Empty;
		}

		try {
			for(int i = 0; i < (int)(TextureNamesType.Count); ++i)
			{
				if (TextureNames[i] != null)
					foreach (KeyValuePair<int, string> data in TextureNames[i])
					{
						if (data.Value.IndexOf(textureName) >= 0)
						{
							return data.Value;
						}
					}
			}
		}
		catch(System.Exception)
		{}

		return string.Empty;
	}
	
	
	/// <summary>
	/// Uses Destroy rather than Resources.UnloadAsset.
	/// </summary>
	public void UnloadTextureBinary(Texture texture)
	{
		Destroy(texture);
		texture = null;
	}
	
	/// <summary>
	/// Filled by AddMapObjTexture; UnloadMapObjTexture releases its textures with Destroy.
	/// </summary>
	private Dictionary<int, Texture2D> mapObjTextures = new Dictionary<int,Texture2D>();

    public bool IsLoadedMapObjTexture(int mapObjImageId)
    {
              return this.mapObjTextures.ContainsKey(mapObjImageId);
    }
    /// <summary>
    /// Dictionary.Add throws for an id already present, so check IsLoadedMapObjTexture first.
    /// </summary>
    public void AddMapObjTexture(int mapObjImageId , Texture2D texture)
    {
        this.mapObjTextures.Add(mapObjImageId, texture);
    }

	public Texture2D LoadMapObjTexture(int mapObjImageId)
	{
		if (this.mapObjTextures.ContainsKey(mapObjImageId))
		{
			return this.mapObjTextures[mapObjImageId];
		}

		return null;
	}

	public void UnloadMapObjTexture(Texture texture)
	{
		UnloadTextureBinary(texture);
	}
    
	/// <summary>
	/// Destroys the texture and removes the entry; an unknown id does nothing.
	/// </summary>
	public void UnloadMapObjTexture(int mapObjImageId)
	{
		if (this.mapObjTextures.ContainsKey(mapObjImageId))
		{
			UnloadMapObjTexture(this.mapObjTextures[mapObjImageId]);
			this.mapObjTextures.Remove(mapObjImageId);
		}
	}
    
	public void UnloadMapObjTextureAll()
	{
		// No values are removed during the loop, and Clear runs after it, so the enumeration is
		// not disturbed.
		foreach (int key in this.mapObjTextures.Keys)
		{
			if (this.mapObjTextures[key] != null)
			{
				UnloadMapObjTexture(this.mapObjTextures[key]);
			}
		}
		this.mapObjTextures.Clear();
	}
    
	/// <summary>
	/// Records where a map object's texture comes from. Clear releases it from the matching cache:
	/// effect textures through UnloadMapEffTexture, plain ones through UnloadMapObjTexture, and
	/// SpriteStudio ones not at all.
	/// </summary>
	public class CacheMapObject
	{
		public int mapObjId;

		public bool isEffect;
		public bool isSpriteStudio;
		public Texture2D objTex;

		public void Clear()
		{
            if (this.isEffect)
            {
                // Runs only when SingleObject reports that a manager instance exists.
                if (SingleObject<ResourceManager>.isInstance)
                {
                    SingleObject<ResourceManager>.instance.UnloadMapEffTexture(this.mapObjId);
                }
            }
            else if(this.isSpriteStudio == false)
            {
                if (SingleObject<ResourceManager>.isInstance)
                {
                    SingleObject<ResourceManager>.instance.UnloadMapObjTexture(this.mapObjId);
                }
            }
		}
	}
	
	private List<CacheMapObject> _cacheMapObjects = new List<CacheMapObject>();
	public List<CacheMapObject> cacheMapObjects {
		get{
			return _cacheMapObjects;
		}
	}
	/// <summary>
	/// Finds the first plain entry with this id, skipping effect and SpriteStudio entries.
	/// </summary>
	public CacheMapObject GetCacheMapObject(int id) {
		return _cacheMapObjects.Find(delegate(CacheMapObject x) {
			return (x.mapObjId == id && !x.isEffect && !x.isSpriteStudio);
		});
	}
	
	/// <summary>
	/// Read and unloaded here with Resources.UnloadAsset, rather than Destroy as the map object
	/// cache uses.
	/// </summary>
	private Dictionary<int, Texture2D> mapEffTextures = new Dictionary<int, Texture2D>();
	public Texture2D LoadMapEffTexture(int mapEffImageId)
	{
		if (this.mapEffTextures.ContainsKey(mapEffImageId))
		{
			return this.mapEffTextures[mapEffImageId];
		}
		
		return null;
	}
	
	public void UnloadMapEffTexture(int mapEffImageId)
	{
		if (this.mapEffTextures.ContainsKey(mapEffImageId))
		{
			Resources.UnloadAsset(this.mapEffTextures[mapEffImageId]);
			this.mapEffTextures.Remove(mapEffImageId);
		}
	}
	
	/// <summary>
	/// Unloads every live texture first and empties the dictionary only after the loop.
	/// </summary>
	public void UnloadMapEffTextureAll()
	{
		foreach (int key in this.mapEffTextures.Keys)
		{
			if (this.mapEffTextures[key] != null)
			{
				Resources.UnloadAsset(this.mapEffTextures[key]);
			}
		}
		this.mapEffTextures.Clear();
	}

	public enum ShaderFormat
	{
		RGBA,
		RGB,
	}
	
	/// <summary>
	/// RGB uses the Unlit/Texture shader; RGBA, the default, uses Unlit/Transparent Colored.
	/// </summary>
	public static Material CreateMaterial(Texture2D texture, ShaderFormat format)
	{
		if (format == ShaderFormat.RGB)
		{
			return CreateMaterialRGB(texture);
		}
		
		return CreateMaterial(texture);
	}
	
	public static Material CreateMaterial(Texture2D texture)
	{
		Material matetial = new Material(Shader.Find("Unlit/Transparent Colored"));
		matetial.mainTexture = texture;
		
		return matetial;
	}
	
	public static Material CreateMaterialRGB(Texture2D texture)
	{
		Material matetial = new Material(Shader.Find("Unlit/Texture"));
		matetial.mainTexture = texture;
		
		return matetial;
	}
	
	// === 共通クラス ===========
	public static GameObject CreateObject (GameObject _cloneTarget, Transform _parent)
	{
		GameObject _object = GameObject.Instantiate (_cloneTarget)as GameObject;
		Transform transformCache = _object.transform;
		transformCache.parent = _parent;
		transformCache.localPosition = Vector3.zero;
		transformCache.localScale = Vector3.one;
		return _object;
	}
	
	public static GameObject CreateObject (GameObject _cloneTarget, Transform _parent, Vector3 _position)
	{
		return CreateObject (_cloneTarget, _parent, _position, Vector3.one);
	}
	
	public static GameObject CreateObject (GameObject _cloneTarget, Transform _parent, Vector3 _position, Vector3 _scale)
	{
		GameObject _object = GameObject.Instantiate (_cloneTarget)as GameObject;
		Transform transformCache = _object.transform; 
		transformCache.parent = _parent;
		transformCache.localPosition = _position;
		transformCache.localScale = _scale;
		return _object;
	}
	
	/// <summary>
	/// Loads the prefab from Resources and parents it only when _parent is given. It returns
	/// component T, or null if the prefab lacks one.
	/// </summary>
	public static T CreateObject<T> (string _prefabResoucePath, Transform _parent)
	{
		GameObject _gmObject = GameObject.Instantiate (Resources.Load (_prefabResoucePath)) as GameObject;
		Transform transformCache = _gmObject.transform; 
		if (_parent) {
			transformCache.parent = _parent;
		}
		transformCache.localPosition = Vector3.zero;
		transformCache.localScale = Vector3.one;
		return _gmObject.GetComponent <T> ();
	}
	
	public static T CreateObject<T> (GameObject _cloneTarget, Transform _parent)
	{
		GameObject _object = GameObject.Instantiate (_cloneTarget)as GameObject;
		Transform transformCache = _object.transform; 
		if (_parent) {
			transformCache.parent = _parent;
		}
		transformCache.localPosition = Vector3.zero;
		transformCache.localScale = Vector3.one;
		return _object.GetComponent <T> ();
	}
	
	public static T CreateObject<T> (GameObject _cloneTarget, Transform _parent, Vector3 _position)
	{
		return CreateObject<T> (_cloneTarget, _parent, _position, Vector3.one);
	}
	
	public static T CreateObject<T> (GameObject _cloneTarget, Transform _parent, Vector3 _position, Vector3 _scale)
	{
		GameObject _object = GameObject.Instantiate (_cloneTarget)as GameObject;
		Transform transformCache = _object.transform; 
		if (_parent) {
			transformCache.parent = _parent;
		}
		transformCache.localPosition = _position;
		transformCache.localScale = _scale;
		return _object.GetComponent <T> ();
	}

    // トリミングカード
    public DataCardTrimming GetCardTrimming(uint id , TrimmingCardType type)
    {
        return cardTrimmingDatas.GetParam(id , type);
    }

    // NGワード
	public bool IsNgWord(string lang, string targetWord)
	{
		string _targetWord = targetWord.ToUpper();
		if (ngWords.ContainsKey(lang)) {
			foreach (string word in ngWords[lang]) {
				string _word = word.ToUpper();
				if (_targetWord.Contains(_word)) {
					return true;
				}
			}
		}
		
		// スペースも禁止文字となりました。
		if (_targetWord.Contains(" ") || _targetWord.Contains("　"))
		{
			return true;
		}
		
		// 未対応文字
		string pattern = @"^[ぁ-んァ-ヶ０-９ａ-ｚＡ-Ｚ一-龠가-힣ー々、。　＿ -~\n\r]+$";
		if (!System.Text.RegularExpressions.Regex.IsMatch(targetWord, pattern))
		{
			return true;
		}
		
		return false;
	}
	
	public string GetCommonUXTextureAssetPath(string assetName)
	{
		return string.Format("UXTexture/{0}", assetName);
	}
	
	public string GetCommonUXSpriteAssetPath(string subFolder)
	{
		return string.Format("UXSprite/{0}", subFolder);
	}
	
	/// <summary>
	/// For language en and subFolder "menu", the result is "language/en/UXSprite/menu_en".
	/// </summary>
	public string GetLanguageUXSpriteAssetPath(string subFolder)
	{
		return string.Format("language/{0}/UXSprite/{1}_{0}", ed.language, subFolder);
	}
	
	public bool IsLoadedUXTexture(string assetPath)
	{
		return uxTextureList.ContainsKey(assetPath);
	}
	public bool IsLoadedUXSprite(string assetPath)
	{
		return uxSpriteList.ContainsKey(assetPath);
	}
	/// <summary>
	/// Add throws for a path already present, so check IsLoadedUXTexture first.
	/// </summary>
	public void AddUXTexture(string assetPath , Texture2D texture)
	{
		this.uxTextureList.Add(assetPath, texture);
	}
	/// <summary>
	/// Add throws for a path already present, so check IsLoadedUXSprite first.
	/// </summary>
	public void AddUXSprite(string assetPath , SSController controller)
	{
		this.uxSpriteList.Add(assetPath, controller);
	}
	
	private Dictionary<string, SSController> uxSpriteList = new Dictionary<string, SSController>();
	private Dictionary<string, Texture2D> uxTextureList = new Dictionary<string, Texture2D>();


	/// <summary>
	/// Returns null when the path was never added.
	/// </summary>
	public Texture2D LoadUXTexture(string assetPath)
	{
		Texture2D texture;
		if (uxTextureList.TryGetValue(assetPath, out texture))
		{
			return texture;
		}
		
		return null;
	}
	
	public SSController LoadUXSprite(string assetPath)
	{
		SSController uxSprite;
		if (uxSpriteList.TryGetValue(assetPath, out uxSprite))
		{
			return uxSprite;
		}
		
		return null;
	}
	
	/// <summary>
	/// Destroys the texture before removing the entry.
	/// </summary>
	public void UnloadUxTexture(string assetPath)
	{
		if (this.uxTextureList.ContainsKey(assetPath))
		{
			UnloadTextureBinary(this.uxTextureList[assetPath]);
			this.uxTextureList[assetPath] = null;
			this.uxTextureList.Remove(assetPath);
		}
	}
	
	/// <summary>
	/// Only drops the reference; the SSController itself is not destroyed here.
	/// </summary>
	public void UnloadUxSprite(string assetPath)
	{
		if (this.uxSpriteList.ContainsKey(assetPath))
		{
			this.uxSpriteList[assetPath] = null;
			this.uxSpriteList.Remove(assetPath);
		}
	}
	
	public void UnloadCommonUxTexture(string assetName)
	{
		UnloadUxTexture(GetCommonUXTextureAssetPath(assetName));
	}
	
	public void UnloadCommonUxSprite(string assetName, string subFolder)
	{
		UnloadUxSprite(GetCommonUXSpriteAssetPath(subFolder));
	}
	
	public void UnloadLanguageUxSprite(string assetName, string subFolder)
	{
		UnloadUxSprite(GetLanguageUXSpriteAssetPath(subFolder));
	}
	
	/// <summary>
	/// Iterates over a copy of the keys, because assigning null to an entry changes the dictionary
	/// while it is being enumerated.
	/// </summary>
	public void UnloadAllUxTextures()
	{
		foreach (string key in new List<string>(uxTextureList.Keys))
		{
			if (uxTextureList[key] != null)
			{
				UnloadTextureBinary(uxTextureList[key]);
				uxTextureList[key] = null;
			}
		}
		
		uxTextureList.Clear();
	}
	
	public void UnloadAllUxSprites()
	{
		foreach (string key in new List<string>(uxSpriteList.Keys))
		{
			if (uxSpriteList[key] != null)
			{
				uxSpriteList[key] = null;
			}
		}
		
		uxSpriteList.Clear();
	}
	
	/// <summary>
	/// ja and en keep their own code, and every other language falls back to ja.
	/// </summary>
	private string GetVoiceCode(LanguageStringParams.LANGUAGE voice_code)
	{
		switch (voice_code)
		{
		case LanguageStringParams.LANGUAGE.ja:
		case LanguageStringParams.LANGUAGE.en:
			return voice_code.ToString();
		default:
			return LanguageStringParams.LANGUAGE.ja.ToString();
		}
	}
	
	/// <summary>
	/// Boot and download language textures get their own subfolders; any other texture sits
	/// directly under StringTextures.
	/// </summary>
	public string GetStringTextureAssetPath(string assetName)
	{
        if (ed.IsBootLanguageTexture(assetName))
        {
			return string.Format("Language/{0}/StringTextures/boot/{1}", ed.language, assetName);
        }
        else if(ed.IsDownloadLanguageTexture(assetName))
        {
			return string.Format("Language/{0}/StringTextures/download/{1}", ed.language, assetName);
        }
		return string.Format("Language/{0}/StringTextures/{1}", ed.language, assetName);
	}

	public string GetEventBannerAssetPath(string assetName)
	{
		return string.Format("Language/{0}/StageBannerEvent/{1}", ed.language, assetName);
	}

	/// <summary>
	/// Maps the user's voice setting through GetVoiceCode, so the result is always "ja" or "en".
	/// </summary>
	public string GetVoiceAssetPath()
	{
		return GetVoiceCode(ed.userInfo.GetVoiceCode());
	}

	/// <summary>
	/// JsonUtility cannot read a top-level JSON array, so the data is wrapped in SerializeListData,
	/// with the list in datas.
	/// </summary>
	public static List<T> ImportBytesListData<T>(Object asset)
	{
		TextAsset textAsset = asset as TextAsset;
		string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
		return JsonUtility.FromJson<SerializeListData<T>>(jsonStr).datas;
	}

	/// <summary>
	/// Reads the bytes up front, then decodes and calls back inside the ThreadManager job.
	/// </summary>
	public static void ImportBytesListData<T>(Object asset, System.Action<List<T>> callback)
	{
		TextAsset textAsset = asset as TextAsset;
		byte[] bytes = textAsset.bytes;
		SingleObject<ThreadManager>.instance.RequestJob(
		(job) => 
		{
			string jsonStr = ObfuscatedText.Decode(bytes);
			callback(JsonUtility.FromJson<SerializeListData<T>>(jsonStr).datas);
		},
		null, 
		asset.name);
	}

	/// <summary>
	/// Deserializes directly into T with JsonUtility, with no list wrapper.
	/// </summary>
	public static T ImportBytesData<T>(Object asset)
    {
        TextAsset textAsset = asset as TextAsset;
        string jsonStr = ObfuscatedText.Decode(textAsset.bytes);
        return JsonUtility.FromJson <T>(jsonStr);
    }

	/// <summary>
	/// Caches only successful loads, so for a missing texture it searches Resources again on each
	/// call and returns null.
	/// </summary>
	public Texture2D LoadTtPTexture(string textureName)
	{
		if (!ttpTextures.TryGetValue(textureName, out var texture))
		{
			var path = SpriteToParticlesAsset.TtPUtils.GetTexturePath(textureName);
			texture = Resources.Load<Texture2D>(path);
			if (texture != null)
			{
				ttpTextures.Add(textureName, texture);
			}
		}

		return texture;
    }
}
