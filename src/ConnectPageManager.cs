/*
 * Runs the connect scene. After common initialisation and a fade-out, a private connecting page
 * makes one server request per step, in a fixed order, and then sends the player to the next
 * scene. If the server asks for player info, the registration page collects a name and sends it.
 * After a successful registration the same step chain runs again and ends on a confirmation page.
 * That page's OK button starts either the first in-app battle or the downloader scene. The step
 * chain and the button handlers share dataPagePlayerConfirmation.isPlayerRegist, which decides
 * where the chain ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;
using ExitGames.Client.MultiplayCode;

public class ConnectPageManager : ManagerPageBase
{
	public Transform rootPageConnecting;
	[SPEvent.Tooltip("プレイヤー新規登録画面")]
	public Transform rootPagePlayerRegist;
	[SPEvent.Tooltip("プレイヤー新規登録確認画面")]
	public Transform rootPagePlayerConfirmation;


	/// <summary>
	/// Set in Start. The registration callback uses it to restart the step chain.
	/// </summary>
	private ConnectPageConnecting pageConnecting;

	/// <summary>
	///	プレイヤー新規登録画面
	/// </summary>
	public UIInput playerRegistNameInput;
	public UILabel playerRegistNameLabel;
	// プレイヤー名入力エリアのセットアップ
	public void OnSubmitPlayerRegist()
	{
		// Normalises the field as typed. An empty value becomes the default name from the language
		// data. A longer value is cut to 8 characters, so "ABCDEFGHIJ" becomes "ABCDEFGH".
		// Whitespace is not removed here.
		var playerName = playerRegistNameInput.value;
		if(playerName.Length <= 0)
		{
			playerRegistNameInput.value = ed.GetLanguageData("NARUTO");	
		}
		else if ( playerName.Length > 8 )
		{
			playerRegistNameInput.value = playerName.Substring(0, 8);
		}
	}
	// プレイヤー名入力エリアクリック
	public void OnClickPlayerRegist()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);
		
		// 必要な設定が入力されているか
		// スペース除去
		var spaceCharacters = new [] { " ", "　", "\t", "\r", "\n"};
		// Half-width spaces, full-width spaces, tabs, CR and LF are all removed before the length
		// checks. So " A B " becomes "AB", and an entry made only of spaces counts as empty.
		var inputData = this.playerRegistNameInput.value;
		foreach( var spaceCharacter in spaceCharacters ) { inputData = inputData.Replace(spaceCharacter, string.Empty); }

		// 空入力にリセットをかける
		if(inputData.Length <= 0)
		{
			this.playerRegistNameInput.value = ed.GetLanguageData("NARUTO");	
			this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NameInputError, (closeDialog) =>
			{
				closeDialog();
			});
			return;
		}
		else if ( inputData.Length > 8 )
		{
			// Only the stripped copy is cut. The input field keeps its text, and the request
			// carries at most 8 characters.
			inputData = inputData.Substring(0, 8);
		}
		// NGワードが含まれている場合は警告ダイアログを表示する
		if( SingleObject<ResourceManager>.instance.IsNgWord(ed.language.ToString(), inputData) )
		{
			this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NameInputError, (closeDialog) =>
			{
				closeDialog();
			});
			return;
		}

		// プレイヤー登録通信を投げる
		nm.Regist(inputData, (res) =>
		{
			// Only OK continues the connect flow. Every other status ends at a dialog.
			switch ((StatusCode)res.status_code)
			{
				case StatusCode.OK:
					// Setting isPlayerRegist sends the End step to the confirmation page. Play
					// resumes at Auth, because a RequiredPlayerInfo reply never advanced the step,
					// so authentication runs again for the new player.
					this.dataPagePlayerConfirmation.isPlayerRegist = true;
					this.ed.userInfo.Reset();
					this.pageConnecting.Play();
					return;	//処理終了

				// ダイアログを出して戻る
				case StatusCode.ContainedNgwordPlayerName:
					this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NameInputError, (closeDialog) =>
					{
						closeDialog();
					});
					return;	//処理終了

				case StatusCode.ServiceUnavailablePlayerRegist:
					// When registration is under maintenance, the title scene loads after the
					// dialog is closed.
					this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance, (closeDialog) =>
					{
						closeDialog();
						this.sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title);
					});
					return;	//処理終了
				
				// 上記以外はリトライのダイアログ
				default:
					this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
					{
						dialogYes();
						// ブートシーンに移動して再処理。 
						SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
					});
					return;	//処理終了
			}
		});
	}

	// プレイヤー新規登録確認画面のOKボタン
	public void OnClickPlayerConfirmationOK()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT,SingleObject<ExternalData>.instance.getSEVolume);

		// Follows the same routing as the non-registration branches of the End step.
		if (this.ed.IsInAppFirstBattle)
		{
			// The connecting indicator is closed and reopened between the settings download and
			// the master-data load. The scene changes only inside the second callback, after
			// interrupted-battle data is destroyed and the in-app game is set up.
			this.cm.ConnectOpen();
			SingleObject<InAppGameManager>.instance.FirstPlaySettingDownload(()=>
			{
				this.cm.ConnectClose();
				this.cm.ConnectOpen();
				SingleObject<InAppGameManager>.instance.LoadFirstPlayMasterData(()=>
				{
					this.cm.ConnectClose();
					BattleInterruptedData.Destroy();
					SingleObject<InAppGameManager>.instance.SetUpInAppGame();
					this.sm.LoadScene(SceneList.SceneBattleLoader, TransitMode.BattleLoader_PageTop);
				});
			});
		}
		else
		{
			this.sm.LoadScene(SceneList.SceneDownLoader, TransitMode.DownLoader_DownLoader);
		}
	}

	/// <summary>
	///	プレイヤー新規登録確認画面
	/// </summary>
	[Serializable]
	public class DataPagePlayerConfirmation
	{
		/// <summary>
		/// Set true only by a successful registration response, and read when the chain reaches
		/// End.
		/// </summary>
		public bool isPlayerRegist;
		public UILabel playerNameLabel;
		public UILabel playerIdLabel;
		public UILabel secretCodeLabel;

		/// <summary>
		/// PagePlayerConfirmation.Start calls this with the player's name, public id and secret
		/// code.
		/// </summary>
		public void SetLabelData(string _playerName, string _playerId, string _secretCode)
		{
			this.playerNameLabel.text = _playerName;
			this.playerIdLabel.text = _playerId;
			this.secretCodeLabel.text = _secretCode;
		}
	}
	public DataPagePlayerConfirmation dataPagePlayerConfirmation;

	private IEnumerator Start()
	{

		// Checks once per frame, so the pages are built only after common initialisation has
		// finished.
		while ( ! SceneManager.isInitializeCommon ){ yield return null; }

		// The instance is kept in pageConnecting so that OnClickPlayerRegist can call Play on it.
		this.pages.AddPage(this.pageConnecting = new ConnectPageConnecting(this, rootPageConnecting));

		this.pages.AddPage(new PagePlayerRegist(this, rootPagePlayerRegist));
		this.pages.AddPage(new PagePlayerConfirmation(this, rootPagePlayerConfirmation));

		// The step chain starts, and isReady is set, only after the scene fade-out completes.
		this.cm.SceneFadeOut(() =>
		{
			// 接続開始
			this.pageConnecting.Play();
			// 準備完了
			this.isReady = true;
		});
	}

	public override void Awake()
	{
		base.Awake();
		// Runs after base.Awake to bind this manager to the connect scene.
		this.SetParam(SceneList.SceneConnect);
	}

	void OnEnable()
	{

	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Drives the connect steps as a chain. ConnectByType starts the request for the current type.
	/// A step that succeeds calls Next, which adds one to type and dispatches again. End routes on
	/// to the next scene, and a failing step leaves the chain where it is.
	/// </summary>
	private class ConnectPageConnecting : PageBase
	{

		DataPagePlayerConfirmation dataPlayerConfirmation { get { return this.copm.dataPagePlayerConfirmation; } }

		public enum Type
		{
			Auth = 0,
			Player = 1,
			Date = 2,			// 日付系
			Mail = 3,
			Achievement = 4,
			LeagueTitleReward = 5,	// リーグ勝利成功報酬
			LeagueTop = 6,	// リーグTop
			LeagueRecordSeason = 7,
			UnloadAsset = 8,
			Publish = 9,
			PhotonStart = 10,
			End = 11,
		}

		/// <summary>
		/// Starts at Auth (0) and is never reset. Play therefore resumes from wherever the chain
		/// stopped.
		/// </summary>
		private Type _type;
		public Type type
		{
			set { this._type = value; }
			get { return this._type; }
		}

		private System.Action onStart = null;

		public ConnectPageConnecting(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{

		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			//Stable2.20.101 半端に接続されているエラーについてトラップ処理追加
			return ( transitMode == TransitMode.Connect_Connecting || TransitMode.Connect_DateConnecting == transitMode );
		}

		public void Connect()
		{
			this.onStart();
		}
		/// <summary>
		/// OK advances the chain. RequiredPlayerInfo resets the user and external data and shows
		/// the registration page without advancing. Any other status shows a retry dialog that
		/// reloads the boot scene, but only when a CommonManager instance exists; otherwise nothing
		/// further happens.
		/// </summary>
		private void AuthOnStart()
		{
			this.mpb.nm.Auth((res) =>
			{
				switch ((StatusCode)res.status_code)
				{
					case StatusCode.OK:
						// 正常終了
						this.Next();
						break;
					case StatusCode.RequiredPlayerInfo:
						// プレイヤー登録画面遷移
						mpb.ed.userInfo.Reset();
						mpb.ed.RestartExternalDataInfo();
						this.mpb.sm.TransitTo(TransitMode.Connect_PlayerRegist, false, false);
						break;
					default:
						if (SingleObject<CommonManager>.isInstance)
						{
							// 接続エラー
							this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
							{
								dialogYes();
								// ブートシーンに移動して再処理。
								SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
							});
						}
						break;
				}
			});
		}
		private void PlayerOnStart()
		{
			// In date-connecting mode outside the tutorial, the Date request runs first and the
			// Player request only after Date is accepted. The chain advances only when both
			// statuses pass IsConflictResponseOk.
			if (this.mpb.transitMode == TransitMode.Connect_DateConnecting && !SingleObject<TutorialManager>.instance.isTutorialPlay)
			{
				this.mpb.nm.Date((res_date) =>
				{
					if (NetworkManager.IsConflictResponseOk((StatusCode)res_date.status_code))
					{
						this.mpb.nm.Player((res_player) =>
						{
							if (NetworkManager.IsConflictResponseOk((StatusCode)res_player.status_code))
							{
								this.Next();
							}
						});
					}
				});
				return;
			}
			// In every other case only the player request is made.
			this.mpb.nm.Player((res) =>
			{
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
				{
					this.Next();
				}
			});
		}
		private void PublishOnStart()
		{
			// OK advances the chain. ServiceUnavailableTransfer shows the maintenance dialog and
			// then loads the boot scene. Any other status shows the retry dialog.
			this.mpb.nm.Publish((res) =>
			{
				switch ((StatusCode)res.status_code)
				{
					case StatusCode.OK:
						// 正常終了
						this.Next();
						break;
					case StatusCode.ServiceUnavailableTransfer:
						this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance, (closeDialog) =>
						{
							closeDialog();
							this.mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
						});
						break;
					default:
						this.cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (dialogYes) =>
						{
							dialogYes();
							// ブートシーンに移動して再処理。
							SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
						});
						break;
				}
			});
		}
		private void DateOnStart()
		{
			// During tutorial play no date request is sent and the chain advances at once.
			if (SingleObject<TutorialManager>.instance.isTutorialPlay)
			{
				Next();
				return;
			}
			this.mpb.nm.Date((res) =>
			{
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
				{
					this.Next();
				}
			});
		}
		private void MailOnStart()
		{
			this.mpb.nm.Mail((res) =>
			{
				// As with the other fetch steps, the chain advances only when IsConflictResponseOk
				// accepts the status.
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
				{
					this.Next();
				}
			});
		}
		private void AchievementOnStart()
		{
			this.mpb.nm.AchievementList((res) =>
			{
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
				{
					this.Next();
				}
			});
		}
		private void LeagueTitleRewardOnStart()
		{
			// The reward check is skipped during the tutorial and when there is no opponent data.
			// It is also skipped while the preliminaries have not ended, unless the opponent data
			// is flagged for reset.
			if (SingleObject<TutorialManager>.instance.isTutorialPlay || this.mpb.ed.opponentPlayerData == null
				|| (!this.mpb.ed.isEndPrelim && this.mpb.ed.opponentPlayerData.isResetPlayerData == false))
			{
				this.Next();
				return;
			}
			
			// 旧シーズンの画面を開いたらタイトル報酬付与
			this.mpb.nm.RtPvP2CheckTitleReward((res) =>
			{
				if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
				{
					// On success, the object from Clone gets the open league cycle id and is
					// stored back. Only after that is the season matching point changed.
					var _opponentPlayerData = this.mpb.ed.opponentPlayerData.Clone;
					_opponentPlayerData.cycleId = mpb.ed.getOpenLeagueCycleId;
					mpb.ed.opponentPlayerData  = _opponentPlayerData;
					
					mpb.ed.ChangeSeasonLeagueMatchingPoint();
					
					this.Next();
				}
			});
		}
		private void LeagueTopOnStart()
		{
			{
				uint round_no = mpb.ed.getOpenLeagueCycleId;
				if (round_no > 0)
				{
					// 既に接続中の場合は一旦クローズして再接続
					this.cm.ConnectClose();
					if (!mpb.ed.SetLeagueMissionData())
					{
						this.Next();
					}
					this.mpb.nm.RtPvP2TopLight(round_no, false, (res) =>
					{
						if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
						{
							this.Next();
						}
					});
				}
				else
				{
					this.Next();
				}
			}
		}
		private void LeagueRecordSeadonOnStart()
		{
			this.mpb.nm.RtPvPLogPast((res) =>
			{
				if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code, false))
				{
					this.Next();
				}
			});
		}
		private void UnloadAssetOnStart()
		{
			// Frees the downloaded banner and the temporary texture list, then advances without
			// any request.
			mpb.ed.FreeDownloadBanner();
			mpb.rm.ClearTempTextrueList();
			this.Next();
		}
		
		//Photon初期化
		public void 	PhotonStart()
		{
			// Builds the multiplayer client. It uses the app id from the asset data for the user's
			// region, the app version, an empty string, and the player's id and name.
			SingleObject<MultiplayManager>.instance.CreateClient(mpb.rm.GetRegionAssetData(mpb.ed.userInfo.region_code).photonAppId, VersionInfo.Load().Version, string.Empty, mpb.ed.getPlayerId.ToString(), mpb.ed.getPlayerName);
			this.Next();
		}
		
		private bool isDateConnecting
		{
			// True when the scene transition targets Connect_DateConnecting.
			get { return this.mpb.ed.transitParam.to == (uint)TransitMode.Connect_DateConnecting; }

		}

		public void Play()
		{
			// Shows the page for the current transition target, then starts the step held in type
			// without advancing it.
			this.mpb.TransitPage((TransitMode)this.mpb.ed.transitParam.to);
			this.ConnectByType();
		}
		public void Next()
		{
			this.mpb.TransitPage((TransitMode)this.mpb.ed.transitParam.to);
			// Each call moves one step forward, for example Mail (3) to Achievement (4).
			this.type += 1;
			// In date-connecting mode, UnloadAsset (8) plus one reaches Publish (9), which is
			// replaced by End (11). Publish and PhotonStart are therefore skipped.
			if (this.isDateConnecting && this.type == Type.Publish)
			{
				this.type = Type.End;
			}
			this.ConnectByType();
		}

		private void ConnectByType()
		{
			switch (this.type)
			{
				case Type.Auth:
					this.AuthOnStart();
					break;
				case Type.Player:
					this.PlayerOnStart();
					break;
				case Type.Date:
					this.DateOnStart();
					break;
				case Type.Mail:
					this.MailOnStart();
					break;
				// The LeagueTop and LeagueRecordSeason steps advance at once, with no request.
				case Type.LeagueTop:
					Next();
					break;
				case Type.LeagueRecordSeason:
					Next();
					break;
				case Type.UnloadAsset:
					this.UnloadAssetOnStart();
					break;
				case Type.Achievement:
					this.AchievementOnStart();
					break;
				case Type.LeagueTitleReward:
					LeagueTitleRewardOnStart();
					break;
				case Type.Publish:
					this.PublishOnStart();
					break;
				case Type.PhotonStart:
					this.PhotonStart();
					break;
				case Type.End:
					// A new registration goes to the confirmation page. A first in-app battle
					// downloads its settings and master data and then loads the battle loader. Any
					// other case goes to the downloader scene.
					if (dataPlayerConfirmation.isPlayerRegist)
					{
						this.mpb.sm.TransitTo(TransitMode.Connect_PlayerConfirmation, false, false);
					}
					else if (mpb.ed.IsInAppFirstBattle)
					{
						cm.ConnectOpen();
						SingleObject<InAppGameManager>.instance.FirstPlaySettingDownload(()=>
						{
							cm.ConnectClose();
							cm.ConnectOpen();
							SingleObject<InAppGameManager>.instance.LoadFirstPlayMasterData(()=>
							{
								cm.ConnectClose();
								BattleInterruptedData.Destroy();
								SingleObject<InAppGameManager>.instance.SetUpInAppGame();
								mpb.sm.LoadScene(SceneList.SceneBattleLoader, TransitMode.BattleLoader_PageTop);
							});
						});
					}
					else
					{
						this.mpb.sm.LoadScene(SceneList.SceneDownLoader, TransitMode.DownLoader_DownLoader);
					}

					break;
			}
		}

	}


	private class PagePlayerConfirmation : PageBase
	{
		DataPagePlayerConfirmation dataPlayerConfirmation { get { return this.copm.dataPagePlayerConfirmation; } }

		public PagePlayerConfirmation(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{

		}

		public override void Start()
		{
			base.Start();
			// Fills the confirmation labels each time this page starts.
			this.dataPlayerConfirmation.SetLabelData(mpb.ed.getPlayerName, mpb.ed.getPublicId.ToString(), mpb.ed.getSecretCode);
		}
		public override void End()
		{

		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Active only for Connect_PlayerConfirmation.
			return TransitMode.Connect_PlayerConfirmation == transitMode;
		}
	}

	private class PagePlayerRegist : PageBase
	{
		public PagePlayerRegist(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{

		}

		public override void Start()
		{
			base.Start();
		}
		public override void End()
		{

		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Active only for Connect_PlayerRegist.
			return TransitMode.Connect_PlayerRegist == transitMode;
		}
	}
}
