/*
 * Base for one page of a manager's UI. The manager calls SetTransitMode on each transition, Update
 * every frame, and UpdateOffEnd after Update. SetTransitMode turns the page on or off, activates
 * the root and passes the state to every Tween under it. Update turns last-frame values into
 * one-frame change flags. UpdateOffEnd waits for the tweens to finish, then calls End once and
 * hides the root. Derived pages override isOnTransitMode to pick their transitions, and react in
 * Update while isOnChanged is true.
 */
using UnityEngine;

/// <summary> ページの基底 (ManagerPageBaseが遷移ごとにON/OFFし、毎フレーム更新する) </summary>
public class PageBase
{
	/// <summary> ページの状態 (OnStart: ONになったフレーム / OffEnd: OFFが完了した後) </summary>
	public enum _Stat
	{
		None,
		OnStart,
		OffEnd,
	}

	/// <summary> 持ち主のマネージャー </summary>
	public ManagerPageBase mpb;

	/// <summary> ページのルート (nullのページもある) </summary>
	private Transform root;

	/// <summary> ルート以下のトゥイーン </summary>
	protected Tween[] tweens;

	/// <summary> ページが表示中か </summary>
	public bool isOn;

	/// <summary> 前回のisTweenActive() </summary>
	protected bool prevTween;

	/// <summary> 状態 </summary>
	protected _Stat stat = _Stat.None;

	/// <summary>
	/// prevOn and prevTweensOn hold last frame's values for the change flags; isStarted pairs each
	/// Start with one End.
	/// </summary>
	private bool prevOn;
	private bool prevTweensOn;
	private bool isStarted;

	/// <summary> isOnが変化したフレームか </summary>
	public bool isOnChanged { get; private set; }

	/// <summary> isTweensOn()が変化したフレームか </summary>
	public bool isTweensOnChanged { get; private set; }

	/// <summary> ページのトゥイーンが入り終わっているか </summary>
	public bool isPageIn { get { return isTweensOn() && !isTweenActive(); } }

	/// <summary> ページのトゥイーンが出終わっているか </summary>
	public bool isPageOut { get { return !isTweensOn(); } }

	/// <summary> ルートが有効か </summary>
	public bool isAlivePanel { get { return root != null && root.gameObject.activeSelf; } }

	public PageBase( ManagerPageBase mpb, Transform root )
	{
		this.mpb = mpb;
		this.root = root;
		// Passing true also collects tweens on inactive children, because the root may still be
		// inactive here. Without a root, tweens stays null.
		if( root != null ){ tweens = root.GetComponentsInChildren< Tween >( true ); }
	}

	/// <summary> 共通管理 </summary>
	public CommonManager cm { get { return SingleObject< CommonManager >.instance; } }

	/// <summary> シーン遷移 </summary>
	public SceneManager sm { get { return SingleObject< SceneManager >.instance; } }

	/// <summary> 課金 </summary>
	public PurchaseManager pm { get { return SingleObject< PurchaseManager >.instance; } }

	/// <summary> チュートリアル </summary>
	public TutorialManager tutorial { get { return SingleObject< TutorialManager >.instance; } }

	/// <summary> 起動前共通管理 </summary>
	public PreCommonManager pcm { get { return SingleObject< PreCommonManager >.instance; } }

	/// <summary> 言語 </summary>
	public SystemTextManager stm { get { return SingleObject< SystemTextManager >.instance; } }

	/// <summary> 持ち主のマネージャー (各シーンの型で、違えばnull) </summary>
	protected CommonPageManager cpm { get { return mpb as CommonPageManager; } }
	protected PreCommonPageManager pcpm { get { return mpb as PreCommonPageManager; } }
	protected BootManager bm { get { return mpb as BootManager; } }
	protected NotesPageManager npm { get { return mpb as NotesPageManager; } }
	protected TitleManager tm { get { return mpb as TitleManager; } }
	protected ConnectPageManager copm { get { return mpb as ConnectPageManager; } }
	protected DownLoaderPageManager dpm { get { return mpb as DownLoaderPageManager; } }
	protected OnDemandPageManager odpm { get { return mpb as OnDemandPageManager; } }
	protected HomeManager hm { get { return mpb as HomeManager; } }
	protected MissionPageManager mpm { get { return mpb as MissionPageManager; } }
	protected LocationPageManager lpm { get { return mpb as LocationPageManager; } }
	protected FriendPageManager fpm { get { return mpb as FriendPageManager; } }
	protected FriendMenuPageManager fmpm { get { return mpb as FriendMenuPageManager; } }
	protected MailBoxPageManager mbpm { get { return mpb as MailBoxPageManager; } }
	protected UnitPageManager upm { get { return mpb as UnitPageManager; } }
	protected UnitMenuPageManager umpm { get { return mpb as UnitMenuPageManager; } }
	protected UnitDetailPageManager udpm { get { return mpb as UnitDetailPageManager; } }
	protected MixPageManager mxpm { get { return mpb as MixPageManager; } }
	protected EvolvePageManager epm { get { return mpb as EvolvePageManager; } }
	protected GashaPageManager gpm { get { return mpb as GashaPageManager; } }
	protected GashaViewPageManager gvpm { get { return mpb as GashaViewPageManager; } }
	protected GashaResultPageManager grpm { get { return mpb as GashaResultPageManager; } }
	protected ShopPageManager spm { get { return mpb as ShopPageManager; } }
	protected PurchasePageManager ppm { get { return mpb as PurchasePageManager; } }
	protected NekobaaPageManager nbpm { get { return mpb as NekobaaPageManager; } }
	protected TowerPageManager tpm { get { return mpb as TowerPageManager; } }
	protected LeaguePageManager lgpm { get { return mpb as LeaguePageManager; } }
	protected LeagueResultPageManager lrpm { get { return mpb as LeagueResultPageManager; } }
	protected AchievementsPageManager ampm { get { return mpb as AchievementsPageManager; } }
	protected OtherMenuPageManager ompm { get { return mpb as OtherMenuPageManager; } }
	protected DebugAPIPageManager dapm { get { return mpb as DebugAPIPageManager; } }
	protected DebugAPIPageManager dapim { get { return mpb as DebugAPIPageManager; } }

