/*
 * Queues asset bundle download requests and runs at most threadMax of them at a time as
 * per-request enumerators. Loaded bundles are kept in an in-memory dictionary, and per-path
 * version and CRC values are kept in PlayerPrefs. Callers go through AssetBundle.Download or
 * CleanDownload, which build a Request and pass it to Add. Add enqueues it and pumps Update once,
 * but running tasks only advance on later Update calls. A download that fails with a parsable CRC
 * mismatch records the reported CRC through Version.Set and restarts with that value. Version
 * loads its table lazily on first use, and a parse failure there wipes every stored key and raises
 * a fatal flag that IntegrityCheck acts on.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Linq;
using System.IO;


/// <summary>ファイルユーティリティ</summary>
public static class FileUtility
{
	/// <summary>同時DLスレッド数</summary>
	public static int threadMax  = 1;
	/// <summary>キュー</summary>
	public static Queue<Request>              requests = new Queue<Request>();
	/// <summary>実行中のリスト</summary>
	public static List<Request> running = new List<Request>();

	// 参照コールバック型宣言
	public delegate bool CallbackOnLocalLoad(Request request);
	public delegate void CallbackOnSuccess(Request request);
	public delegate void CallbackOnError(Request request);

	/// <summary>エラー情報クラス</summary>
	public class Error
	{
		public ErrorCode code;
		public object    arg = null;
		public string    message = string.Empty;

		/// <summary>
		/// Callbacks build this while the request still holds its WWW, because each task calls
		/// Dispose only after the callback returns; the fixed text covers a request whose WWW was
		/// already released.
		/// </summary>
		public Error(Request request)
		{
			if(request.www != null)
				message = request.www.error;
			else
				message = "www is null";

			code = request.ErrorCode;
		}
		/// <summary>
		/// Used by CleanDownload to attach the CRC recovered from the mismatch message as arg.
		/// </summary>
		public Error(Request request,object arg):this(request)
		{
			this.arg = arg;
		}
	}
	/// <summary>エラー（列挙型）</summary>
	public enum ErrorCode
	{
		None = 0,
		CRCError,
		TimeOut,
		Error,
		Null
	}

	/// <summary>
	/// ErrorCode.Error has no case of its own and falls to the default text, as does any value
	/// outside the enum.
	/// </summary>
	static public string ErrorCodeToString( ErrorCode e )
	{
		switch(e)
		{
		case FileUtility.ErrorCode.None:
			return "成功";
		case FileUtility.ErrorCode.CRCError:
			return "破損";
		case FileUtility.ErrorCode.TimeOut:
			return "タイムアウトエラー";
		case FileUtility.ErrorCode.Null:
			return "ファイルが見つからない";
		default:
			return "未分類のエラー";
		}
	}

	/// <summary>ダウンロード準備完了か</summary>
	private static bool IsReady()
	{
		// Tasks spin on this before building their URL, so requests queued before the base URL is
		// set idle frame by frame instead of failing.
		return !string.IsNullOrEmpty(NetworkManager.assetbundleURL);
	}
	/// <summary>ダウンロード元URL</summary>
	private static string GetCommonURL()
	{
		return NetworkManager.assetbundleURL;
	}

	/// <summary>更新</summary>
	public static void Update()
	{
		// Steps a snapshot of the running list, because a callback fired inside MoveNext can reach
		// Add and then this method again, which changes running while it would otherwise be
		// enumerated.
		foreach(Request _request in running.ToArray())
		{
			_request.MoveNext();
		}
		// Walks backwards so RemoveAt does not shift indices still to be visited; a request
		// restarted after a CRC error is not done and stays in the list.
		for(int i = running.Count - 1; i >= 0; i--)
		{
			if(running[i].IsDone())
			{
				running.RemoveAt(i);
			}
		}
		// Fills free slots from the queue in arrival order, so with threadMax 1 the next request
		// starts in the same Update that removes the finished one; a threadMax of zero or less
		// starts nothing.
		while(running.Count < threadMax && requests.Count > 0)
		{
			Request _next = requests.Dequeue();
			_next.Start();
			running.Add(_next);
		}
	}
	/// <summary>リクエスト追加</summary>
	private static void Add(Request request)
	{
		// Update runs at once so a free slot takes the request straight away, but Start only
		// creates the enumerator, so its first step happens on the next Update.
		requests.Enqueue(request);
		if(!IsReady())
		{
			ForceInit();
		}
		Update();
	}
	/// <summary>強制初期化</summary>
	private static void ForceInit()
	{
	}
	/// <summary>強制初期化タスク</summary>
	private static IEnumerator TaskForceInit(NetworkManager _networkManager)
	{
		// Waits for the user caching layer and then one more frame before loading the asset data
		// text and handing its deserialized array to the network manager.
		while(!UserCaching.AssetBundleCaching.isReady)
		{ yield return null; }
		yield return null;

		yield return _networkManager.StartCoroutine(SingleObject<ExternalData>.instance.abrm.LoadObfuscatedTextCoroutine(
			GameConfig.ASSET_BUNDLE_DATA_PATH,
			GameConfig.ASSET_BUNDLE_DATA_NAME,
			true, false, true,
			text => {
				_networkManager.SetAssetConvertData(StringUtil.Deserialize<AssetBundleAssetData[]>(text, true));
			},
			null));
	}
	/// <summary>強制初期化待ち</summary>
	private static void WaitForceInit()
	{
	}

	/// <summary>DL関連クラス</summary>
	public class Request
	{
		static public float s_failChangeOnSuccess;
		static public float s_failChangeOnRequest;

		/// <summary>タイムアウト(秒)</summary>
		private const float TimeOutSec = 30f;

		/// <summary>ダウンロードタイプ（enum）</summary>
		private enum TaskType
		{
			Download = 0,
			Clean    = 1,
		}
		/// <summary>DL地点パス</summary>
		private string      path = string.Empty;
		/// <summary>バージョン</summary>
		private int         version;
		/// <summary>CRCチェック</summary>
		private uint        crc;
		/// <summary>成功時のイベント</summary>
		private CallbackOnSuccess  onSuccess;
		/// <summary>失敗時のイベント</summary>
		private CallbackOnError    onError;
		/// <summary>IEnumerator?</summary>
		private IEnumerator task;
		/// <summary>DownloadTaskType</summary>
		private TaskType    taskType;

		public WWW  www;

		/// <summary>
		/// Clean constructor: it stores a CRC that differs from the given one, so the load can end
		/// in a CRC mismatch whose message reports the calculated value; no success callback is
		/// kept.
		/// </summary>
		public Request(string path,int version, uint crc, CallbackOnError onError)
		{
			taskType        = TaskType.Clean;
			this.path       = path;
			this.version    = version;
			this.crc        = CreateBrokenCRC( crc );
			this.onError    = onError;
		}
		public Request(string path,int version, uint crc, CallbackOnSuccess onSuccess, CallbackOnError onError)
		{
			taskType        = TaskType.Download;
			this.path       = path;
			this.version    = version;
			this.crc        = crc;
			this.onSuccess  = onSuccess;
			this.onError    = onError;
		}
		/// <summary>エラーコード</summary>
		public ErrorCode ErrorCode { get; set; }
		/// <summary>パス</summary>
		public string Path { get { return path + ".unity3d"; } }
		/// <summary>CRCチェック</summary>
		public uint   CRC { get { return crc; } }

		/// <summary>終了状況</summary>
		public bool IsDone()
		{
			// A running request is done only once MoveNext has cleared task; a request that was
			// never started also reads as done.
			return task == null;
		}

		/// <summary>CRCを壊す</summary>
		/// <param name="crc">CRC</param>
		private static uint CreateBrokenCRC(uint crc)
		{
			// Example: crc 1 gives 2, and any other value, including 0, gives 1, so the result
			// never equals the input.
			return crc != 1 ? 1u : 2u;
		}
		/// <summary>順次処理</summary>
		public bool MoveNext()
		{
			//TaskClean,TaskDownloadなどを実行
			if(task == null)
				return false;

			// When this returns false, the task has already called its callback and disposed its
			// WWW; the Dispose below is a second guard.
			bool _ret = task.MoveNext();
			if(!_ret)
			{
				Dispose();
				// A download that parsed a CRC mismatch restarts with the CRC that TryParseCRC
				// wrote into the field, and returns true so Update keeps it running. Clean tasks
				// set None on a parsed mismatch, so they never restart.
				if(ErrorCode == ErrorCode.CRCError)
				{
					Start();
					_ret = true;
				}
				else
				{
					//コールバック等が終わったので終了
					task = null;
				}
			}
			return _ret;
		}
		/// <summary>処理</summary>
		public void Start()
		{
			//スタート
			switch(taskType)
			{
			// Start only creates the enumerator, and nothing runs until the first MoveNext.
			case TaskType.Clean:
				task = TaskClean();
				break;
			case TaskType.Download:
			default:
				task = TaskDownload();
				break;
			}
		}
		/// <summary>後処理</summary>
		public void Dispose()
		{
			//WWWが残っていたら破棄
			if(www != null)
			{
				www.Dispose();
				www = null;
			}
		}
		/// <summary>清掃タスク</summary>
		private IEnumerator TaskClean()
		{
			ErrorCode = ErrorCode.None;
			while(false == FileUtility.IsReady())
			{ yield return null; }

			string _url = FileUtility.GetCommonURL() + Path;
			www = WWW.LoadFromCacheOrDownload(_url, version, crc);
			// The 30-second limit is measured on the real-time clock, so a paused or slowed time
			// scale does not stretch it.
			float timeLimit = Time.realtimeSinceStartup + TimeOutSec;
			while(!www.isDone)
			{
				// タイムアウト
				if (timeLimit < Time.realtimeSinceStartup)
				{
					ErrorCode = ErrorCode.TimeOut;
					break;
				}
				yield return null;
			}


			// For a clean request, a load with no error means no mismatch was reported, so it goes
			// to onError with ErrorCode.Error.
			if(string.IsNullOrEmpty(www.error) && ErrorCode != ErrorCode.TimeOut)
			{
				ErrorCode = ErrorCode.Error;
				onError(this);
			}
			// CRCエラーを解析
			else if (TryParseCRC(www.error, ref crc))
			{
				// TryParseCRC has replaced crc with the reported value, and ErrorCode None tells
				// the callback that the real CRC was found; CleanDownload passes it on as
				// Error.arg.
				ErrorCode = ErrorCode.None;
				onError(this);
			}
			else
			{
				// A timeout keeps its TimeOut code, and any other failure becomes Error.
				if(ErrorCode != ErrorCode.TimeOut)
					ErrorCode = ErrorCode.Error;
				
				onError(this);
			}

			Dispose();
		}
		/// <summary>ダウンロードタスク</summary>
		private IEnumerator TaskDownload()
		{
			// Cleared on every run, so the CRC error that caused a restart does not trigger
			// another restart unless a new mismatch is parsed.
			ErrorCode = ErrorCode.None;
			while( !FileUtility.IsReady() )
			{ yield return null; }

			//ダウンロード開始
			string _url = FileUtility.GetCommonURL() + Path;
			// After a CRC restart, crc holds the value parsed from the previous error, not the one
			// given to the constructor.
			www = WWW.LoadFromCacheOrDownload( _url, version, crc );

			float timeLimit = Time.realtimeSinceStartup + TimeOutSec;
			while( !www.isDone )
			{
				// タイムアウト
				if (timeLimit < Time.realtimeSinceStartup)
				{
					ErrorCode = ErrorCode.TimeOut;
					break;
				}
				yield return null;
			}


			// Success needs both an empty error and no timeout, so a load that timed out before
			// finishing never reaches onSuccess.
			if(string.IsNullOrEmpty(www.error) && ErrorCode != ErrorCode.TimeOut)
			{
				// ダウンロード成功
				onSuccess(this);
			}
			// CRCエラーを解析
			else if (TryParseCRC(www.error, ref crc))
			{
				// バージョン情報を書き換える
				// 強制中断
				FileUtility.Version.Set( path, version, crc );
				// This code makes MoveNext restart the download, and neither callback is called on
				// this pass.
				ErrorCode = ErrorCode.CRCError;
			}
			// エラー
			else
			{
				// Timeouts arrive here with ErrorCode TimeOut.
				onError(this);
			}

			Dispose();
		}

		#region CRCエラー解析
		private const string ERROR_CRC   = "CRC Mismatch";
		private const string INDEX_OF_CRC = "calculated";
		private const string INDEX_OF_CRC2 = "got";
		/// <summary>エラーメッセージを分解し 計算されたCRC値(16進数)を抜き取る</summary>
		private bool TryParseCRC(string error, ref uint crc)
		{
			// Only messages that contain the mismatch marker are parsed; anything else, including
			// null, returns false and leaves crc untouched.
			if (string.IsNullOrEmpty(error))
			{
				return false;
			}
			if (!error.Contains(ERROR_CRC) )
			{
				return false;
			}

			// rawEntryTextはエラーメッセージを"."(ピリオド)と","(キリ)で分解したもの
			string[] rawEntryText = error.Split(new char[] { '.', ',' });
			// The split must yield at least three pieces, because the CRC is read from the third
			// one.
			if(rawEntryText.Length < 2 + 1)
			{
				return false;
			}
			// Example: a third piece " calculated 1f" splits on spaces into "", "calculated" and
			// "1f", so rawEntry[2] is read as hex 0x1F and crc becomes 31.
			var rawEntry = rawEntryText[2].Split(new char[] { ' ' });
			if (rawEntry.Length < 2 + 1)
			{
				return false;
			}

			// A parse failure, such as non-hex text or a value above 0xFFFFFFFF, is caught and
			// returns false before crc is written.
			try
			{
				// 16進数を返還し数値を代入する
				// スペース区切りでは
				// [0]==""
				// [1]=="calculated" or "got"
				// [2]==CRC
				// となる
				crc = System.Convert.ToUInt32(rawEntry[2], 16);
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion
	}

	/// <summary>
	/// Caller-facing layer over Request: while a path is in memoryCaches, Download serves it
	/// without a request, and cache queries use the same URL that Request downloads from.
	/// </summary>
	public static class AssetBundle
	{
		/// <summary>メモリキャッシュ</summary>
		private static Dictionary<string, UnityEngine.AssetBundle> memoryCaches = new Dictionary<string, UnityEngine.AssetBundle>();

		// 参照コールバック型宣言
		public delegate void CallbackOnSuccess(UnityEngine.AssetBundle assetBundle);
		public delegate void CallbackOnError(Error error);

		public static void CleanDownload(string path, int version, uint crc, CallbackOnError onError)
		{
			// The error callback is the clean request's only outcome; arg carries req.CRC, which
			// is the parsed real CRC when ErrorCode is None.
			var request = new Request(path, version, crc, req => { onError(new Error(req, req.CRC)); });
			Add(request);
		}
		public static void Download(string path, CallbackOnSuccess onSuccess, CallbackOnError onError)
		{
			// utc時刻とcrc値から合致するローカルキャッシュを探す
			int version = Version.Get(path);
			// Paths with no stored entry get version 0 and CRC 0.
			uint crc = Version.GetCRC(path);
			Download(path, version, crc, onSuccess, onError);
		}

		/// <summary>ダウンロード</summary>
		/// <param name="path">アセットバンドルパス</param>
		/// <param name="version">バージョン番号</param>
		/// <param name="crc">CRC値</param>
		/// <param name="onSuccess">正常復帰時のコールバック</param>
		/// <param name="onError">エラー時のコールバック</param>
		public static void Download(string path, int version, uint crc, CallbackOnSuccess onSuccess, CallbackOnError onError)
		{
			// メモリにキャッシュが登録されていたらWWWを生成しない
			if (ContainsMemoryCache(path))
			{
				// Served synchronously from memory, so onSuccess runs before Download returns and
				// no request is queued.
				onSuccess(Load(path));
				return;
			}

			Request request = new Request(
				path,
				version,
				crc,
				req => {
					// ロードできるキャッシュにしてからコールバックを呼ぶ
					if (AddMemoryCache(path, req.www.assetBundle))
					{
						onSuccess(memoryCaches[path]);
					}
					else
					{
						req.ErrorCode = ErrorCode.Null;
						onError(new Error(req));
					}
				},
				req => { onError(new Error(req)); }
				);
			Add(request);
		}

		/// <summary>ロード</summary>
		/// <note>もしCatchKeyが見つからなかった場合はnullを返す</note>
		public static UnityEngine.AssetBundle Load(string path)
		{
			if (memoryCaches.ContainsKey(path))
			{
				return memoryCaches[path];
			}
			return null;
		}
		/// <summary>ファイルキャッシュの存在チェック</summary>
		public static bool ContainsFileCache(string path)
		{
			// Uses the stored version for the path, which is 0 when none is recorded.
			return ContainsFileCache(path, Version.Get(path));
		}
		/// <summary>キャッシュパス</summary>
		/// <returns>キャッシュパス</returns>
		public static string CachePath()
		{
			return FileInterface.GetCommonPath(FileInterface.FileType.Parsistent);
		}
		/// <summary>ダウンロードパスの作成</summary>
		/// <param name="path">パス</param>
		/// <returns>パス</returns>
		private static string MakeDownloadUrl(string path)
		{
			// Caching lookups use the same URL that Request builds for the download, file suffix
			// included.
			string _url = FileUtility.GetCommonURL() + path + ".unity3d";
			return _url;
		}
		/// <summary>ロードして問題ないかチェック</summary>
		/// <param name="path">パス</param>
		/// <param name="version">バージョン</param>
		/// <returns>キャッシュの存在チェック</returns>
		public static bool MarkAsUsedCache(string path, int version)
		{
			// ファイルキャッシュが保存されているかチェック
			if (!ContainsFileCache(path, version))
				return false;

			// Returns false without touching Unity's cache when the entry is absent.
			string _url = MakeDownloadUrl(path);
			return UnityEngine.Caching.MarkAsUsed(_url, version);
		}
		/// <summary>ロードして問題ないかチェック</summary>
		/// <param name="path">パス</param>
		/// <param name="hash">バージョン</param>
		/// <returns>キャッシュの存在チェック</returns>
		public static bool MarkAsUsedCache(string path, Hash128 hash)
		{
			// ファイルキャッシュが保存されているかチェック
			if (!ContainsFileCache(path, hash))
				return false;

			string _url = MakeDownloadUrl(path);
			return UnityEngine.Caching.MarkAsUsed(_url, hash);
		}

		/// <summary>ファイルキャッシュの存在チェック</summary>
		/// <param name="path">パス</param>
		/// <param name="version">バージョン</param>
		/// <returns>キャッシュの存在チェック</returns>
		public static bool ContainsFileCache(string path, int version)
		{
			string _url = MakeDownloadUrl(path);

			bool isCached = UnityEngine.Caching.IsVersionCached(_url, version);
			return isCached;
		}
		/// <summary>ファイルキャッシュの存在チェック</summary>
		/// <param name="path">パス</param>
		/// <param name="hash">バージョン</param>
		/// <returns>キャッシュの存在チェック</returns>
		public static bool ContainsFileCache(string path, Hash128 hash)
		{
			string _url = MakeDownloadUrl(path);

			bool isCached = UnityEngine.Caching.IsVersionCached(_url, hash);
			return isCached;
		}

		/// <summary>メモリキャッシュの生成</summary>
		/// <param name="path">パス</param>
		/// <param name="asset">アセットバンドル</param>
		/// <returns>正常に生成出来たか(falseの場合、同パスのデータが既に存在する場合など)</returns>
		public static bool AddMemoryCache(string path, UnityEngine.AssetBundle asset)
		{
			// Duplicates are refused rather than overwritten, so Load keeps returning the first
			// bundle stored for a path.
			if (ContainsMemoryCache(path))
			{
				return false;
			}
			if (asset == null)
			{
				return false;
			}
			memoryCaches.Add(path, asset);
			return true;
		}

		/// <summary>メモリキャッシュの存在チェック</summary>
		/// <param name="path">パス</param>
		/// <returns>キャッシュが存在するか</returns>
		public static bool ContainsMemoryCache(string path)
		{
			return memoryCaches.ContainsKey(path);
		}

		/// <summary>キャッシュ削除 (ファイルキャッシュ)
		/// <para>ファイルキャッシュを削除する場合は　UnityEngine.Caching.CleanCache()</para>
		/// </summary>
		public static void DestroyAllFileCache()
		{
			UnityEngine.Caching.CleanCache();
		}
		/// <summary>キャッシュ削除 (ファイルキャッシュ＋バージョン情報)</summary>
		public static void DestroyAllCache()
		{
			// Clears Unity's bundle cache first and then every version key, which leaves an empty
			// version table.
			DestroyAllFileCache();
			Version.DestroyAllFileCache();
		}

		/// <summary>キャッシュ削除 (メモリキャッシュ)</summary>
		public static void DestroyAllMemoryCache(bool unloadAllLoadedObjects)
		{
			if(false == memoryCaches.Keys.Any()) return;

			//consoleでdicを削除すると同時にアクセスされて落ちるので
			List<string> keys = new List<string>();
			// Keys are copied first because DestroyMemoryCache removes entries, and removing from
			// a dictionary while enumerating its keys throws.
			foreach (var key in memoryCaches.Keys){ keys.Add(key); }
			foreach (var key in keys)
			{
				DestroyMemoryCache(key, unloadAllLoadedObjects);
			}
		}
		/// <summary>キャッシュ削除 (メモリキャッシュ)</summary>
		/// <param name="path">ディレクトリパス</param>
		public static void DestroyMemoryCache(string path, bool unloadAllLoadedObjects)
		{
			if (memoryCaches.ContainsKey(path))
			{
				// Null entries are removed without being unloaded.
				if (memoryCaches[path] != null)
				{
					// Unload releases the bundle, and unloadAllLoadedObjects decides whether
					// objects already loaded from it are destroyed as well; DestroyImmediate with
					// allowDestroyingAssets true then destroys the bundle object itself.
					memoryCaches[path].Unload(unloadAllLoadedObjects);
					Object.DestroyImmediate(memoryCaches[path], true);
				}
				memoryCaches.Remove(path);
			}
		}
	}


	/// <summary>バージョン情報</summary>
	public struct	AssetInfo
	{
		/// <summary>utc</summary>
		public int  utc;
		/// <summary>crc値</summary>
		public uint crc;

		public AssetInfo(int utc, uint crc)
		{
			this.utc = utc;
			this.crc = crc;
		}
		/// <summary>バージョン情報の更新</summary>
		public bool IsUpdate(int utc, uint crc)
		{
			// True when either value differs. Example: stored (100, 5) against (100, 6) gives
			// true, and against (100, 5) gives false.
			return !(this.utc == utc && this.crc == crc);
		}
	}
	/// <summary>バージョン情報の自動保存</summary>
	private static bool enabledAutoSave = true;
	/// <summary>バージョン情報管理辞書</summary>
	private static SortedDictionary<string, AssetInfo> versionInfo = null;
	/// <summary>
	/// Stores per-path utc and CRC as tab-separated lines under one PlayerPrefs key, with separate
	/// keys for a UTC stamp, a fatal marker and a validation time. Init loads the table on first
	/// access, and each change rewrites it in full while auto-save is on.
	/// </summary>
	public static class Version
	{
		/// <summary>
		/// クライアントキャッシュ不良でも強行できる値(10メガ)
		/// 機種固有情報が取れない場合 UnityEngine.Caching.spaceFreeが20971520(20メガ)になることがある
		/// </summary>
		private const long MINIMUM_CACHING = 10485760L;
		/// <summary>定期検証の間隔(秒)</summary>
		private const int TICK_VALIDATE = 604800;		// 一週間

		/// <summary>パス</summary>
		private const string c_pathDir = "Version";

		/// <summary>バージョンアクセサ</summary>
		private static readonly VersionAccessor[] accessor = 
		{
			new VersionAccessor( "Version/UTC",      (int)FileInterface.FileType.Parsistent ),
			new VersionAccessor( "Version/Info",     (int)FileInterface.FileType.Parsistent ),
			new VersionAccessor( "Version/FATAL",    (int)FileInterface.FileType.Parsistent ),
			new VersionAccessor( "Version/Validate", (int)FileInterface.FileType.Parsistent ),
		};
		/// <summary>バージョンアクセサタイプ</summary>
		public enum Type
		{
			/// <summary>
			/// These values index the accessor array, so its order must stay UTC, Info, FATAL,
			/// Validate; Max equals its length of four.
			/// </summary>
			Utc = 0,
			Ver,
			Fatal,
			Validate,

			Max,
		}
		/// <summary>内部使用クラス</summary>
		public class VersionAccessor
		{
			private VersionAccessor() { }
			/// <summary>コンストラクタ</summary>
			/// <param name="_path">パス</param>
			/// <param name="_type">アクセスタイプ</param>
			public VersionAccessor( string _path, int _type )
			{
				path       = _path;
				accessPath = (FileInterface.FileType)_type;
			}

			/// <summary>パス</summary>
			private string path       { get; set; }
			/// <summary>アクセスパス</summary>
			private FileInterface.FileType accessPath { get; set; }

			/// <summary>存在チェック</summary>
			public bool Contains()
			{
				// Storage goes through PlayerPrefs with path as the key.
				return FileInterface.ContainsPrefs( path );
			}
			/// <summary>保存</summary>
			/// <param name="text">テキスト</param>
			public void Save(string text)
			{
				FileInterface.SaveTextPrefs(path,text);
			}
			/// <summary>ロード</summary>
			public string Load()
			{
				return FileInterface.LoadTextPrefs(path);
			}
			/// <summary>削除</summary>
			public void Delete()
			{
				FileInterface.DeletePrefs(path);
			}
		}
		/// <summary>アクセサ取得</summary>
		/// <param name="type">バージョンタイプ</param>
		public static VersionAccessor Get(Type type)
		{
			return accessor[(int)type];
		}

		/// <summary>UTC取得</summary>
		public static int GetUTC()
		{
			VersionAccessor _accessor = Get(Type.Utc);
			if(_accessor.Contains())
			{
				// Stored text that does not parse yields 0, the same as a missing key.
				return ParseUtil.Int.SafeParse( _accessor.Load(), 0 );
			}
			return 0;
		}

		/// <summary>検証時刻取得</summary>
		public static int GetValidate()
		{
			VersionAccessor _accessor = Get(Type.Validate);
			if(_accessor.Contains())
			{
				return ParseUtil.Int.SafeParse( _accessor.Load(), 0 );
			}
			return 0;
		}
		/// <summary>検証時刻リセット</summary>
		public static void ResetValidate()
		{
			VersionAccessor _accessor = Get(Type.Validate);
			_accessor.Delete();
		}
		/// <summary>検証時刻を記録</summary>
		public static void SetValidate()
		{
			VersionAccessor _accessor = Get(Type.Validate);
			// Stores the current TimeUtility time as decimal text.
			_accessor.Save(TimeUtility.GetNowTime().ToString());
		}

		/// <summary>時限か？</summary>
		public static bool IsNeedValidate()
		{
			// TICK_VALIDATE is 7 × 24 × 3600 seconds. Example: validated at 1000 and now 606000
			// gives 605000, which is above 604800 and so true. With no record, GetValidate returns
			// 0 and the gap is the whole current time value.
			int _limit = TimeUtility.GetNowTime() - GetValidate();
			return _limit > TICK_VALIDATE;
		}

		/// <summary>整合性チェック</summary>
		public static int IntegrityCheck()
		{
			//重要な操作はここで一つもやらないこと.
			//起動遅延の原因になる.

			// 統合性チェック
			Polling();

			// 強制フラグチェック
			if(GetFatal())
			{
				// Polling has just run Init, so a table that failed to parse has already set the
				// flag and is caught in this same call. The wipe also deletes the fatal key, so
				// the next check proceeds normally.
				FileUtility.AssetBundle.DestroyAllCache();
				return 0;
			}
			// 容量チェック
			if(!IntegrityCheckCache())
			{
				return 0;
			}
			// バージョン情報
			if(!IntegrityCheckVersionInfo())
			{
				return 0;
			}

			// Every failed check returns 0; otherwise this is the stored UTC, which is itself 0
			// when never set.
			return GetUTC();
		}
		/// <summary>キャッシュ(通信データ＋バージョン)の整合性チェック</summary>
		private static bool IntegrityCheckCache()
		{
			// MINIMUM_CACHING is 10 MiB, or 10 × 1024 × 1024 bytes. Example: 5 MiB occupied with
			// 30 MiB free fails, while 12 MiB occupied passes whatever the free space.
			if(Caching.spaceOccupied < MINIMUM_CACHING && Caching.spaceFree >= (MINIMUM_CACHING * 2))
			{
				return false;
			}
			return true;
		}
		/// <summary>バージョン情報の整合性チェック</summary>
		private static bool IntegrityCheckVersionInfo()
		{
			VersionAccessor _file = Get(Type.Ver);
			// Only the presence of the table key counts; its content is not parsed here.
			return _file.Contains();
		}

		/// <summary>UTC時計を戻す</summary>
		public static void ResetUTC()
		{
			VersionAccessor _accessor = Get(Type.Utc);
			_accessor.Delete();
		}
		/// <summary>UTC時計を進める</summary>
		public static void SetUTC(int utc)
		{
			VersionAccessor _accessor = Get(Type.Utc);
			_accessor.Save(utc.ToString());
		}

		/// <summary>フェータルフラグ取得</summary>
		public static bool GetFatal()
		{
			VersionAccessor _file = Get(Type.Fatal);
			// Only the key's presence matters; the stored text is not read.
			bool _ret = _file.Contains();

			return _ret;
		}
		public static void SetFatal(bool isFatal, string fatalInfo)
		{
			VersionAccessor _file = Get(Type.Fatal);
			if (isFatal)
			{
				_file.Save(fatalInfo);
			}
			else
			{
				_file.Delete();
			}
		}

		/// <summary>セットアップ</summary>
		private static void Init()
		{
			// Runs only while the table is null. Load replaces the new table at once with what
			// PlayerPrefs holds.
			if(versionInfo == null)
			{
				versionInfo = new SortedDictionary<string, AssetInfo>();
				Load();
			}
		}
		/// <summary>
		/// バージョン情報書き換え
		/// リソース情報
		/// </summary>
		/// <param name="path">ファイルパス</param>
		/// <param name="version">バージョン</param>
		/// <param name="crc">crc値</param>
		public static void Set(string path, int version, uint crc)
		{
			Init();
			// Writes and saves only for a new path or a changed pair, so repeating the same values
			// causes no PlayerPrefs write.
			if (!versionInfo.ContainsKey(path) || versionInfo[path].IsUpdate(version, crc))
			{
				versionInfo[path] = new AssetInfo(version, crc);
				if (enabledAutoSave)
				{
					Save();
				}
			}
		}
		/// <summary>バージョン取得utcを返す</summary>
		public static int Get(string path)
		{
			Init();
			// Unknown paths yield 0.
			return versionInfo.ContainsKey(path) ? versionInfo[path].utc : 0;
		}
		/// <summary>バージョン情報の存在チェック</summary>
		public static bool Contains(string path)
		{
			Init();
			return versionInfo.ContainsKey(path);
		}
		/// <summary>バージョン取得crc値を返す</summary>
		public static uint GetCRC(string path)
		{
			Init();
			return versionInfo.ContainsKey(path) ? versionInfo[path].crc : 0u;
		}
		/// <summary>バージョン情報の自動保存を行うか</summary>
		/// <param name="enable">自動保存を有効にするか(true:する, false:しない)</param>
		public static void EnableAutoSave(bool enable)
		{
			enabledAutoSave = enable;
			// Turning auto-save back on saves at once, so changes made while it was off get
			// written.
			if (enabledAutoSave)
			{
				Save();
			}
		}
		/// <summary>
		/// バージョン情報書き出し
		/// ※条件：ローカル保存はデバイスの安全性にかかわる
		/// ※原則：ローカル保存はあくまで補助
		/// </summary>
		public static void Save()
		{
			// Each entry becomes a line of path, utc and crc joined by tabs, such as
			// a/b\t1500\t42, in path order because the dictionary is sorted. Trailing newline
			// characters are trimmed before storing.
			if (versionInfo == null)
			{
				Load();
			}

			//変換バッファ確保
			StringBuilder _buildString = CYSAREX.Utility.getBuilderInstance();
			//全件処理
			foreach (KeyValuePair<string, AssetInfo> info in versionInfo)
			{
				//保存
				_buildString.AppendLine(string.Format("{0}\t{1}\t{2}", info.Key, info.Value.utc, info.Value.crc));
			}

			//保存
			VersionAccessor _accessor = Get(Type.Ver);
			//末行の改行を潰しておく.(レガシーとの兼ね合いもある)
			_accessor.Save(_buildString.ToString().TrimEnd(new char[] { '\n' }));
		}

		/// <summary>
		/// バージョン情報読み込み
		/// </summary>
		private static bool Load()
		{
			// Starts from an empty table; a missing key leaves it empty and returns true.
			versionInfo = new SortedDictionary<string, AssetInfo>();

			VersionAccessor _accessor = Get(Type.Ver);
			if(!_accessor.Contains()) return true;
			string text = _accessor.Load();
			try
			{
				string[] _lines = text.Split('\n');
				foreach(string line in _lines)
				{
					string[] _token = line.Split('\t');
					uint _crc = 0;
					switch(_token.Length)
					{
					// Two tokens (path and utc) are accepted with CRC 0, and three add the CRC;
					// any other count, including an empty line, aborts the whole load.
					case 2:
					case 3:
						if(_token.Length >= 3)
						{
							_crc = uint.Parse(_token[2]);
						}
						break;
					default:
						throw new System.Exception("error token cnt");
					}

					int _utc = int.Parse(_token[1]);
					// A repeated path throws from Add and is handled like any other parse failure.
					versionInfo.Add(_token[0], new AssetInfo(_utc, _crc));
				}

				return true;
			}
			catch(System.Exception)
			{
				// ローカルキャッシュを全て破棄する
				DestroyAllFileCache();
				// The wipe deletes every version key and reloads an empty table, so no partly
				// parsed entries remain. The fatal flag is written after the wipe so it survives,
				// and IntegrityCheck then clears Unity's cache.
				SetFatal(true, "fatal timestamp error");

				return false;
			}
		}
		/// <summary>ファイルキャッシュを削除する場合は　UnityEngine.Caching.CleanCache()</summary>
		public static void DestroyAllFileCache()
		{
			// タイムスタンプのローカルキャッシュを破棄する
			foreach (VersionAccessor iterator in accessor)
			{
				// Deletes all four keys, including the fatal and validation ones; the Load that
				// follows yields an empty table because the table key is gone.
				iterator.Delete();
			}
			// バージョン情報再フェッチ
			Load();
		}
		/// <summary>バージョン情報の整合性チェック</summary>
		public static void Polling()
		{
			// Only makes sure the table is loaded; a parse failure shows up as the fatal flag.
			Init();
		}
	}

	/// <summary>ファイルサブルーチン</summary>
	internal static class FileInterface
	{
		public enum FileType
		{
			Parsistent = 0,
			Cache,
		}
		private static string GetCachePath()
		{
			return Application.temporaryCachePath + "/NRBCache";
		}
		private static string GetPersistentDataPath()
		{
			return Application.persistentDataPath + "/NRBCache";
		}

		public static string GetCommonPath(FileType type)
		{
			switch (type)
			{
			case FileType.Parsistent:
				return GetPersistentDataPath();
			case FileType.Cache:
				return GetCachePath();
			default:
				// Unknown types give an empty string.
				return string.Empty;
			}
		}

		/// <summary>ファイル存在チェック</summary>
		public static bool ContainsPrefs( string path )
		{
			return PlayerPrefs.HasKey(path);
		}
		/// <summary>ファイル削除</summary>
		public static void DeletePrefs( string path )
		{
			// Deleting a missing key does nothing.
			if(!ContainsPrefs(path)) return;
			PlayerPrefs.DeleteKey(path);
		}
		/// <summary>テキスト保存</summary>
		public static void SaveTextPrefs( string key, string text )
		{
			PlayerPrefs.SetString(key, text);
		}
		/// <summary>テキストロード</summary>
		public static string LoadTextPrefs( string path )
		{
			if(!ContainsPrefs(path))
			{
				// A missing key returns null instead of PlayerPrefs.GetString's empty default.
				return null;
			}
			return PlayerPrefs.GetString(path);
		}
	}
}
