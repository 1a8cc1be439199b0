/*
 * Fills in an item icon for the present screens. Each EditItemData overload picks a sprite name,
 * turns off the background and both frames, then turns back on the background and at most one
 * frame according to ed.presentIconType. It then shows or hides the count label, sets the
 * acquisition text and activates the object. SetEnable toggles the widget components, SetActive
 * tints them gray or white, and the cached accessors avoid repeated transform and gameObject
 * lookups.
 */
using UnityEngine;

/// <summary>
/// プレゼント受ける画面らへんで使うアイテムアイコン.
/// </summary>
public class PresentIconBase : LanguageUtil
{
	public GameObject Bg;
	public GameObject DefaultFrame;
	public GameObject BlackFrame;
	public UISprite ItemSprite;
	public UILabel numLabel;
	public GameObject acquisitionTextObj;
	public TextureString acquisitionText;
	public UITexture acquisitionTexture;

	// キャッシュ化.
	private Transform _cachedTransform = null;
	private GameObject _cachedGameObject = null;

	/// <summary>
	/// Only LotteryTicket loads a texture; every other type, including the default argument, clears
	/// the acquisition text.
	/// </summary>
	private void SetAcquisitionText(GameConfig.PresentItemType _type = GameConfig.PresentItemType.Charactor)
	{
		switch(_type)
		{
		case GameConfig.PresentItemType.LotteryTicket:
			if(acquisitionText != null){
				acquisitionText.fileName = "prize_acquired_txt";
				acquisitionText.SetTexture();
			}

			break;
		default:
			if(acquisitionText != null){
				acquisitionText.ResetTexture();
			}
			break;
		}
	}

