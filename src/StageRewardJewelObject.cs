/*
 * Displays a now-of-max gem count with a localized separator and, once now reaches max, shows the
 * perfect texture instead of the gem tween.
 */
using UnityEngine;
using Net;

public class StageRewardJewelObject : MonoBehaviour
{
	public	UITexture	perfectTexture;
	public	UILabel		numberLabel;
	public	TweenColor	jewelTween;

	// 表示更新
	public void	SetState( int now, int max )
	{
		numberLabel.text = string.Format( "{0}{1}{2}", now,  SingleObject<ExternalData>.instance.GetLanguageData( "comnon_name_464" ), max );
			
			
		// Reaching or passing max counts as perfect, so 0 of 0 also shows it.
		bool isPerfect = now >= max;
		perfectTexture.enabled = isPerfect;	// PERFECT表示切り替え
		jewelTween.enabled = !isPerfect;	// 宝石グルグル切り替え
	}
}
