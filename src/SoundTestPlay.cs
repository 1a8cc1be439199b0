/*
 * Debug panel of immediate-mode buttons drawn on each OnGUI pass with automatic layout.
 * GUILayout.Button returns true on the pass in which it is clicked, and each button then asks the
 * audio manager singleton to play one fixed sound effect, voice or background music cue by name.
 */
using UnityEngine;

public class SoundTestPlay : MonoBehaviour {

	private void OnGUI( )
	{

		if( GUILayout.Button( "SE" ) )
		{
			SingleObject<CriAudioManager>.instance.PlaySE ( "SE_90_card_drop" );
		}

		if( GUILayout.Button( "voice1" ) )
		{
			SingleObject<CriAudioManager>.instance.PlayVOICE ( "voice_0001_naruto_atk_00001" );
		}

		if( GUILayout.Button( "voice2" ) )
		{
			SingleObject<CriAudioManager>.instance.PlayVOICE ( "voice_0029_gaara_oug_00001" );
		}

		if( GUILayout.Button( "voice3" ) )
		{
			SingleObject<CriAudioManager>.instance.PlayVOICE ( "voice_0004_kakasi_ski_00001" );
		}

		if( GUILayout.Button( "BGM1" ) )
		{
			SingleObject<CriAudioManager>.instance.PlayBGM ( "BGM_1_menu_home" );
		}

		if( GUILayout.Button( "BGM2" ) )
		{
			SingleObject<CriAudioManager>.instance.PlayBGM ( "BGM_2_tittle" );
		}

		if( GUILayout.Button( "BGM3" ) )
		{
			SingleObject<CriAudioManager>.instance.PlayBGM ( "BGM_012_battle_event" );
		}
	}
}
