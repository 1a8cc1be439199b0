/*
 * Turns the server's common response data into a client-side result and the matching on-screen
 * reaction. IsRequestAction and IsStartUpRequestAction each cast the response to CommonData, set
 * the server time, map its status_code to a ResponseType plus an optional dialog callback, and
 * then dispatch on that ResponseType to open a dialog, re-authenticate, retry or do nothing. Both
 * record the outcome in prevResponseType and share isMaintenance, resuestRetryId and the stored
 * revision numbers. In the in-game path, a revision change picked up by UpdateRevision can replace
 * any status outcome with a forced data update when the current scene allows it. The static
 * Is*ResponseOk helpers return true only for OK and otherwise show a feature-specific dialog, each
 * first calling ResetConflickResponseTransitMask. GetOpenGashaStepUp builds the list of step-up
 * gashas open now and the stage each has reached.
 */
using System.Collections.Generic;
using System.Linq;
using Net;

public partial class NetworkManager : SingleObject<NetworkManager>
{
	/// <summary>
	///  2015.06.17 Script遷移
	/// </summary>
	public ResponseType IsRequestAction(
		object _data,
		System.Action retryCallback,
		System.Action exitSceneCallback,
		bool is_update_revision,
		ResponseWindowAction _windowAction = ResponseWindowAction.Dialog)
	{
		// temp carries the result out of the try block so the catch can replace it with
		// NetworkError; the null-data branch returns directly instead.
		ResponseType temp;
		try
		{
			// A null _data casts to null and is handled by the check below; an object of any other
			// type throws InvalidCastException, which the catch turns into NetworkError.
			var commonData = (CommonData)_data;
			// コモンデータの共通情報を入れる
			SetResCommonData(commonData);

			// A null response counts as a network error and returns before isMaintenance is reset
			// or any status is examined.
			if (commonData == null)
			{
				prevResponseType = ResponseType.NetworkError;
				return prevResponseType;
			}
			
			// サーバー時間をセットする
			TimeUtility.SetServerTime(commonData.date);

			// With these defaults, a status that sets no dialog type or callback reaches the
			// dispatch switch with type None and a null callback.
			var confirmDialogType = CommonManager.ConfirmDialogType.None;
			var prevStatusCode = ResponseType.Success;
			prevResponseType = prevStatusCode;
			System.Action<System.Action> callBack = null;
			// isMaintenance is cleared on every call so it reflects only this response; the
			// Maintenance dispatch later reads it to choose between the server-message dialog and
			// the generic confirm dialog.
			isMaintenance = false;

			var statusCode = (StatusCode)commonData.status_code;
			switch(statusCode)
			{
			// ビルボ転送についての設定.
			case StatusCode.TransferDenyInTutorial:
				// Reported as GameDataUpdate, so whether the dialog appears depends on
				// _windowAction in the dispatch switch.
				isMaintenance = true;
				confirmDialogType = CommonManager.ConfirmDialogType.TransferDenyInTutorial;
				prevStatusCode = ResponseType.GameDataUpdate;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					exitSceneCallback();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);	// タイトル画面へ遷移
				};
				break;
			case StatusCode.ChangeAppleJudgeEnv:

				// Appleチェック開始をリトライを初期化する
				resuestRetryId = 0;
				// Judge has no case in the dispatch switch below, so this callback is not handed
				// to any dialog here and only the result is returned.
				prevStatusCode = ResponseType.Judge;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					exitSceneCallback();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);	// タイトル画面へ遷移
				};
				break;

			case StatusCode.SuspendedAccount:
				isMaintenance = true;	// メンテ中にする
				confirmDialogType = CommonManager.ConfirmDialogType.SuspendedAccount;
				prevStatusCode = ResponseType.NetworkError;
				// Only the Dialog action gets a quit callback; for isRetry and Through callBack
				// stays null, and the NetworkError result still reaches OpenConfirmDialog in the
				// dispatch switch when CommonManager exists.
				switch (_windowAction)
				{
				case ResponseWindowAction.Dialog:
					callBack = (closeDialog) =>
					{
						closeDialog.Invoke();
						// 全画面からアプリケーションを終了
						UnityEngine.Application.Quit();
					};
					break;
				case ResponseWindowAction.isRetry:
				case ResponseWindowAction.Through:
					break;
				}
				break;
			case StatusCode.RequiredNewestVersion:
				confirmDialogType = CommonManager.ConfirmDialogType.VersionUp;
				prevStatusCode = ResponseType.NetworkError;
				// This callback never invokes closeDialog, so the version-up dialog stays open
				// after the store URL is opened.
				callBack = (closeDialog) =>
				{
					UnityEngine.Application.OpenURL(ed.getStoreURL);
				};
				break;
			case StatusCode.Unauthorized:

				// No dialog is prepared; the dispatch switch calls ReAuth for this result.
				prevStatusCode = ResponseType.Auth;
				break;
			// 時限メンテ
			case StatusCode.ServiceUnavailableShopPurchase:
			case StatusCode.ServiceUnavailableShopJewel:
			// ビルボ転送中.
			case StatusCode.ServiceUnavailableTransfer:
				// These timed-maintenance codes leave isMaintenance false, so the Maintenance
				// dispatch shows the generic Maintenance confirm dialog rather than the server's
				// dialog_message.
				isMaintenance = false;
				confirmDialogType = CommonManager.ConfirmDialogType.Maintenance;
				prevStatusCode = ResponseType.Maintenance;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					exitSceneCallback();
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);	// タイトル画面へ遷移
				};
				break;
				// チームクエスト参戦中のリクエストはサーバー側の処理最適化のために追加
			case StatusCode.ServiceUnavailableMissionMulti:
				isMaintenance = false;
				confirmDialogType = CommonManager.ConfirmDialogType.Maintenance;
				prevStatusCode = ResponseType.Maintenance;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					exitSceneCallback();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);	// タイトル画面へ遷移
				};
				break;
				// 初期化ができていないプレイヤーが操作できない状況（基本的に初回のみ）
				// ※ネットワークの復旧途中にコネクト画面から始まるパターンがあるため。
			case StatusCode.RequiredPlayerInfo:
				// On the Connect scene this code becomes ResourceError, which the dispatch
				// ignores; in any other scene it triggers the same return-to-boot data update flow
				// as Conflict.
				if (IsPlayerRegistScene())
				{
					prevStatusCode = ResponseType.ResourceError;
				}
				else
				{
					isMaintenance = true;
					confirmDialogType = CommonManager.ConfirmDialogType.GameDataUpdate;
					prevStatusCode = ResponseType.GameDataUpdate;
					callBack = (closeDialog) =>
					{
						closeDialog.Invoke();
						exitSceneCallback();
						sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);	// タイトル画面へ遷移
					};
				}
				break;
			case StatusCode.BadRequest:
				confirmDialogType = CommonManager.ConfirmDialogType.BadRequest;
				prevStatusCode = ResponseType.NetworkError;
				// BadRequest is the only status in this switch whose dialog callback retries the
				// request instead of leaving the scene.
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					// リトライ
					retryCallback.Invoke();
				};
				break;
			case StatusCode.Forbidden:
				confirmDialogType = CommonManager.ConfirmDialogType.Forbidden;
				prevStatusCode = ResponseType.NetworkError;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					exitSceneCallback();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);	// タイトル画面へ遷移
				};
				break;
			case StatusCode.OK:
				// 正常なので、リトライの回数初期化
				resuestRetryId = 0;
				// OK and ChangeAppleJudgeEnv are the only statuses in this switch that reset
				// resuestRetryId.
				prevStatusCode = ResponseType.Success;
				break;

			case StatusCode.Conflict:
				// Handled exactly like a revision-forced update: isMaintenance set, GameDataUpdate
				// dialog, then back to the boot title.
				isMaintenance = true;
				confirmDialogType = CommonManager.ConfirmDialogType.GameDataUpdate;
				prevStatusCode = ResponseType.GameDataUpdate;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					exitSceneCallback();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);	// タイトル画面へ遷移
				};
				break;
			case StatusCode.ServiceUnavailable:
				isMaintenance = true;	// メンテ中にする
				// Because isMaintenance is true, the Maintenance dispatch shows the
				// server-supplied dialog_message instead of this dialog type.
				confirmDialogType = CommonManager.ConfirmDialogType.Maintenance;
				prevStatusCode = ResponseType.Maintenance;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					exitSceneCallback();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);	// タイトル画面へ遷移
				};
				break;
			case StatusCode.MasterSettingIsNotEnough:
				isMaintenance = false;
				// IsNotEnough matches no case in the dispatch switch, so nothing is shown and only
				// the result is returned.
				prevStatusCode = ResponseType.IsNotEnough;
				break;
			default:
				// Any status code without a case becomes ResourceError, which the dispatch switch
				// passes through silently.
				prevStatusCode = ResponseType.ResourceError;
				break;
			}

			// 共通処理
			if (!SceneManager.IsExsistNowScene(SceneList.SceneBoot))
			{
				// ConnectClose runs for every status, before any dialog opens, whenever the
				// current scene is not the boot scene and CommonManager exists.
				if (SingleObject<CommonManager>.isInstance)
				{
					cm.ConnectClose();
				}
			}

			// The && order means UpdateRevision runs on every response and records new revisions
			// even when is_update_revision is false; only the forced update waits for the flag and
			// a suitable scene. When it fires it overrides the status mapping, so even an OK
			// response returns GameDataUpdate. Example: stored main_revision 5, response 6, home
			// scene, is_update_revision true gives GameDataUpdate.
			if (UpdateRevision(commonData) && CheckRevisionUpdate(is_update_revision))
			{
				isMaintenance = true;	// メンテ中にする
				confirmDialogType = CommonManager.ConfirmDialogType.GameDataUpdate;
				prevStatusCode = ResponseType.GameDataUpdate;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					exitSceneCallback();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);	// タイトル画面へ遷移
				};
			}

			// 各ステータスによって処理を変える
			switch(prevStatusCode)
			{
			// These results need no client reaction here.
			case ResponseType.Success:
			case ResponseType.ResourceError:
				break;
			// When CommonManager does not exist no dialog opens and the callback is dropped, but
			// the result is still returned.
			case ResponseType.NetworkError:
			case ResponseType.VersionUp:
				// エラーは共通表記, オフライン時は表示しない. 
				if (SingleObject<CommonManager>.isInstance)
					cm.OpenConfirmDialog(confirmDialogType, callBack);
				break;
			case ResponseType.Auth:
				// ReAuth is started and the Auth result is still returned to the caller.
				ReAuth();
				break;
			// リソース系だったらここで処理
			case ResponseType.GameDataUpdate:
				// Dialog shows the update dialog, isRetry calls retryCallback at once with no
				// dialog, and Through does nothing, leaving GameDataUpdate for the caller.
				switch (_windowAction)
				{
				case ResponseWindowAction.Dialog:
					if (SingleObject<CommonManager>.isInstance)
						cm.OpenConfirmDialog(confirmDialogType, callBack);
					break;
				case ResponseWindowAction.isRetry:
					retryCallback.Invoke();
					break;
				case ResponseWindowAction.Through:
					break;
				}
				break;
			case ResponseType.Maintenance:
				// No maintenance dialog is opened while the boot scene is current.
				if (!SceneManager.IsExsistNowScene(SceneList.SceneBoot))
				{
					if (SingleObject<CommonManager>.isInstance)
					{
						// isMaintenance reaches this point true only for ServiceUnavailable; the
						// shop, transfer and team-quest maintenance codes use the generic
						// Maintenance dialog.
						if (isMaintenance)
							cm.OpenMaintenanceDialog(commonData.dialog_message, callBack);
						else
							cm.OpenConfirmDialog(confirmDialogType, callBack);
					}
				}
				break;
			}
			// Holds the final result, including any revision override.
			prevResponseType = prevStatusCode;
			temp = prevStatusCode;
		}
		catch (System.Exception)
		{
			// Any exception from the cast or the calls above is reported as NetworkError, and
			// prevResponseType is set to match.
			prevResponseType = ResponseType.NetworkError;
			temp = ResponseType.NetworkError;
		}
		return temp;
	}

	/// <summary>
	/// 共通データの更新. trueでupdateされる.
	/// true で返却されると、revision系のフラグがたつ.
	/// </summary>
	private bool UpdateRevision(CommonData commonData)
	{
		// リビジョンの更新チェック, 0以下でなく、かつ、現リビジョンと値が違えば更新する.
		if (commonData.main_revision > 0 &&
		    commonData.main_revision != main_revision)
		{
			// A revision of 0 or less is ignored; a changed positive value is stored and its flag
			// set. Example: stored 5, response 5 leaves the flag alone; response 7 stores 7 and
			// sets the flag.
			is_update_main_revision = true;
			main_revision = commonData.main_revision;
		}
		
		if (commonData.assetbundle_revision > 0 &&
		    commonData.assetbundle_revision != assetbundle_revision)
		{
			is_update_assetbundle_revision = true;
			assetbundle_revision = commonData.assetbundle_revision;
		}
		// The flags are only set here, never cleared, so once either is true this keeps returning
		// true on later calls until something else clears them.
		return is_update_main_revision || is_update_assetbundle_revision;
	}

	public bool CheckRevisionUpdate()
	{
		// Asks the same scene question as the private overload, using the flags already recorded
		// by UpdateRevision.
		return CheckRevisionUpdate(is_update_main_revision || is_update_assetbundle_revision);
	}
	/// <summary>
	/// レビジョンの更新チェック
	/// </summary>
	/// <returns><c>true</c>, if revision update was checked, <c>false</c> otherwise.</returns>
	private bool CheckRevisionUpdate(bool is_update_revision)
	{
		// Without a pending update the scene is not checked at all.
		if (is_update_revision == false)
		{
			return false;
		}

		return IsRevisionUpdateScene();
	}

	/// <summary>
	/// レビジョンアップを行う画面のチェック
	/// </summary>
	private bool IsRevisionUpdateScene()
	{
		// A forced update is held back in the battle, battle loader, battle result, league result
		// and boot scenes and while isTutorialOpen is set; every other scene allows it.
		if (SceneManager.IsExsistNowScene(SceneList.SceneBattle)) return false;
		if (SceneManager.IsExsistNowScene(SceneList.SceneBattleResult)) return false;
		if (SceneManager.IsExsistNowScene(SceneList.SceneBattleLoader)) return false;
		if (SceneManager.IsExsistNowScene(SceneList.SceneLeagueResult)) return false;
		if (SceneManager.IsExsistNowScene(SceneList.SceneBoot)) return false;
		if (ed.isTutorialOpen) return false;
		return true;
	}

	/// <summary>
	/// Connect画面かの判別
	/// </summary>
	/// <returns><c>true</c>, if player regist scene was ised, <c>false</c> otherwise.</returns>
	private bool IsPlayerRegistScene()
	{
		// IsRequestAction uses this to treat RequiredPlayerInfo on the Connect scene as a plain
		// ResourceError.
		return SceneManager.IsExsistNowScene(SceneList.SceneConnect);
	}


	public ResponseType IsStartUpRequestOK(object _data, System.Action authCallback)
	{
		// The inner call already sets prevResponseType; this assignment keeps the same value.
		// authCallback is passed as the retry callback, so it runs when the BadRequest dialog is
		// confirmed.
		prevResponseType = IsStartUpRequestAction(_data, authCallback);
		return prevResponseType;
	}

	/// <summary>
	/// StartUp用のIsRequestAction
	/// </summary>
	public ResponseType IsStartUpRequestAction(object _data,
	                                                  System.Action retryCallback,
	                                                  ResponseWindowAction _windowAction = ResponseWindowAction.Dialog)
	{
		ResponseType temp;
		try
		{
			// Same cast and null handling as IsRequestAction, but SetResCommonData is not called
			// on this path.
			var commonData = (CommonData)_data;
			if (commonData == null)
			{
				prevResponseType = ResponseType.NetworkError;
				return prevResponseType;
			}

			// サーバー時間をセットする
			TimeUtility.SetServerTime(commonData.date);

			// networkErrorFlag marks the ResourceError codes that still show an error view; the
			// default ResourceError case leaves it false and stays silent.
			var networkErrorFlag = false;
			var prevStatusCode = ResponseType.Success;
			prevResponseType = prevStatusCode;
			System.Action<System.Action > callBack = null;
			isMaintenance = false;

			var statusCode = (StatusCode)commonData.status_code;
			switch(statusCode)
			{
			// Callbacks on this path return to boot with Boot_Retry rather than Boot_Top, except
			// BadRequest, which retries, and RequiredNewestVersion, which opens the store.
			case StatusCode.BadRequest:
				networkErrorFlag = true;
				prevStatusCode = ResponseType.ResourceError;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					// リトライ
					retryCallback.Invoke();
				};
				break;
			case StatusCode.Forbidden:
				networkErrorFlag = true;
				prevStatusCode = ResponseType.ResourceError;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					// ブート画面へ
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Retry);
				};
				break;
			case StatusCode.ChangeAppleJudgeEnv:
				// Appleチェック開始をリトライを初期化する
				resuestRetryId = 0;
				// Judge has no handling in the dispatch switch here either, so this callback is
				// not used on this path.
				prevStatusCode = ResponseType.Judge;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Retry);
				};
				break;
			case StatusCode.RequiredNewestVersion:
				networkErrorFlag = true;
				prevStatusCode = ResponseType.ResourceError;
				// As in IsRequestAction, this callback never calls closeDialog, so the error view
				// stays open after the store opens.
				callBack = (closeDialog) =>
				{
					UnityEngine.Application.OpenURL(ed.getStoreURL);
				};
				break;
			case StatusCode.OK:
				// 正常なので、リトライの回数初期化
				resuestRetryId = 0;
				prevStatusCode = ResponseType.Success;
				break;
			case StatusCode.InternalServerError:
				networkErrorFlag = true;
				prevStatusCode = ResponseType.ResourceError;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					// ブート画面へ
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Retry);
				};
				break;
			case StatusCode.ServiceUnavailable:
				isMaintenance = true;	// メンテ中にする
				// The raw status_code is what the PreCommonManager error view receives for this
				// maintenance case.
				prevStatusCode = ResponseType.Maintenance;
				callBack = (closeDialog) =>
				{
					closeDialog.Invoke();
					// ブート画面へ
					sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Retry);
				};
				break;
			default:
				prevStatusCode = ResponseType.ResourceError;
				break;
			}

			// 新しいrevision値を格納する
			if (commonData.main_revision != 0)
			{
				// Unlike UpdateRevision, any nonzero revision, negative included, is stored
				// directly and no update flag is set.
				main_revision = commonData.main_revision;
			}
			
			if (commonData.assetbundle_revision != 0)
			{
				assetbundle_revision = commonData.assetbundle_revision;
			}

			// リソースが古い場合は、新にデータがあるので強制にする.
			ResetUpdateRevision();

			// 各ステータスによって処理を変える
			switch(prevStatusCode)
			{
			case ResponseType.Success:
				// 正常処理到来 
				break;
			case ResponseType.ResourceError:
				// The error view gets a wrapper: confirming it calls callBack with a closer that
				// runs CloseNetwokError, so closeDialog inside callBack closes this view.
				if (networkErrorFlag && SingleObject<PreCommonManager>.isInstance)
					pcm.OpenNetwokError(commonData.status_code, () => {
						callBack(() => {
							pcm.CloseNetwokError();
						});
					});
				break;
			// Unlike the ResourceError branch, this one needs no networkErrorFlag; the view opens
			// whenever PreCommonManager exists.
			case ResponseType.NetworkError:
			case ResponseType.Maintenance:
			case ResponseType.VersionUp:
				// エラーは共通表記, オフライン時は表示しない. 
				if (SingleObject<PreCommonManager>.isInstance)
					pcm.OpenNetwokError(commonData.status_code, () => {
						callBack(() => {
							pcm.CloseNetwokError();
						});
					});
				break;
			case ResponseType.Judge:
				break;
			}
			prevResponseType = prevStatusCode;
			temp = prevStatusCode;
		}
		catch (System.Exception)
		{
			prevResponseType = ResponseType.NetworkError;
			temp = ResponseType.NetworkError;
		}
		return temp;
	}


	/// <summary>
	/// 通信エラー時の遷移画面を失敗前状態に戻すＵＩメソッド
	/// </summary>
	public static void ResetConflickResponseTransitMask(StatusCode _code)
	{
		// The back button is turned off only when both singletons exist and the code is listed in
		// m_resetConflickResponseTransit; every other code leaves it unchanged.
		if (SingleObject<ExternalData>.isInstance &&
			SingleObject<SceneManager>.isInstance &&
			SingleObject<ExternalData>.instance.playerParamInfo.m_resetConflickResponseTransit.Contains(_code))
			SingleObject<SceneManager>.instance.SetTransitBackButton(false);
	}

	/// <summary>
	/// 通信エラーに対してのコードＵＩメソッド
	/// </summary>
	public static bool IsConflictResponseOk(StatusCode code)
	{
		// Runs for every code, OK included, before the switch decides the outcome.
		ResetConflickResponseTransitMask(code);
			
		switch(code)
		{
		case StatusCode.OK: 				return true;
		default:
			// For any failure both reactions can fire: the CommonManager dialog and the
			// PreCommonManager error view each open when their singleton exists, and both lead to
			// the boot title. The error view receives 0, not the failing code.
			if (SingleObject<CommonManager>.isInstance)
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.None,(dialogYes) =>
				{
					dialogYes();
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);	// タイトル画面へ遷移
				});
			if (SingleObject<PreCommonManager>.isInstance)
				SingleObject<PreCommonManager>.instance.OpenNetwokError(0, () => {
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);});	// タイトル画面へ遷移
			break;
		}
		return false;
	}
	
	// StartUp用
	public static bool IsStartUpConflictResponseOk(StatusCode code)
	{
		ResetConflickResponseTransitMask(code);
		switch(code)
		{
		case StatusCode.OK: return true;
		default:
			if (SingleObject<CommonManager>.isInstance)
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.None,(dialogYes) =>
				{
					dialogYes();
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
				});
			// PreCommonManager shows nothing for BadRequest, Forbidden, RequiredNewestVersion and
			// InternalServerError, the same codes for which IsStartUpRequestAction opens its own
			// error view.
			if (SingleObject<PreCommonManager>.isInstance)
				switch(code)
				{
				case StatusCode.BadRequest:
				case StatusCode.Forbidden:
				case StatusCode.RequiredNewestVersion:
				case StatusCode.InternalServerError:
					break;
				default:
					SingleObject<PreCommonManager>.instance.OpenNetwokError(0, () => {
						SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);});	// タイトル画面へ遷移	
					break;
				}
			break;
		}
		return false;
	}
	/// <summary>
	/// ミッションに対してのコードＵＩメソッド
	/// </summary>
	public static bool IsMissionResponseOk(StatusCode code)
	{
		ResetConflickResponseTransitMask(code);
		// NotOpenMission and ClosedMission only close their dialogs; ExceedLimitedTimesMission
		// goes home and any other failure goes to the boot title.
		switch(code)
		{
		case StatusCode.OK: return true;
		// ミッション開始していないです. （他デバイスなどで完了等。
		case StatusCode.NotOpenMission:
			if (SingleObject<CommonManager>.isInstance)
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.MissionNoOpen,(closeDialogOK) =>
				{
					closeDialogOK();
				});
			break;
		// ミッション終了しています. （他デバイスなどで完了
		case StatusCode.ClosedMission:
			if (SingleObject<CommonManager>.isInstance)
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.MissionClose,(closeDialogOK) =>
				{
					closeDialogOK();
				});
			break;
		// 再挑戦不可能 
		case StatusCode.ExceedLimitedTimesMission:
			if (SingleObject<CommonManager>.isInstance)
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.ExceedLimit,(closeDialogOK) =>
				{
					closeDialogOK();
					// ホーム へ遷移
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
				});
			break;
		default:
			if (SingleObject<CommonManager>.isInstance)
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.None,(dialogYes) =>
				{
					dialogYes();
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
				});
			break;
		}
		return false;
	}
	
	/// <summary>
	/// PvPに対してのコードＵＩメソッド
	/// </summary>
	public static bool IsPvPResponseOk(StatusCode code)
	{
		ResetConflickResponseTransitMask(code);
		switch(code)
		{
		case StatusCode.OK:
			// A successful PvP response clears the PvP maintenance state that the
			// ServiceUnavailablePvp case sets.
			SingleObject<ExternalData>.instance.UpdateMaintenance(StatusCode.ServiceUnavailablePvp, false);
			return true;
		// PvPホーム画面（”ローカル通知切れ”される。）がclient localscheduler制御.
		case StatusCode.NotOpenPvp:
			if (SingleObject<CommonManager>.isInstance)
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.NoOpenPvP, (closeDialog) =>
				{
					closeDialog();
				});
			break;
		// PvPが閉じている。(クランでやって終わらなかった対策) 
		case StatusCode.ClosedPvp:
			if (SingleObject<CommonManager>.isInstance)
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.ClosePvP, (closeDialog) =>
				{
					closeDialog();
				});
			break;
		// PvPが時限メンテ中
		case StatusCode.ServiceUnavailablePvp:
			if (SingleObject<CommonManager>.isInstance)
			{
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueMaintenance, (closeDialog) =>
				{
					closeDialog();
					// ホーム へ遷移
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
					SingleObject<ExternalData>.instance.UpdateMaintenance(StatusCode.ServiceUnavailablePvp, false);
				});
				// The maintenance state is set as soon as the dialog opens and cleared only when
				// the player closes it and is sent home.
				SingleObject<ExternalData>.instance.UpdateMaintenance(StatusCode.ServiceUnavailablePvp, true);
			}
			break;
		default:
			if (SingleObject<CommonManager>.isInstance)
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.None,(dialogYes) =>
				{
					dialogYes();
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
				});
			break;
		}
		return false;
	}

	/// <summary>
	/// ガシャに対してのコードＵＩメソッド
	/// </summary>
	public static bool IsGashaResponseOk(StatusCode code, bool ticketList_state = true)
	{
		ResetConflickResponseTransitMask(code);
		switch(code)
		{
		// 公開前状態
		case StatusCode.NotOpenGasha:
			// Pre-open gashas send the player back to the gasha top once the dialog closes.
			SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.GashaNoOpen, (closeDialogOK) =>
			{
				closeDialogOK();
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top);
			});
			break;
		// 公開終了
		case StatusCode.ClosedGasha:
			SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.GashaClose, (closeDialogOK) =>
			{
				closeDialogOK();
				// ガシャへリダイレクト.
				if (ticketList_state)
				{
					// ticketList_state defaults to true; false sends the player to the ticket
					// gasha top instead.
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top);
				}
				else
				{
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.TicketGasha_Top);
				}
			});
			break;
		// Maintenance on these gasha types returns to the gasha top, while the tutorial gasha goes
		// to boot and the ticket gasha only closes the dialog.
		case StatusCode.ServiceUnavailableGashaRare:
		case StatusCode.ServiceUnavailableGashaEvent:
		case StatusCode.ServiceUnavailableGashaFriend:
		case StatusCode.ServiceUnavailableGashaStepup:
		case StatusCode.ServiceUnavailableGashaFree:
			SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance,(closeDialog) =>
			{
				closeDialog.Invoke();
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top);
			});
			break;
		case StatusCode.ServiceUnavailableGashaTutorial :
			SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance,(closeDialog) =>
			{
				closeDialog.Invoke();
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
			});
			break;
		case StatusCode.ServiceUnavailableGashaTicket :
			SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance,(closeDialog) =>
			                                                       {
				closeDialog.Invoke();
			});
			break;
		case StatusCode.OK: return true;
		default:
			if (SingleObject<CommonManager>.isInstance)
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.None,(dialogYes) =>
				{
					dialogYes();
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);	// タイトル画面へ遷移
				});
			break;
		}
		return false;
	}

	/// <summary>
	/// trueなら全キャラのチームコストが足りているのでミッションが開始できる。
	/// falseならダイアログ表示を行うのでそれ以降の処理でstatus_codeを見る必要なし
	/// </summary>
	public static bool IsTeamMissionCostResponseOk(StatusCode code)
	{
		ResetConflickResponseTransitMask(code);
		switch(code)
		{
		case StatusCode.OK:
			return true;
		case StatusCode.ExceedCharaTeamMissionCostLimit:
			// チームコスト超過。1体以上の上限超過でも出す
			int overIndex = SingleObject<ExternalData>.instance.GetTeamCostOverDeckIndex();
			// A positive overIndex is passed to the dialog as an extra argument; 0 or a negative
			// value opens it without one. Example: overIndex 2 calls the overload with 2.
			if (overIndex > 0)
			{
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.TeamCostOver,(closeDialog) =>
				{
					closeDialog();
				}, overIndex);
			}
			else
			{
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.TeamCostOver,(closeDialog) =>
				{
					closeDialog();
				});
			}
			break;
		default:
			if (SingleObject<CommonManager>.isInstance)
			{
				SingleObject<CommonManager>.instance.OpenConfirmDialog(CommonManager.ConfirmDialogType.None,(dialogYes) =>
				{
					dialogYes();
					SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
				});
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Gashas the step up.
	/// </summary>
	/// <returns>The step up.</returns>
	public List<StepupRareGashaData> GetOpenGashaStepUp()
	{
		var stepuplist = new List<StepupRareGashaData>();

		// Returns an empty list, never null, when there is no step-up data.
		if (startUpData.m_gasha_stepup == null || startUpData.m_gasha_stepup.Count < 1) return stepuplist;

		foreach (var item in startUpData.m_gasha_stepup.Values)
		{
			// 開催中のステップアップガシャかのチェック.
			if (ed.IsOpenDateTime(item.op_date, item.ed_date) == false) continue;
			
			uint gashaRareId = 0;
			ushort gashaStepupId = item.gasha_stepup_id;
			Dictionary<string, GashaUserStepupData> u_gasha_stepup = ed.userInfo.playerData.u_gasha_stepup;
			// gasha_rare_ids is a comma-separated list of rare gasha ids, one per step, indexed by
			// the player's step count below.
			string[] gashaRareIds = item.gasha_rare_ids.Split(',');

			// 中身のIDが空はありえない.
			if (gashaRareIds.Length < 1) continue;

			// U側にも該当のステップアップガシャIDが存在しない場合は、配列の0番目が対象.
			if (u_gasha_stepup == null || u_gasha_stepup.Count < 1 || u_gasha_stepup.ContainsKey(gashaStepupId.ToString()) == false)
			{
				// A player with no record for this step-up id starts at the first id.
				if (uint.TryParse(gashaRareIds[0], out gashaRareId))
				{
					var data = ed.GetRareGashaData(gashaRareId);
					if (data != null)
					{
						var stepupRare = new StepupRareGashaData();
						stepupRare.gashaRareData		= data;
						stepupRare.gasha_stepup_id		= item.gasha_stepup_id;
						stepupRare.gasha_rare_ids		= gashaRareIds;
						stepupRare.loop_count_limit		= item.loop_count_limit;
						stepupRare.op_date				= item.op_date;
						stepupRare.ed_date				= item.ed_date;
						stepuplist.Add(stepupRare);
					}
				}
			}
			else
			{
				// 存在した場合は、StepUp回数 ÷ 配列Lengthで求める.
				var userData = u_gasha_stepup[gashaStepupId.ToString()];
				// With loop_count_limit above 0 the entry is dropped once stepupCount reaches
				// loop_count_limit times the id count; 0 or less means no limit. Example: ids
				// "101,102,103", limit 2: count 6 is dropped, count 4 is below 6 and picks index 4
				// % 3 = 1, id 102.
				var stepupCount = userData.stepup_count;

				// ループ上限まで回っていたら対象外.
				if (item.loop_count_limit > 0 && stepupCount >= (item.loop_count_limit * gashaRareIds.Length))
				{
					continue;
				}

				// The modulo wraps back to the first id after the last step of each loop.
				if (uint.TryParse(gashaRareIds[stepupCount % gashaRareIds.Length], out gashaRareId))
				{
					// Ids that fail to parse or have no rare gasha data are skipped, so that
					// step-up gasha is left out of the list.
					var data = ed.GetRareGashaData(gashaRareId);
					if (data != null)
					{
						var stepupRare = new StepupRareGashaData();
						stepupRare.gashaRareData		= data;
						stepupRare.gasha_stepup_id		= item.gasha_stepup_id;
						stepupRare.gasha_rare_ids		= gashaRareIds;
						stepupRare.loop_count_limit		= item.loop_count_limit;
						stepupRare.op_date				= item.op_date;
						stepupRare.ed_date				= item.ed_date;
						stepuplist.Add(stepupRare);
					}
				}
			}
		}

		return stepuplist;
	}
}
