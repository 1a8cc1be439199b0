/*
 * Answers label language hooks: one swaps a label's dynamic font for the language font of the
 * requested font type, the other looks up translated text by id in the table on `ed.rm`. Both
 * reply via `UILabel.SendLanguageStringMessage`. Each shortcut property re-reads its singleton on
 * every access.
 */
using ExitGames.Client.MultiplayCode;
using UnityEngine;

/// <summary>
/// 言語パック差し替え用ユーティリティスクリプト
/// </summary>
public class LanguageUtil : MonoBehaviour
{
	/// <summary>ExternalData取得、ショートカット用</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	/// <summary>UIManager取得、ショートカット用</summary>
	public UIManager um { get { return SingleObject<UIManager>.instance; } }
	/// <summary>SceneManager取得、ショートカット用</summary>
	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	/// <summary>CommonManager取得、ショートカット用</summary>
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
	/// <summary>MultiplayManager取得、ショートカット用</summary>
	public MultiplayManager mm { get { return SingleObject<MultiplayManager>.instance; } }

	//==============================================================
	//==== 言語パック差し替えフック実装 ===========================

	/// <summary>
	///  言語パック作成フック関数（フォント種類）
	/// </summary>
	/// <param name="lsArgs">言語パック関連用引数</param>
	public void OnGetLanguage(UILabel.LanguageStringArguments lsArgs)
	{
		// Nothing happens until user and player data exist; a UnityException thrown inside is
		// swallowed, while other exception types still propagate.
		try {
			// ======================================
			// フォントの差し替え
			if( ed.userInfo != null && ed.userInfo.playerData != null) {
				// フォント種類が存在し、対象言語を持っている
				if( null != lsArgs && ed.rm.IsLanguageFontType( lsArgs.fontType) && lsArgs.returnTarget) {
					// ラベルにDynamicFont変更を反映
					UILabel uiLabel = lsArgs.returnTarget.GetComponent<UILabel>();

					// A target without a UILabel keeps its font, yet the null-text reply below is
					// still sent whenever player data exists.
					if( null != uiLabel) {
						// ダイナミックフォントを設定
						uiLabel.trueTypeFont = ed.rm.GetLanguageFontType( lsArgs.fontType);
					}
				}

				// 受け付け不可：第２引数がnull以外
				UILabel.SendLanguageStringMessage( lsArgs, null);

			}

		} catch( UnityException) {
		}
	}

	/// <summary>
	///  言語パック作成フック関数（文字列）
	/// </summary>
	/// <param name="lsArgs">言語パック関連用引数</param>
	public void OnGetLanguageString(UILabel.LanguageStringArguments lsArgs)
	{
		// 対象の文字列IDがない場合は作成処理しない
		string text;

		// ======================================
		// テキストの差し替え

		// 文字列が存在するかチェック
		if( !ed.rm.getLanguageString.TryGetValue( lsArgs.id, out text)) {
			// An unknown id sends no reply at all.
			return;
		}

		// 受け付け不可：第２引数がnull以外
		UILabel.SendLanguageStringMessage( lsArgs, text);
	}
}
