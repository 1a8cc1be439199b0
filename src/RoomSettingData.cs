using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// ルーム設定データの保持クラス.
/// </summary>
[Serializable]
public class RoomSettingData
{
	/// <summary>
	/// ルームIDの文字数.
	/// </summary>
	public const int ROOM_ID_LENGTH_MAX = 5;

	/// <summary>
	/// パスワードの文字数.
	/// </summary>
	public const int ROOM_PASS_LENGTH_MAX = 5;

	/// <summary>
	/// ルームコメントの最大文字数.
	/// </summary>
	public const int ROOM_COMMENT_LENGTH_MAX = 20;

	/// <summary>
	/// 入力バリデーションの結果.
	/// </summary>
	public enum ValidateResult
	{
		/// <summary> 正常. </summary>
		valid = 0,
		/// <summary> 短い. </summary>
		shortLength,
		/// <summary> 長い. </summary>
		longLength,
		/// <summary> 未設定. </summary>
		nothing,
		/// <summary> 不正文字. </summary>
		wrongCode,
		/// <summary> NG文字. </summary>
		ngWord,
	};

	/// <summary> ルームを有効化するかどうか. </summary>
	public bool isRoom = false;

	/// <summary> ルームID. </summary>
	public string roomId = string.Empty;

	/// <summary> パスワードを有効化するかどうか. </summary>
	public bool isPassword = false;

	/// <summary> パスワード. </summary>
	public string password = string.Empty;

	/// <summary> ルームコメント. </summary>
	public string comment = string.Empty;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public RoomSettingData()
	{
		isRoom = false;
		roomId = string.Empty;
		isPassword = false;
		password = string.Empty;
		comment = string.Empty;
	}

	/// <summary>
	/// コンストラクタ(引数有.
	/// </summary>
	/// <param name="_isRoom">ルームを有効化するかどうか.</param>
	/// <param name="_roomId">ルームID.</param>
	/// <param name="_isPassword">パスワードを有効化するかどうか.</param>
	/// <param name="_password">パスワード.</param>
	/// <param name="_comment">ルームコメント.</param>
	public RoomSettingData(bool _isRoom, string _roomId, bool _isPassword, string _password, string _comment)
	{
		isRoom = _isRoom;
		roomId = _roomId;
		isPassword = _isPassword;
		password = _password;
		comment = _comment;
	}

	/// <summary>
	/// ルームIDのバリデーションチェック.
	/// </summary>
	/// <returns>バリデーションの結果.</returns>
	public ValidateResult validateRoomId
	{
		get {
			// When the room is not enabled the ID is not checked, so any value passes.
			if (!isRoom) {
				return ValidateResult.valid;
			}
			if (string.IsNullOrEmpty(roomId)) {
				return ValidateResult.nothing;
			}
			// The ID needs at least ROOM_ID_LENGTH_MAX (5) characters. This getter never returns
			// longLength.
			if (roomId.Length < ROOM_ID_LENGTH_MAX) {
				return ValidateResult.shortLength;
			}
			// Length is tested before characters, so "12a" gives shortLength and "12a45" gives
			// wrongCode.
			Match match = Regex.Match(roomId, "^[0-9]+$");
			if (!match.Success) {
				return ValidateResult.wrongCode;
			}
			return ValidateResult.valid;
		}
	}

	/// <summary>
	/// パスワードのバリデーションチェック.
	/// </summary>
	/// <returns>バリデーションの結果.</returns>
	public ValidateResult validatePassword
	{
		get {
			// This is gated on isRoom, the same flag the ID check uses, and on isPassword.
			if (!isRoom || !isPassword) {
				return ValidateResult.valid;
			}
			if (string.IsNullOrEmpty(password)) {
				return ValidateResult.nothing;
			}
			// Here characters are tested before length, the reverse of the ID check, so "ab!"
			// gives wrongCode rather than shortLength.
			Match match = Regex.Match(password, "^[a-zA-Z0-9]+$");
			if (!match.Success) {
				return ValidateResult.wrongCode;
			}
			if (password.Length < ROOM_PASS_LENGTH_MAX) {
				return ValidateResult.shortLength;
			}
			//NG語チェック
			if(SingleObject<ResourceManager>.instance.IsNgWord(SingleObject<ExternalData>.instance.language.ToString(), password))
			{
				return ValidateResult.ngWord;
			}
			return ValidateResult.valid;
		}
	}

	/// <summary>
	/// Validates the comment.
	/// </summary>
	/// <returns>The comment.</returns>
	public ValidateResult validateComment
	{
		get {
			// A comment is required whether or not the room is enabled.
			if (string.IsNullOrEmpty(comment)) {
				return ValidateResult.nothing;
			}
			// Up to 20 characters are allowed and 21 gives longLength. There is no minimum beyond
			// being non-empty.
			if (comment.Length > ROOM_COMMENT_LENGTH_MAX) {
				return ValidateResult.longLength;
			}
			//NG語チェック, 文字列はユーザーの言語チェック
			if(SingleObject<ResourceManager>.instance.IsNgWord(SingleObject<ExternalData>.instance.language.ToString(), comment))
			{
				return ValidateResult.ngWord;
			}
			return ValidateResult.valid;
		}
	}

	/// <summary>
	/// ディセーブル用のラベルのテキストを入力されていなければメッセージを変更.
	/// </summary>
	/// <returns>　true:ディセーブル状態 false:実行状態.</returns>
	/// <param name="input">UIInputの参照.</param>
	/// <param name="disableText">ディセーブル時のメッセージ.</param>
	/// <param name="disableLabel">ディセーブル用のラベルの参照.</param>
	public static bool SetDisableLabelText( UIInput input, UILabel disableLabel, string disableText )
	{
		// An empty input shows disableText and returns true. Otherwise the label mirrors the input
		// and returns false.
		if( input.value != string.Empty ){
			disableLabel.text = input.value;
			return false;
		}
		disableLabel.text = disableText;
		return true;
	}
}
