/*
 * Loads, caches and hands out sprite, texture, animation, effect, cut-in, background and gimmick
 * resources from asset bundles. Callers first reserve names with the Add_ methods, which append a
 * per-kind suffix and store the key in a reservation list. A Load_ coroutine then compares that
 * list with its cache: it destroys cached entries that are no longer listed and loads only the new
 * keys through ABRManager. Get methods read the caches by the same suffixed key and fall back to
 * the Error methods when an entry is missing or null. OnDestroy destroys every cached module.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SpriteStudioForUnity;
using AssetBundleResource;

// スプライト画像管理クラス
public class SpriteResourceManager : SingleObject<SpriteResourceManager>
{
	// リソースパスの差分
	public const string cUnitPath			= "Sprite/Unit/Sprite/";		// ユニット、敵キャラ
	public const string cUnitTexPath		= "Sprite/Unit/Textures/";		// ユニット、敵キャラ
	public const string cUnitAnimPath		= "Sprite/Unit/MockAnimations/";// ユニット、敵キャラ
	public const string cEffectPath			= "Sprite/Effect/";				// エフェクト
	public const string cCutInPath			= "CutIn/";						// カットイン
	public const string cBgPath				= "Sprite/Bg/Sprite/";			// 背景
	public const string cGimmickPath		= "Sprite/Gimmick/";			// ギミック

	/// <summary>
	/// Each stored key is the caller's name plus one of these suffixes. The Add_, Is*List, Is* and
	/// Get* methods for a kind all use the same suffix, so the same name reaches the same entry in
	/// each.
	/// </summary>
	public const string cCommonName				= "common";				// 共通
	public const string cAddUnitName			= "_mock";				// ユニット、敵キャラ
	/// <summary>
	/// cAddUniqueName is appended only in _Load's unit search. cAddUniqueUnitName is cAddUnitName
	/// followed by cAddUniqueName, and only IsUniqueUnitList uses it.
	/// </summary>
	public const string cAddUniqueName			= ":u";					// マップ固有識別子
	public const string cAddUniqueUnitName		= "_mock:u";			// ユニット、敵キャラ
	public const string cAddTexName				= "_unit";				// ユニット、敵キャラ
	public const string cAddAnimName			= "";					// ユニット、敵キャラ
	public const string cAddEfName				= "_effect";			// エフェクト
	public const string cAddCutInName			= "_cutin";				// カットイン
	public const string cAddRareCutInName		= "_rarecutin";			// レアカットイン
	public const string cAddChainName			= "_chain";				// チェイン
	public const string cAddBgName				= "";					// 背景
	public const string cAddGimmickName			= "_gimmick";			// ギミック

	/// <summary>
	/// In this class, refCounter is only read and emptied in OnDestroy, which unloads each texture
	/// key that is still alive.
	/// </summary>
	private Dictionary<UnityEngine.Texture, int>	refCounter	= new Dictionary<UnityEngine.Texture, int>();

	// テクスチャ
	// ユニット、敵キャラ
	private Dictionary<string, Sprite>		units			= new Dictionary<string, Sprite>();
	/// <summary>
	/// The caches are keyed by full suffixed key. A value is null when its load callback received
	/// no asset, so getters test both ContainsKey and null.
	/// </summary>
	private Dictionary<string, Texture>		uTexs			= new Dictionary<string, Texture>();
	private Dictionary<string, Animation>	uAnims			= new Dictionary<string, Animation>();
	private Dictionary<string, Effect>		effects			= new Dictionary<string, Effect>();
	private Dictionary<string, CutIn>		cutins			= new Dictionary<string, CutIn>();
	private Dictionary<string, Sprite>		bgs				= new Dictionary<string, Sprite>();
	private Dictionary<string, Gimmick>		gimmicks		= new Dictionary<string, Gimmick>();

	// リストキャッシュ
	// ユニット、敵キャラ
	private List<string>					unitList		= new List<string>();
	/// <summary>
	/// The reservation lists describe what the next Load_ call for that kind should hold. cutinList
	/// is shared by cut-ins, rare cut-ins and chains, which differ only by suffix.
	/// </summary>
	private List<string>					uTexList		= new List<string>();
	private List<string>					uAnimList		= new List<string>();
	private List<string>					efList			= new List<string>();
	private List<string>					cutinList		= new List<string>();
	private List<string>					bgList			= new List<string>();
	private List<string>					gimmickList		= new List<string>();

	/// <summary>
	/// _Load compares typeof(T) against these types to decide whether a key is loaded from a packed
	/// bundle or from a bundle per asset.
	/// </summary>
	private Type							animationType	= typeof(Animation);
	private Type							effectType		= typeof(Effect);
	private Type							cutinType		= typeof(CutIn);
	private Type							gimmickType		= typeof(Gimmick);

	// constructor
	public SpriteResourceManager()
	{
	}

    #region Create
	// SS生成 : SSController対象化
	public static T CreateControllerObject<T>( SSController target ) where T : SpriteController
	{
		// A null target returns null, and no GameObject is created.
		if( null == target ) {
			return null;
		}

		// The new GameObject is named after the target and created with a T component, and
		// InitRoot binds that component to the target.
		T	pController	= new GameObject( target.name, typeof( T ) ).GetComponent<T>();
		pController.InitRoot( target );
		return( pController );
	}
	/// <summary>
	/// This overload skips InitRoot, so the caller has to initialise the returned controller.
	/// </summary>
	public static T CreateControllerObject<T>() where T : SpriteController
	{
		return( new GameObject( string.Empty, typeof( T ) ).GetComponent<T>() );
	}
	#endregion

	#region 初期化・破棄
	// 起動時
	void Awake()
	{
		// GameManagerよりワークの存在を検索できるようにLinkクラスの子にする
		if( GameManager.instance ) {
			// Parenting under GameManager keeps this object reachable from GameManager's
			// hierarchy.
			transform.parent = GameManager.instance.transform;
		}


		if( SingleObject<SpriteResourceManager>.instance ) {
			// 複数動的生成された
		}
	}

	// 初期化
	void Start()
	{
		// 必ず非アクティブ
		gameObject.SetActive( false );
	}

	// 破棄
	void OnDestroy()
	{
		// 要素破棄
		RemoveContains( units );
		RemoveContains( uTexs );
		RemoveContains( uAnims );
		RemoveContains( effects );
		RemoveContains( cutins );
		RemoveContains( bgs );
		RemoveContains( gimmicks );

		// 残っているかも知れないので、ここでも開放しておく
		foreach( KeyValuePair<UnityEngine.Texture, int> data in refCounter ) {
			// The Unity object bool check skips textures that have already been destroyed.
			if( !( data.Key ) ) {
				continue;
			}
			Resources.UnloadAsset( data.Key );
		}
		refCounter.Clear();
	}

	// ロード済みインスタンスの破棄
	void RemoveContains<T>( Dictionary<string, T> list ) where T : Module
	{
		// ロード済みインスタンスを開放する
		Module	module;
		// Each value goes through SafeModuleDestroy, so null entries from failed loads are
		// skipped. The dictionary is cleared afterwards so no destroyed module stays reachable.
		foreach( T data in list.Values ) {
			module = data as Module;
			// 安全な破棄
			SafeModuleDestroy( module );
		}


		// コレクション
		list.Clear();
	}
	void SafeModuleDestroy( Module module )
	{
		// Null arrives here for keys whose load produced no asset.
		if( null == module ) {
			return;
		}

		// データの破棄
		module.Destroy();
	}
	#endregion

	#region 追加リスト
	// ロード予約の追加 ----------

	// ユニット、敵キャラ
	public void Add_Unit( string name )
	{
		// For example, Add_Unit("e01") reserves "e01_mock", which Load_Unit, IsUnitSprite and
		// GetUnitSprite all look up.
		AddContains( name + cAddUnitName, unitList );
	}
	public void Add_UnitTexture( string name )
	{
		AddContains( name + cAddTexName, uTexList );
	}
	public void Add_UnitAnimation( string name )
	{
		AddContains( name + cAddAnimName, uAnimList );
	}
	public void Add_Effect( string name )
	{
		AddContains( name + cAddEfName, efList );
	}
	public void Add_CutIn( string name )
	{
		AddContains( name + cAddCutInName, cutinList );
	}
	public void Add_RareCutIn( string name )
	{
		AddContains( name + cAddRareCutInName, cutinList );
	}
	public void Add_Chain( string name )
	{
		AddContains( name + cAddChainName, cutinList );
	}
	public void Add_Bg( string name )
	{
		AddContains( name + cAddBgName, bgList );
	}
	public void Add_Gimmick( string name )
	{
		AddContains( name + cAddGimmickName, gimmickList );
	}
	// 予約追加
	void AddContains( string name, List<string> list )
	{
		// The duplicate guard keeps each reservation list free of repeats. Without it, _Load would
		// call cache.Add twice for one key, and Dictionary.Add throws on a duplicate key.
		if( list.Contains( name ) ) {
			return;
		}
		list.Add( name );
	}
	// ----------
	#endregion

	#region リストクリア
	// リストクリア
	public void ListClear()
	{
		unitList.Clear();
		uTexList.Clear();
		uAnimList.Clear();
		efList.Clear();
		cutinList.Clear();
		bgList.Clear();
		gimmickList.Clear();
	}

	// キャッシュからリストを作る
	public void CacheListReplace()
	{
		// The lists are rebuilt from the current cache keys. The next Load_ calls then find
		// nothing to remove and nothing new to load, so everything already cached is kept.
		ListClear();
		unitList.AddRange( units.Keys );
		uTexList.AddRange( uTexs.Keys );
		uAnimList.AddRange( uAnims.Keys );
		efList.AddRange( effects.Keys );
		cutinList.AddRange( cutins.Keys );
		bgList.AddRange( bgs.Keys );
		gimmickList.AddRange( gimmicks.Keys );
	}
	/// <summary>
	/// Only background and gimmick reservations are cleared. A following Load_Bg or Load_Gimmick
	/// with no new Add calls destroys every cached entry of those two kinds and keeps the rest.
	/// </summary>
	public void MapListClear()
	{
		bgList.Clear();
		gimmickList.Clear();
	}
	#endregion

	#region ロード、キャッシュ破棄
	// ユニットタイプのロード ----------
	// 敵キャラ
	public IEnumerator Load_Unit()
	{
		// Only units pass uniqueSearch true, which allows a key absent from the availability list
		// to match a ":u"-suffixed entry.
		List<string>	ssUnitSpriteList = ExternalData.getSSUnitSpriteList;
		return( _Load<Sprite>( unitList, cUnitPath, units, true, ssUnitSpriteList ) );
	}

	// ユニットテクスチャロード
	public IEnumerator Load_UnitTexture()
	{
		List<string>	ssUnitTextureList = ExternalData.getSSUnitTextureList;
		return( _Load<Texture>( uTexList, cUnitTexPath, uTexs, false, ssUnitTextureList ) );
	}

	// ユニットアニメーションロード
	public IEnumerator Load_UnitAnimation()
	{
		List<string>	ssUnitMotionList = ExternalData.getSSUnitMotionList;
		return( _Load<Animation>( uAnimList, cUnitAnimPath, uAnims, false, ssUnitMotionList ) );
	}

	// エフェクトロード
	public IEnumerator Load_Effect()
	{
		List<string>	ssEffectList = ExternalData.getSSEffectList;
		return( _Load<Effect>( efList, cEffectPath, effects, false, ssEffectList ) );
	}

	// CutInロード
	public IEnumerator Load_CutIn()
	{
		List<string>	ssCutInTextureList = ExternalData.getSSCutInTextureList;
		return( _Load<CutIn>( cutinList, cCutInPath, cutins, false, ssCutInTextureList ) );
	}

	// 背景ロード
	public IEnumerator Load_Bg()
	{
		List<string>	ssBgSpriteList = ExternalData.getSSBgSpriteList;
		return( _Load<Sprite>( bgList, cBgPath, bgs, false, ssBgSpriteList ) );
	}

	// ギミックロード
	public IEnumerator Load_Gimmick()
	{
		List<string>	ssGimmickSpriteList = ExternalData.getSSGimmickSpriteList;
		return( _Load<Gimmick>( gimmickList, cGimmickPath, gimmicks, false, ssGimmickSpriteList ) );
	}
	// ----------

	// 解放 ----------
	public void UnLoadEffect()
	{
		// リスト
		efList.Clear();

		// ロード済みインスタンスを開放する
		foreach( Effect module in effects.Values ) {
			// 安全な破棄
			SafeModuleDestroy( module );
		}

		// コレクション
		effects.Clear();
	}
	// ----------
	#endregion

	#region 最適化
	// 新規リストに対して不要な既存キャッシュを解放する
	List<string> RemoveDiffModule<T>( List<string> list, Dictionary<string, T> cache ) where T : class, Module, new()
	{
		// 不要なデータを解放する
		List<string>	removeKeys = new List<string>();
		// Example: with cache keys {a, b} and list [b, c], entry a is destroyed and removed, b is
		// kept, and [c] is returned for loading.
		List<string>	loadKeys = new List<string>();
		// Removals are gathered first and applied afterwards, because removing from a Dictionary
		// while enumerating its Keys throws.
		foreach( string key in cache.Keys ) {
			if( !list.Contains( key ) ) {
				removeKeys.Add( key );
			}
		}

		// 読み込みのみ行う
		foreach( string key in list ) {
			// loadKeys keeps the reservation list's order, which is the order _Load requests
			// assets in.
			if( !cache.ContainsKey( key ) ) {
				loadKeys.Add( key );
			}
		}

		// リスト破棄
		foreach( string key in removeKeys ) {
			// 安全な破棄
			SafeModuleDestroy( cache[key] as T );
			// キー削除
			cache.Remove( key );
		}

		return( loadKeys );
	}

	// 型別ロード
	IEnumerator _Load<T>( List<string> list, string path, Dictionary<string, T> cache, bool uniqueSearch, List<string> check ) where T : class, Module, new()
	{
		// 読む前に不要なデータを解放しておく
		List<string>	loadKeys = RemoveDiffModule( list, cache );

		// This collects each distinct packed-bundle path used, so DeleteMemoryCache is called on
		// it once after every key has been loaded.
		List<string>	unloadPackingList = new List<string>();

		Type			ModuleType = typeof( T );
		// Animation, cut-in, effect and gimmick keys load from packed bundles. Sprite and Texture
		// keys (units, backgrounds, unit textures) load from one bundle per asset.
		bool			isPack = ModuleType == animationType || ModuleType == cutinType || ModuleType == effectType || ModuleType == gimmickType;

		// 差分だけ読み込む
		foreach( string key in loadKeys ) {

			// 存在リストに無いものは読み込まない
			if( !check.Contains( key ) ) {
				// For non-unit kinds, a key missing from the availability list is skipped and
				// leaves no cache entry, so its Get falls back to the Error method.
				if( !uniqueSearch ) {
					continue;
				}
				// マップ固有識別子付きの名前を検索
				bool		isFound		= false;
				string		uniqueKey	= key + cAddUniqueName;
				// The scan runs from the end and compares case-insensitively. Example: key
				// "e01_mock" matches a list entry "E01_MOCK:U", and the asset is still requested
				// as "e01_mock" plus the extension.
				for( int i = check.Count - 1; 0 <= i; i-- ) {
					if( 0 != string.Compare( check[i], uniqueKey, true ) ) {
						continue;
					}
					isFound	= true;
					break;
				}
				if( !isFound ) {
					continue;
				}
			}

			// 新規取得
			T							module	= new T();
			// A fresh module is created only to supply the extension and to receive the asset in
			// the callback. The asset name is the key plus that extension.
			string						assetName	= key + module.extension;

			// The callback sets isLoad, and _Load keeps yielding after the inner coroutine until
			// it is set.
			bool						isLoad	= false; 

			IEnumerator					routine;

			if( isPack ) {
				string					subPath = string.Empty;
				if( ModuleType == animationType ) {
					// Animation bundles are named by ABRManager from the asset name alone, with no
					// kind suffix.
					subPath	= ABRManager.GetAnimationAssetBundleName( assetName );
				} else if( ModuleType == cutinType ) {
					// Cut-ins and effects take the first 5 characters of the name and gimmicks 4, as
					// in OnDemandManager. The type suffix is appended so each kind gets its own pack.
					subPath	= ABRManager.GetSpriteAssetBundlePath( assetName, 5 ) + cAddCutInName;
				} else if( ModuleType == effectType ) {
					subPath	= ABRManager.GetSpriteAssetBundlePath( assetName, 5 ) + cAddEfName;
				} else if( ModuleType == gimmickType ) {
					subPath	= ABRManager.GetSpriteAssetBundlePath( assetName, 4 ) + cAddGimmickName;
				}
				// The bundle path and the asset name are both lowercased before they are handed to
				// ABRManager.
				string					assetBundlePath = ( path + subPath ).ToLower();
				routine	= SingleObject<ABRManager>.instance.LoadAssetBundlePackingCoroutine( assetBundlePath, assetName.ToLower(), true, false, true, ( asset ) => {
					if( !( asset ) ) {
						// Storing null marks the key as handled. RemoveDiffModule will not reload
						// it while it stays reserved, and Get falls back to the Error method.
						cache.Add( key, null );
						isLoad = true;
						return;
					}

					// ロードしたアセットからインスタンス取得してキャッシュ、コレクション追加
					module.Set( asset, this );
					// The asset is renamed to its key after the module takes it.
					cache.Add( key, module );
					// シーン切り替え時の判定対策
					( asset as UnityEngine.Object ).name = key;
					// プロダクトを読み込んだフラグを立てて、
					isLoad = true;
				} );
					
				// Several keys can share one packed bundle, so its path is recorded only once.
				if( !unloadPackingList.Contains( assetBundlePath ) ) {
					unloadPackingList.Add( assetBundlePath );
				}
			} else {
				// アセット名から確定クラスのロードを行い
				routine	= SingleObject<ABRManager>.instance.LoadAssetBundleCoroutine( ( path + assetName ).ToLower(), assetName.ToLower(), true, false, true, ( asset ) => {
					if( !( asset ) ) {
						cache.Add( key, null );
						isLoad = true;
						return;
					}

					// ロードしたアセットからインスタンス取得してキャッシュ、コレクション追加
					module.Set( asset, this );
					cache.Add( key, module );
					// シーン切り替え時の判定対策
					( asset as UnityEngine.Object ).name = key;
					// プロダクトを読み込んだフラグを立てて、
					isLoad = true;
				} );
			}
			// The inner coroutine is stepped by hand and each yielded value is passed up, so the
			// outer coroutine runner processes them in order.
			while( routine.MoveNext() ){ yield return( routine.Current ); }


			// フラグ待ち
			while( false == isLoad ) {
				// プロダクトの読み込み待ち
				yield return( null );
			}
		}

		// Packed-bundle memory caches are released only after all keys of this kind have been
		// processed.
		foreach( string aLoadedPack in unloadPackingList ) {
			ABRManager.DeleteMemoryCache( aLoadedPack );
		}

		yield break;
	}

	// 全ロード
	public IEnumerator LoadAll()
	{
		// ユーザー設定を強制反映
		SpriteUserSettingManager.ResetUserDataDetail();
		
		// ユニットタイプのロード
		IEnumerator		routine	= null;
		// Kinds load one after another, in order: units, unit textures, animations, effects,
		// cut-ins, backgrounds, gimmicks. Each step finishes before the next begins.
		routine	= Load_Unit();				while( routine.MoveNext() ){ yield return( routine.Current ); }

		// ユニットテクスチャロード
		routine	= Load_UnitTexture();		while( routine.MoveNext() ){ yield return( routine.Current ); }

		// ユニットアニメーションロード
		routine	= Load_UnitAnimation();	while( routine.MoveNext() ){ yield return( routine.Current ); }

		// エフェクトロード
		routine	= Load_Effect();			while( routine.MoveNext() ){ yield return( routine.Current ); }

		// CutInロード
		routine	= Load_CutIn();				while( routine.MoveNext() ){ yield return( routine.Current ); }

		// 背景ロード
		routine	= Load_Bg();				while( routine.MoveNext() ){ yield return( routine.Current ); }

		// ギミックロード
		routine	= Load_Gimmick();			while( routine.MoveNext() ){ yield return( routine.Current ); }

		yield break;
	}
	#endregion

	// リスト上に名前が存在しているか
	// ユーザーデータの取得失敗をCollectionチェックで回避できるかも知れないので、すべて用意
	public bool IsUniqueUnitList( string name )	{ return( ExternalData.getSSUnitSpriteList.Contains( name + cAddUniqueUnitName ) ); }
	/// <summary>
	/// These Is*List methods test the availability lists that _Load checks, using the same suffixed
	/// key, so they show whether a load could succeed.
	/// </summary>
	public bool IsUnitList( string name )		{ return( ExternalData.getSSUnitSpriteList.Contains( name + cAddUnitName ) ); }
	public bool IsUnitTexList( string name )	{ return( ExternalData.getSSUnitTextureList.Contains( name + cAddTexName ) );  }
	public bool IsUnitAnimList( string name )	{ return( ExternalData.getSSUnitMotionList.Contains( name + cAddAnimName ) );  }
	public bool IsEffectList( string name )		{ return( ExternalData.getSSEffectList.Contains( name + cAddEfName ) ); }
	public bool IsCutInList( string name )		{ return( ExternalData.getSSCutInTextureList.Contains( name + cAddCutInName ) ); }
	public bool IsRareCutInList( string name )	{ return( ExternalData.getSSCutInTextureList.Contains( name + cAddRareCutInName ) ); }
	public bool IsChainList( string name )		{ return( ExternalData.getSSCutInTextureList.Contains( name + cAddChainName ) ); }
	public bool IsBgList( string name )			{ return( ExternalData.getSSBgSpriteList.Contains( name + cAddBgName ) ); }
	public bool IsGimmickList( string name ) 	{ return( ExternalData.getSSGimmickSpriteList.Contains( name + cAddGimmickName ) ); }

	// 生成済みか
	public bool IsUnitSprite( string name )		{ return( units.ContainsKey( name + cAddUnitName ) ); }
	/// <summary>
	/// These Is* methods test key presence only, so they return true for a key whose load stored
	/// null.
	/// </summary>
	public bool IsUnitTexture( string name )	{ return( uTexs.ContainsKey( name + cAddTexName ) ); }
	public bool IsUnitAnimation( string name )	{ return( uAnims.ContainsKey( name + cAddAnimName ) ); }
	public bool IsEffect( string name )			{ return( effects.ContainsKey( name + cAddEfName ) ); }
	public bool IsCutIn( string name )			{ return( cutins.ContainsKey( name + cAddCutInName ) ); }
	public bool IsRareCutIn( string name )		{ return( cutins.ContainsKey( name + cAddRareCutInName ) ); }
	public bool IsChain( string name )			{ return( cutins.ContainsKey( name + cAddChainName ) ); }
	public bool IsBg( string name )				{ return( bgs.ContainsKey( name + cAddBgName ) ); }
	public bool IsGimmick( string name )		{ return( gimmicks.ContainsKey( name + cAddGimmickName ) ); }

	// キャラガチャの演出が動いてない時でロードされて無かった時に起きるで応急処置
	public SSController GetUnitSprite( string name )
	{
		// The value is returned only when the key exists and its module is non-null. Otherwise the
		// kind's Error method decides the result.
		if( units.ContainsKey( name + cAddUnitName ) ) {
			if( null != units[name + cAddUnitName] ) {
				return( units[name + cAddUnitName].root );
			}
		}
		// ErrorSprite ignores the name and returns the root of the first non-null cached unit in
		// dictionary enumeration order. It returns null if there is none.
		return( ErrorSprite( name ) );
	}
	public Texture2D GetUnitTexture( string name )
	{
		if( uTexs.ContainsKey( name + cAddTexName ) ) {
			if( null != uTexs[name + cAddTexName] ) {
				return( uTexs[name + cAddTexName].tex );
			}
		}
		// A missing unit texture yields Unity's built-in white texture rather than null.
		return( ErrorTexture( name ) );
	}
	public SSTRData GetUnitAnimation( string name )
	{
		if( uAnims.ContainsKey( name + cAddAnimName ) ) {
			if( null != uAnims[name + cAddAnimName] ) {
				return( uAnims[name + cAddAnimName].anim );
			}
		}
		return( ErrorAnimation( name ) );
	}
	public SSController GetEffect( string name )
	{
		if( effects.ContainsKey( name + cAddEfName ) ) {
			if( null != effects[name + cAddEfName] ) {
				return( effects[name + cAddEfName].root );
			}
		}
		return( ErrorEffect( name ) );
	}
	public Texture2D GetCutIn( string name )
	{
		if( cutins.ContainsKey( name + cAddCutInName ) ) {
			if( null != cutins[name + cAddCutInName] ) {
				return( cutins[name + cAddCutInName].tex );
			}
		}
		return( ErrorCutIn( name ) );
	}
	public Texture2D GetRareCutIn( string name )
	{
		if( cutins.ContainsKey( name + cAddRareCutInName ) ) {
			if( null != cutins[name + cAddRareCutInName] ) {
				return( cutins[name + cAddRareCutInName].tex );
			}
		}
		return( ErrorRareCutIn( name ) );
	}
	public Texture2D GetChain( string name )
	{
		if( cutins.ContainsKey( name + cAddChainName ) ) {
			if( null != cutins[name + cAddChainName] ) {
				return( cutins[name + cAddChainName].tex );
			}
		}
		return( ErrorChain( name ) );
	}
	public SSController GetBg( string name )
	{
		if( bgs.ContainsKey( name + cAddBgName ) ) {
			if( null != bgs[name + cAddBgName] ) {
				return( bgs[name + cAddBgName].root );
			}
		}
		return( ErrorBg( name ) );
	}
	public SSController GetGimmick( string name )
	{
		if( gimmicks.ContainsKey( name + cAddGimmickName ) ) {
			if( null != gimmicks[name + cAddGimmickName] ) {
				return( gimmicks[name + cAddGimmickName].root );
			}
		}
		return( ErrorGimmick( name ) );
	}

	#region ERROR CALL
	/// <summary>
	/// The first cached unit found is whatever Dictionary enumeration yields first, so which unit
	/// is substituted is not tied to the requested name.
	/// </summary>
	SSController ErrorSprite( string name )
	{
		// キー未登録の場合、近似結果を渡したりする応急処置
		foreach( KeyValuePair<string, Sprite> data in units ) {
			if( null == data.Value ) {
				continue;
			}
			return( data.Value.root );
		}
		return( null );
	}
	Texture2D ErrorTexture( string name )
	{
		return( Texture2D.whiteTexture );
	}
	/// <summary>
	/// Animation, effect, cut-in, rare cut-in, chain and gimmick lookups have no fallback and
	/// return null to the caller.
	/// </summary>
	SSTRData ErrorAnimation( string name )
	{
		// NullReferenceが発生したら、知らせること
		return( null );
	}
	SSController ErrorEffect( string name )
	{
		// NullReferenceが発生したら、知らせること
		return( null );
	}
	Texture2D ErrorCutIn( string name )
	{
		// NullReferenceが発生したら、知らせること
		return( null );
	}
	Texture2D ErrorRareCutIn( string name )
	{
		// NullReferenceが発生したら、知らせること
		return( null );
	}
	Texture2D ErrorChain( string name )
	{
		// NullReferenceが発生したら、知らせること
		return( null );
	}
	/// <summary>
	/// Backgrounds use the same substitution as units: the first non-null cached background root is
	/// returned, otherwise null.
	/// </summary>
	SSController ErrorBg( string name )
	{
		// 背景は、未知なので、当たっていた場合確認方法をよく考えること
		foreach( KeyValuePair<string, Sprite> data in bgs ) {
			if( null == data.Value ) {
				continue;
			}
			return( data.Value.root );
		}
		return( null );
	}
	SSController ErrorGimmick( string name )
	{
		// NullReferenceが発生したら、知らせること
		return( null );
	}
	#endregion

	// リソースインスタンスキャッシュインターフェース
	public interface Module
	{
		// 削除
		void Destroy();
		// 拡張子
		string extension { get; }
		// システムに対して合ったクラスタイプを返す
		void Set( UnityEngine.Object obj, SpriteResourceManager mng );
	}

	#region 独自クラス
	// アニメーションデータ
	public class Animation : Module
	{
		/// <summary>
		/// anim holds the SSTRData component taken from the loaded prefab by Set.
		/// </summary>
		public SSTRData		anim	= null;

		public Animation()
		{
		}

		public void Destroy()
		{
			// Free is called only when anim is a live Unity object, and the reference is then
			// dropped either way.
			if( anim ) {
				anim.Free();
			}
			anim	= null;
		}

		/// <summary>
		/// The extension becomes part of the asset name in _Load, so animations are requested as
		/// key plus ".prefab".
		/// </summary>
		public string extension { get{ return( ".prefab" ); } }
		public void Set( UnityEngine.Object obj, SpriteResourceManager mng )
		{
			anim = ( obj as GameObject ).GetComponent<SSTRData>();
		}
	}

	// テクスチャ
	public class Texture : Module
	{
		public Texture2D	tex	= null;

		public Texture()
		{
		}

		public void Destroy()
		{
			if( tex ) {
				// Resources.UnloadAsset releases the loaded texture, and the field is nulled so
				// Destroy can run again without unloading twice.
				Resources.UnloadAsset( tex );
			}
			tex	= null;
		}

		public string extension { get{ return( ".png" ); } }
		public void Set( UnityEngine.Object obj, SpriteResourceManager mng )
		{
			tex = obj as Texture2D;
		}
	}

	// スプライト
	public class Sprite : Module
	{
		// ルートプレイヤーを渡す
		public SSController	root	= null;

		SpriteResourceManager	mng	= null;

		public Sprite()
		{
		}

		public void Destroy()
		{
			if( root ) {
				root.Free();
			}
			root	= null;

			mng		= null;
		}

		public string extension { get{ return( ".prefab" ); } }
		public void Set( UnityEngine.Object obj, SpriteResourceManager mng )
		{
			// The root controller is the SSController component on the loaded prefab's GameObject.
			root = ( obj as GameObject ).GetComponent<SSController>();

			this.mng	= mng;
		}
	}

	// エフェクト
	public class Effect : Sprite
	{
		/// <summary>
		/// Effect adds nothing to Sprite. As its own type it is matched by effectType in _Load and
		/// routed to packed bundles with the effect suffix.
		/// </summary>
		public Effect()
		{
		}
	}

	// カットイン
	public class CutIn : Texture
	{
		/// <summary>
		/// CutIn behaves like Texture, but as its own type _Load sends it to packed bundles with
		/// the cut-in suffix.
		/// </summary>
		public CutIn()
		{
		}
	}

	// ギミック
	public class Gimmick : Sprite
	{
		/// <summary>
		/// Gimmick behaves like Sprite. _Load matches it by type and builds its packed-bundle path
		/// with 4 as the length argument and the gimmick suffix.
		/// </summary>
		public Gimmick()
		{
		}
	}
	#endregion
}
