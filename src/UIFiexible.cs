/*
 * Stretches every UISprite and UILabel on this object and its children by the width and height
 * rates from SystemConfig, once at Awake, and then removes the component. Each widget's local
 * position is scaled according to its pivot. When both rates are 1, nothing changes and the
 * component stays.
 */
using UnityEngine;

public class UIFiexible : MonoBehaviour {
	public Transform m_transform { get; private set; }

	void Awake(){
		float	x = SystemConfig.getConvertWidthRate	;
		float	y = SystemConfig.getConvertHEIGHTRate	;

		if( x == 1f
		 && y == 1f ) { return; }

		//	スプライトは通常どおり
		foreach ( var spr in GetTransform().GetComponentsInChildren<UISprite>() ) 
		{
			var spr_trans = spr.transform;
			// The scale is set rather than multiplied, so any scale the widget already had is
			// replaced by (x, y, 1).
			spr_trans.localScale = new Vector3( x , y , 1f );

			// オブジェクトの中央位置を取得する
			Vector3 object_pos = spr_trans.localPosition;
			var pivot = spr.pivot;

			// Corner pivots scale both axes, Left and Right scale only x, Top and Bottom only y,
			// and Center matches no case and keeps its position. Example with rates 1.2 and 1: a
			// TopLeft widget at (100, 50) moves to (120, 50).
			switch (pivot)
			{
			case UIWidget.Pivot.BottomLeft:
			case UIWidget.Pivot.BottomRight:
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.TopRight:
				spr_trans.localPosition = new Vector3 (object_pos.x * x, object_pos.y * y, object_pos.z);
				break;
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.Right:
				spr_trans.localPosition = new Vector3 (object_pos.x * x, object_pos.y, object_pos.z);
				break;
			case UIWidget.Pivot.Bottom:
			case UIWidget.Pivot.Top:
				spr_trans.localPosition = new Vector3 (object_pos.x, object_pos.y * y, object_pos.z);
				break;
			}
		}

		foreach( UILabel label in GetTransform().GetComponentsInChildren<UILabel>() )
		{
			var label_trans = label.transform;
			label_trans.localScale = new Vector3( x , y , 1f );

			Vector3 object_pos = label_trans.localPosition;
			var pivot = label.pivot;

			switch (pivot)
			{
			case UIWidget.Pivot.BottomLeft:
			case UIWidget.Pivot.BottomRight:
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.TopRight:
				label_trans.localPosition = new Vector3 (object_pos.x * x, object_pos.y * y, object_pos.z);
				break;
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.Right:
				label_trans.localPosition = new Vector3 (object_pos.x * x, object_pos.y, object_pos.z);
				break;
			case UIWidget.Pivot.Bottom:
			case UIWidget.Pivot.Top:
				label_trans.localPosition = new Vector3 (object_pos.x, object_pos.y * y, object_pos.z);
				break;
			}
		}

		DestroyObject(this);
	}

	public Transform GetTransform(){
		if (m_transform == null) {
			m_transform = this.gameObject.transform;
		}
		return m_transform;
	}
}