	/// <summary> ページがONになった時 </summary>
	public virtual void Start()
	{
	}

	/// <summary> ページのOFFが完了した時 </summary>
	public virtual void End()
	{
	}

	/// <summary> 毎フレーム (isOnChanged 等を更新する) </summary>
	public virtual void Update()
	{
		// SetTransitMode changes isOn between Updates, so isOnChanged is true for the first Update
		// after a change. For example, off to on before frame 10 gives true at frame 10 and false
		// at frame 11.
		isOnChanged = ( isOn != prevOn );
		prevOn = isOn;
		bool tweensOn = isTweensOn();
		isTweensOnChanged = ( tweensOn != prevTweensOn );
		prevTweensOn = tweensOn;
		// Stored each frame, so comparing it with isTweenActive() in a later frame shows whether
		// the tweens just started or stopped.
		prevTween = isTweenActive();
		// OnStart lasts a single frame and then drops to None. OffEnd, set in UpdateOffEnd, stays
		// until the page is next turned on.
		if( isOnChanged && isOn ){ stat = _Stat.OnStart; }
		else if( stat == _Stat.OnStart ){ stat = _Stat.None; }
	}

	/// <summary> この遷移でページを表示するか </summary>
	public virtual bool isOnTransitMode( TransitMode transitMode )
	{
		// By default a page shows for no transition, so a page that does not override this is
		// never turned on by SetTransitMode.
		return false;
	}

	/// <summary> ON/OFF切り替え (トゥイーンにも伝える; 派生のOnChangeはisOnChangedで変化を見る) </summary>
	protected virtual void OnChange( bool isOn )
	{
		// Compared before assignment, so calling this with the current state leaves isOnChanged
		// false.
		isOnChanged = ( isOn != this.isOn );
		this.isOn = isOn;
		// Reset so prevTween reads false until the next Update records the new tween state.
		prevTween = false;
		if( tweens != null )
		{
			foreach( Tween tween in tweens ){ tween.isOn = this.isOn; }
		}
	}

	/// <summary> トゥイーンがON、または動作中か (トゥイーンが無ければisOn) </summary>
	public bool isTweensOn()
	{
		// With no tweens the page counts as on exactly while isOn is true, so isPageOut becomes
		// true on the frame the page is turned off.
		if( tweens == null || tweens.Length == 0 ){ return isOn; }
		// One alive tween is enough to keep the page counted as on. For example, one of three
		// tweens still playing out delays isPageOut and UpdateOffEnd.
		foreach( Tween tween in tweens ){ if( tween.isAlive ){ return true; } }
		return false;
	}

	/// <summary> トゥイーンが動作中か </summary>
	public bool isTweenActive()
	{
		if( tweens == null ){ return false; }
		foreach( Tween tween in tweens ){ if( tween.IsActive ){ return true; } }
		return false;
	}

	/// <summary> トゥイーンの一時停止 </summary>
	public void PauseTweens( bool isPause )
	{
		if( tweens == null ){ return; }
		foreach( Tween tween in tweens ){ tween.IsPause = isPause; }
	}

	/// <summary> ログ出力 </summary>
	protected void Log( string format, params object[] args )
	{
		Debug.Log( string.Format( format, args ) );
	}

	/// <summary> 遷移に合わせてON/OFFする (ManagerPageBaseから) </summary>
	public void SetTransitMode( TransitMode transitMode )
	{
		bool on = isOnTransitMode( transitMode );
		// Does nothing when the state already matches, so repeated calls with the same mode do not
		// run Start again.
		if( on == isOn ){ return; }
		if( on )
		{
			// The root is activated before OnChange, so the tweens receiving isOn sit on an active
			// object.
			if( root != null ){ root.gameObject.SetActive( true ); }
			OnChange( true );
			isStarted = true;
			Start();
		}
		else
		{
			// Turning off only tells the tweens. The root stays active until UpdateOffEnd sees
			// them finish.
			OnChange( false );
		}
	}

	/// <summary> OFFが完了していればEndを呼んでルートを無効にする (ManagerPageBaseから、Updateの後) </summary>
	public void UpdateOffEnd()
	{
		if( isOn || isTweensOn() ){ return; }
		// isStarted makes End run once per Start, and never for a page that was never turned on.
		if( isStarted )
		{
			isStarted = false;
			stat = _Stat.OffEnd;
			End();
		}
		// Also hides the roots of pages that were never started, so any off page with no alive
		// tween has its root deactivated.
		if( root != null && root.gameObject.activeSelf ){ root.gameObject.SetActive( false ); }
	}
}
