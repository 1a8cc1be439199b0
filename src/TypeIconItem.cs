/*
 * Filter button for one unit type. Init stores the type data and click callback, sets the sprite
 * and localized label, and copies the parent's layer to the children. SetState only recolors the
 * sprite and toggles the collider. OnClick passes this item back to the stored callback.
 */
using System;
using UnityEngine;

/// <summary> ユニットタイプでのフィルター切り替えボタン (アイコンの色で有効かを表す) </summary>
public class TypeIconItem : MonoBehaviour
{
	public UISprite typeSprite;

	public UILabel typeLabel;

	private UnitTypeData typeData;

	private Action<TypeIconItem> clickHandler;

	/// <summary> タイプID </summary>
	public int getTypeId { get { return (int)typeData.id; } }

	/// <summary> 透明度を合わせるウィジェット </summary>
	public UIWidget[] getWidgetObjects { get { return new UIWidget[] { typeSprite, typeLabel }; } }

	public void Init( UnitTypeData _typeData, Action<TypeIconItem> _callback, Transform _parent )
	{
		typeData = _typeData;
		clickHandler = _callback;
		typeSprite.spriteName = _typeData.typeSpriteName;
		typeLabel.text = SingleObject<ExternalData>.instance.GetLanguageData( _typeData.typeNameLangID );
		// 親と同じレイヤーにして、親を描くカメラで描画・判定されるようにする
		foreach( Transform t in GetComponentsInChildren<Transform>() )
		{
			// GetComponentsInChildren without true skips inactive children, which keep their old
			// layer. The list includes this object itself.
			t.gameObject.layer = _parent.gameObject.layer;
		}
	}

	public void SetActive( bool _isActive )
	{
		gameObject.SetActive( _isActive );
	}

	/// <summary> 有効ならアイコンを白、無効なら灰色。押せない時はコライダーを切る </summary>
	public void SetState( bool _isEnabled, bool _isInteractive )
	{
		typeSprite.color = _isEnabled ? Color.white : Color.gray;
		Collider col = GetComponent<Collider>();
		if( col != null ){ col.enabled = _isInteractive; }
	}

	public void OnClick()
	{
		// Clicks before Init, or with a null callback, do nothing.
		if( clickHandler != null ){ clickHandler( this ); }
	}
}
