/*
 * Shows one buff on a battle unit as an icon plus a remaining-turn number, and supplies its title
 * and a localized turn description. SetEffectStatus must run before the update, title or text
 * calls, since they read the buff stored there. UpdateEffectStatus then refreshes the turn count
 * and reports when a timed buff has ended.
 */
using UnityEngine;
using BattleCompute;

public class BattleEffectStatus : MonoBehaviour
{
	public class Status
	{
		public IBuff buff;
	}

	[SerializeField]
	private UISprite iconSprite = null;
	[SerializeField]
	private UILabel turnLabel = null;
	private BuffStatus buffStatus;
	private bool isTimer = false;
	private Status status = new Status();

	/////

	public bool timer { get{ return isTimer; } set{ isTimer = value; } }

	public bool IsActive() {
		return status.buff.isActive;
	}

	//ステータスをセットする
	public void SetEffectStatus( Status status, CharacterUnit unit ) {
		this.status = status;
		buffStatus = unit.buff;

		bool isActive = status.buff.isActive;
		iconSprite.enabled = isActive;
		turnLabel.enabled = isActive;

		iconSprite.spriteName = status.buff.icon;

		turnLabel.targetLanguage = GameManager.instance.cachedGameObject;
		int turn = status.buff.getTurn;
		// A turn count of zero shows an empty label rather than "0".
		turnLabel.text = turn == 0 ? string.Empty : turn.ToString();
	}

	//ステータスの情報を更新する
	public bool UpdateEffectStatus( ) {
		// Before SetEffectStatus has stored a unit buff this returns true, the same answer as an
		// expired timed buff.
		if( buffStatus == null ){ return true; }

		turnLabel.color = GameBattle.GameUtility.cOrange;

		//持続ターン存在
		if( status.buff.isTimer )
		{
			int turn = status.buff.getTurn;
			turnLabel.text = turn == 0 ? string.Empty : turn.ToString();
			turnLabel.enabled = status.buff.isActive;
			return !status.buff.isActive;
		}
		return false;
	}

	//ステータスをリセットする
	public void ResetEffectStatus( ) {
		iconSprite.enabled = false;
		turnLabel.enabled = false;
		turnLabel.text = string.Empty;
	}

	//位置変更
	public void SetPosition( Vector3 position ) {
		iconSprite.cachedTransform.localPosition = position;
	}


	//名前取得
	public string GetEffectStatusTitle() {
		return status.buff.statusText;
	}


	//説明取得
	public string GetEffectStatusText() {
		int turn = status.buff.getTurn;
		// No description is built for a zero turn count; otherwise the turn number fills the
		// chosen localized format.
		if( turn == 0 ){ return string.Empty; }

		string format = ExternalData.instance.GetLanguageData( isTimer ? "common_name_532" : "system_414" );
		return string.Format( format, turn );
	}
}
