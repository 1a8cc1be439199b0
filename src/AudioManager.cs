/*
 * Single entry point for sound. Every play call is forwarded to the CriAudioManager singleton when
 * one exists and the sound's category is not paused; otherwise the call does nothing. UI effects
 * are named by SE_Type, and each member's name becomes the cue name. Pause state is a set of
 * categories kept here, so pausing only blocks new plays; this class itself stops nothing that is
 * already sounding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> サウンド再生の窓口 (CriAudioManagerがあればそのキューを鳴らす) </summary>
public class AudioManager : SingleObject< AudioManager >
{
	/// <summary> UI効果音 (名前がそのままキュー名) </summary>
	public enum SE_Type
	{
		/// <summary>
		/// Each member's name is passed through ToString as the cue name, so SE_SELECT plays the
		/// cue named SE_SELECT and renaming a member changes which cue plays.
		/// </summary>
		SE_SELECT,
		SE_CANCEL_AUDIO,
		SE_MODE_CHANGE_AUDIO,
		SE_TAB_CHOICE,
		SE_GAUGE_AUDIO,
		SE_GET_HEAL_ITEM_AUDIO,
		SE_SPACIAL_REWARD,
		SE_RANK_UP_AUDIO,
		SE_MATCHING_OK,
		SE_MATCHING_NG,
		SE_LOGIN_MARK,
		SE_BUDDY_CHANGE_AUDIO,
		SE_Ability_AUDIO,
		SE_SUB_MISSION_ClEAR,
		SE_SKILL_MODE_ON_AUDIO,
		SE_SSKILL_MODE_ON_AUDIO,
		SE_SELECT_ENTRY_AUDIO,
		SE_MULTI_ADD_MEMBER_AUDIO,
		SE_FIELDSKILL_ON_AUDIO,
		SE_FIELDSKILL_OFF_AUDIO,
		SE_CONNECTSKILL_NOTICE_AUDIO,
		SE_CHAEA_TAP_AUDIO,
		SE_CHAEA_ACTIVE_AUDIO,
		SE_BOSS_AVOID_AUDIO,
	}

	/// <summary> アセットバンドルから読んだBGM </summary>
	private List< AudioClip > bgmClips = new List< AudioClip >();
	/// <summary> アセットバンドルから読んだSE </summary>
	private List< AudioClip > seClips = new List< AudioClip >();
	/// <summary> 一時停止中のカテゴリ (その間は新しく鳴らさない) </summary>
	private HashSet< CriAudioManager.AudioCategory > pauses = new HashSet< CriAudioManager.AudioCategory >();

	/// <summary> CRIのサウンド (無ければnull) </summary>
	private CriAudioManager cri
	{
		// Looked up on every call, so playback works as soon as a CriAudioManager instance exists
		// and every play becomes a no-op while none does.
		get { return SingleObject< CriAudioManager >.isInstance ? SingleObject< CriAudioManager >.instance : null; }
	}

	public void AddBGM( AudioClip clip )
	{
		if( clip != null ){ bgmClips.Add( clip ); }
	}

	public void AddSE( AudioClip clip )
	{
		if( clip != null ){ seClips.Add( clip ); }
	}

	/// <summary> UI効果音 (音量はCRI側がSE音量を使う) </summary>
	public void SE_UI_play( SE_Type type, float volume = 1f, bool isLoop = false )
	{
		SEPlay( type.ToString(), volume, isLoop );
	}

	public void BGMPlay( string name, float volume, bool isNoStack = false )
	{
		// A paused BGM category drops the request instead of queuing it, so unpausing later does
		// not start the track.
		if( cri != null && !pauses.Contains( CriAudioManager.AudioCategory.BGM ) ){ cri.PlayBGM( name ); }
	}

	public void SEPlay( string name, float volume = 1f, bool isLoop = false )
	{
		if( cri != null && !pauses.Contains( CriAudioManager.AudioCategory.SE ) ){ cri.PlaySE( name ); }
	}

	/// <summary> 効果音 (ピッチ指定、CRIの窓口にはピッチが無いので通常の再生) </summary>
	public void SEPlay( string name, float volume, float pitch )
	{
		SEPlay( name, volume );
	}

	public void VoicePlay( string name, float volume, bool isLoop = false )
	{
		if( cri != null && !pauses.Contains( CriAudioManager.AudioCategory.VOICE ) ){ cri.PlayVOICE( name ); }
	}

	/// <summary> ボイス (終わったらcallback、鳴らせなければすぐ) </summary>
	public void VoicePlay( string name, float volume, Action callback )
	{
		// When the voice cannot play (no CRI instance, or VOICE paused) the callback runs at once,
		// so a caller waiting on it never stalls; a null callback is skipped.
		if( cri != null && !pauses.Contains( CriAudioManager.AudioCategory.VOICE ) ){ cri.PlayVOICE( name, callback ); }
		else if( callback != null ){ callback(); }
	}

	/// <summary> 通信スタンプの効果音 </summary>
	public void SECommunication( float volume )
	{
		SEPlay( "SECommunication", volume );
	}

	/// <summary> ロックオンの効果音 </summary>
	public void SELockOn( float volume )
	{
		SEPlay( "SELockOn", volume );
	}

	public void SetPause( CriAudioManager.AudioCategory category, bool isPause = true )
	{
		// The set makes repeated pauses harmless, and one unpause clears the category however many
		// times it was paused.
		if( isPause ){ pauses.Add( category ); } else { pauses.Remove( category ); }
	}
}
