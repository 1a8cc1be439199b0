/*
 * Detects a long press: OnPressEvent stamps the time, Update calls OnLongPress once after
 * longTapDuration seconds of real time, and OnRelease or OnEnable cancels the pending press.
 */
using UnityEngine;

public abstract class LongPressBase : LanguageUtil
{
	private float lastTap = 0;
	private bool tapFlg = false;
	public float longTapDuration = 0.25f;
	
	//プレス情報の初期化
	private void ResetPressInfo()
	{
		tapFlg = false;
		lastTap = 0;
	}
	
	private void OnEnable()
	{
		//プレス情報を更新
		ResetPressInfo();
	}
	
	//プレスする一回目の処理
	public virtual void OnPressEvent()
	{
		lastTap = Time.realtimeSinceStartup;
		tapFlg = true;
	}
	
	//離すときの処理
	public virtual void OnRelease()
	{
		lastTap = 0;
		tapFlg = false;
		
		if( GetComponent<Rigidbody>() ){
			Destroy( GetComponent<Rigidbody>() );
		}
	}
	
	//長押し処理
	protected virtual void OnLongPress()
	{
	}
	
	//長押し判定（プレスが押されていなければ更新しない
	private void Update()
	{
		// Clearing tapFlg first makes each press fire once; a press at 10.0 fires on the first
		// frame after 10.25.
		if( tapFlg && (Time.realtimeSinceStartup - lastTap) > longTapDuration ){
			tapFlg = false;
			OnLongPress();
		}
	}
}
