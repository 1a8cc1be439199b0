/*
 * Drives the detail banner and clear-reward gem display for the currently selected mission stage.
 * InitDetailButton enables the banner's collider and news icon only when the stage has open data
 * with a news id, and stores the callback that OnClickObject invokes.
 */
using UnityEngine;
using System;
using Net;


/// <summary>
/// miniNewMissionの表示物管理クラス
/// </summary>
[Serializable]
public class StageInfoObject : MonoBehaviour
{
	public Transform bannerParent;
	public BoxCollider	bannerCollider;		//ステージへの詳細バナーのボックスコライダー
	public GameObject	newsIcon;			//!を表示するNewsアイコン
	public GameObject	rewradJewelObject;
	public UILabel		rewradJewelLabel;

	public Action onClickCallback;			//!ボタンが離されたとき実行されるコールバック（ステージ個別詳細）

    private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	//ステージへの詳細バナーのボタンの設定
	public void InitDetailButton( Action callback )
	{
		uint missionStageId = (uint)ed.userInfo.selectMissionData.stage_id;
		StageOpenData openData = ed.GetOpenStage(missionStageId);
		// No open data counts as inactive, so the collider and the icon are both off.
		bool isActive = (openData != null) ? (openData.news_id > 0) : false;
		bannerCollider.enabled = isActive;
		newsIcon.SetActive(isActive);
		this.onClickCallback = callback;
		return;
	}

	//クリア報酬宝石の設定.
	public void SetRewardJewelInfo( int rewardValue )
	{
		// Zero or negative rewards hide the gem; positive values are formatted into the localized
		// system_772 text.
		if ( rewardValue > 0 )
		{
			rewradJewelObject.SetActive(true);
			rewradJewelLabel.text = string.Format( ed.GetLanguageData("system_772"), rewardValue );
		}
		else
		{
			rewradJewelObject.SetActive(false);
		}
	}

	//コライダー押した時のコールバック
	public void OnClickObject()
	{
        if( onClickCallback != null ) {
			onClickCallback();
		}
	}
}