	#region アクセサ.
	public Transform cachedTransform
	{
		get
		{
			// The transform is looked up on first access, and later reads return the stored
			// reference.
			if(_cachedTransform == null)
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	public GameObject cachedGameObject
	{
		get
		{
			if(_cachedGameObject == null)
			{
				_cachedGameObject = gameObject;
			}

			return _cachedGameObject;
		}
	}
	#endregion

	/// <summary>
	/// Edits the jewel purchase item.
	/// </summary>
	/// <param name="_sortNo">_sort no.</param>
	public void EditJewelPurchaseItem(uint _sortNo = 0)
	{
		// The sort number fills the format in GameConfig.jewelPurchaseIconName; the count label is
		// hidden, and frames and activation are left unchanged.
		ItemSprite.spriteName = string.Format( GameConfig.jewelPurchaseIconName, _sortNo );
		numLabel.enabled = false;
	}

	/// <summary>
	/// Edits the item data.
	/// ItemDataのデータを参照して表示.
	/// </summary>
	/// <param name="_present_item">_present item.</param>
	public void EditItemData( IPresentItemData _present_item )
	{
		// Delegates to the three-argument overload, passing the item's own count.
		EditItemData( _present_item.ItemType, _present_item.SeqId, _present_item.Num );
	}

	/// <summary>
	/// 数は表示しないアイコン表示.
	/// </summary>
	/// <param name="_present_item"></param>
	public void EditItemDataExceptNum( IPresentItemData _present_item )
	{
		// A count of 0 makes the shared overload disable the count label.
		EditItemData( _present_item.ItemType, _present_item.SeqId, 0 );
	}

	/// <summary>
	/// Edits the item data.
	/// typeとか指定しての表示.
	/// </summary>
	/// <param name="_type">_type.</param>
	public void EditItemData( GameConfig.PresentItemType _type )
	{
		// Sequence id and count are both 0, so the label is hidden.
		EditItemData( _type, 0, 0 );
	}

	/// <summary>
	/// Edits the item data.
	/// 並べて指定しての表示.
	/// </summary>
	/// <param name="_type">_type.</param>
	/// <param name="_seq_id">_seq identifier.</param>
	/// <param name="_num">_num.</param>
	public void EditItemData( GameConfig.PresentItemType _type, uint _seq_id, uint _num )
	{
		// SetEnable(true) first switches on every widget, including the count label, so the later
		// steps only need to switch off what is not wanted.
		SetEnable( true );

		ItemSprite.spriteName = GameConfig.GetPresentItemIconName( _type, _seq_id );

		DisableFrame();

		// NoFrame leaves the background and both frames off, as DisableFrame left them.
		switch( ed.presentIconType )
		{
		case ExternalData.PresentIconType.Default:
			Bg.SetActive( true );
			DefaultFrame.SetActive( true );
			break;
		case ExternalData.PresentIconType.Black_Frame:
			Bg.SetActive( true );
			BlackFrame.SetActive( true );
			break;
		case ExternalData.PresentIconType.NoFrame:
			break;
		}

		// A count of 3 shows "x3", while 0 disables the label; the enabled state for positive
		// counts comes from the earlier SetEnable(true).
		if( _num > 0 ){
			numLabel.text = "x" + _num.ToString();
		} else {
			numLabel.enabled = false;
		}
		SetAcquisitionText( _type );

		// The GameObject is activated last, so an icon that had been hidden through its GameObject
		// becomes visible again.
		cachedGameObject.SetActive( true );
	}

	/// <summary>
	/// Edits the item data.
	/// アチーブメント専用.
	/// </summary>
	/// <param name="_frameId">_type.</param>
	public void EditItemData( uint _frameId )
	{
		SetEnable( true );

		// The D2 format pads the frame id to two digits, so 7 gives "item_userinfo_list_frame_07".
		ItemSprite.spriteName = string.Format( "item_userinfo_list_frame_{0:D2}", _frameId );

		DisableFrame();
		
		switch( ed.presentIconType )
		{
		case ExternalData.PresentIconType.Default:
			Bg.SetActive( true );
			DefaultFrame.SetActive( true );
			break;
		case ExternalData.PresentIconType.Black_Frame:
			Bg.SetActive( true );
			BlackFrame.SetActive( true );
			break;
		case ExternalData.PresentIconType.NoFrame:
			break;
		}
		//プレゼント箱以外ではnumLable不要.
		numLabel.enabled = false;

		// With no argument, the default type applies, so the acquisition text is cleared.
		SetAcquisitionText();
		cachedGameObject.SetActive( true );
	}

	/// <summary>
	/// アイコン画像の表示/非表示.
	/// </summary>
	/// <param name="_isActive">If set to <c>true</c> override.</param>
	public void SetEnable( bool _isActive )
	{
		// Each widget is changed only if its component exists, but Bg, DefaultFrame and BlackFrame
		// must be assigned, since GetComponent is called on them directly.
		if( Bg.GetComponent<UIWidget>() != null ){
			Bg.GetComponent<UIWidget>().enabled = _isActive;
		}
		if( DefaultFrame.GetComponent<UIWidget>() != null ){
			DefaultFrame.GetComponent<UIWidget>().enabled = _isActive;
		}
		if( BlackFrame.GetComponent<UIWidget>() != null ){
			BlackFrame.GetComponent<UIWidget>().enabled = _isActive;
		}
		if( ItemSprite != null ){
			ItemSprite.enabled = _isActive;
		}
		if( numLabel != null ){
			numLabel.enabled = _isActive;
		}
	}

	/// <summary>
	/// アクティブ時は等倍、非アクティブ時は暗く.
	/// </summary>
	/// <param name="_isActive">If set to <c>true</c> is active.</param>
	public void SetActive( bool _isActive )
	{
		// Inactive icons are tinted gray and active ones white, with the same presence checks as
		// SetEnable.
		if( Bg.GetComponent<UIWidget>() != null ){
			Bg.GetComponent<UIWidget>().color = (_isActive == false) ? Color.gray : Color.white;
		}
		if( DefaultFrame.GetComponent<UIWidget>() != null ){
			DefaultFrame.GetComponent<UIWidget>().color = (_isActive == false) ? Color.gray : Color.white;
		}
		if( BlackFrame.GetComponent<UIWidget>() != null ){
			BlackFrame.GetComponent<UIWidget>().color = (_isActive == false) ? Color.gray : Color.white;
		}
		if( ItemSprite != null ){
			ItemSprite.color = (_isActive == false) ? Color.gray : Color.white;
		}
		if( numLabel != null ){
			numLabel.color = (_isActive == false) ? Color.gray : Color.white;
		}
	}

	/// <summary>
	/// 全てのフレーム表示をオフ.
	/// </summary>
	void DisableFrame()
	{
		// This deactivates whole GameObjects, whereas SetEnable only toggles widget components;
		// EditItemData calls it before turning on the chosen frame.
		Bg.SetActive( false );
		DefaultFrame.SetActive( false );
		BlackFrame.SetActive( false );
	}
}
