/*
 * Tracks whether a battle has ended by party wipe, give-up or defeat, plays an end effect obtained
 * from a supplied factory, and calls the matching callback once the effect finishes. SetEnd is
 * accepted only in the Battle phase, so the first end request wins. Callbacks must be set
 * beforehand, because SetEnd and Update call them without null checks. Continue returns to Battle,
 * resumes BGM and destroys the effect.
 */
using System;
using UnityEngine;

public class BattleFailedManager : RoutineManagerBase
{
	public enum FailedPhase{
		Battle,		//バトル中
		Failed,		//パーティー全滅
		GiveUp,		//ギブアップ
		Defeat,		//敗北
		End,
	}

	FailedPhase phase;

	SpriteEffectController FailedEffect;

	Func<SpriteEffectController> FailedEffectCall;
	Action giveupCall;
	Action failedCall;
	float defeatBlend = 1.0f;

	/// <summary>
	/// 全滅演出
	/// </summary>
	/// <param name="callback">演出を返す</param>
	public void SetFailedEffectCallBack( Func<SpriteEffectController> callback ) {
		FailedEffectCall = callback;
	}

	public void SetFailedCallBack( Action callback ) {
		failedCall = callback;
	}

	public void SetGiveUpCallBack( Action callback ) {
		giveupCall = callback;
	}

	public void Initialize(){
		phase = FailedPhase.Battle;
	}
	
	public void Update(){
		switch(phase){
			case FailedPhase.Battle:
				break;
			case FailedPhase.Failed:
				if( FailedEffect.isPlay() ){
					break;
				}
				//演出が終わったらEnd
				phase = FailedPhase.End;
				// The phase becomes End before the callback, so the callback runs once.
				failedCall();
			break;
			case FailedPhase.GiveUp:
				if( FailedEffect.isPlay() ){
					break;
				}
				//演出が終わったらEnd
				phase = FailedPhase.End;
				giveupCall();
			break;
			case FailedPhase.Defeat:
				if( FailedEffect.isPlay() ){
					break;
				}

				// The blend drops by 0.5 per second, so the fade from 1 to 0 takes about 2
				// seconds; alpha follows EaseInCubic.
				defeatBlend = Mathf.Max( 0.0f, defeatBlend - (Time.deltaTime * 0.5f) );
				Color col = Color.white;
				col.a = GameBattle.GameUtility.EaseInCubic( defeatBlend );
				FailedEffect.mulColor = col;

				if( 0.0f < defeatBlend ){
					break;
				}

				phase = FailedPhase.End;
				failedCall();
			break;
			case FailedPhase.End:
			break;
		}
	}
	
	public bool IsFailed(){
		return phase != FailedPhase.Battle;
	}

	public void GameFailed(){
		SetEnd(FailedPhase.Failed);
	}

	public void GameGiveUp(){
		SetEnd(FailedPhase.GiveUp);
	}

	public void GameDefeat(){
		SetEnd(FailedPhase.Defeat);
	}

	private void SetEnd( FailedPhase nextPhase ){
		if( phase != FailedPhase.Battle ){
			return;
		}

		FailedEffect = FailedEffectCall();
		// If the factory returns no effect, the phase stays Battle and nothing plays.
		if( !FailedEffect ){
			//設定されていない
			return;
		}

		phase = nextPhase;
		FailedEffect.SetActive( true );
		FailedEffect.PlayEffect();
		// BGM stays paused until Continue.
		SingleObject< AudioManager >.instance.SetPause( CriAudioManager.AudioCategory.BGM, true );
	}

	public void Continue(){
		phase = FailedPhase.Battle;
		defeatBlend = 1.0f;
		SingleObject< AudioManager >.instance.SetPause( CriAudioManager.AudioCategory.BGM, false );

		if( FailedEffect ){
			UnityEngine.Object.Destroy(FailedEffect.cachedGameObject);
		}
	}

	public void Destroy(){
		if( FailedEffect ){
			UnityEngine.Object.Destroy(FailedEffect.cachedGameObject);
		}
	}

}
