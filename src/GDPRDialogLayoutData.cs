/*
 * Holds layout presets set in the Inspector and applies one of them to a dialog. The first preset
 * whose isMultiTracking flag matches the argument moves, scales and resizes each object in its
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GDPRのダイアログレイアウトデータ
/// </summary>
public class GDPRDialogLayoutData : MonoBehaviour
{
	[Serializable]public class LayoutObjectData
	{
		/** ターゲット */
		public GameObject target;

		/** 位置 */
		public Vector3 pos;

		/** サイズ */
		public Vector3 size;
		
		/** ターゲットスプライト */
		public UISprite sprTarget;

		/** ターゲットスプライトサイズ */
		public Vector2 sprSize;

		/// <summary>
		/// レイアウト適用
		/// </summary>
		public void Apply()
		{
			// Target and sprite are each optional; an empty slot is skipped.
			if(target)
			{
				target.transform.localPosition = pos;
				target.transform.localScale = size;
			}

			if(sprTarget)
			{
				// Sizes are truncated to whole pixels, e.g. 120.7 becomes 120.
				sprTarget.SetDimensions((int)sprSize.x, (int)sprSize.y);
			}
		}
	}

	[Serializable]public class LayoutData
	{
		/** マルチトラッキングかどうか */
		public bool isMultiTracking;

		/** 調整するオブジェクトリスト */
		public List<LayoutObjectData> objectList = new List<LayoutObjectData>();

		/// <summary>
		/// 適用対象かどうか
		/// </summary>
		public bool IsTarget(bool _isMultiTracking)
		{
			return isMultiTracking == _isMultiTracking;
		}

		/// <summary>
		/// レイアウトを適用
		/// </summary>
		public void Apply()
		{
			// オブジェクトリスト分回す
			foreach(var object_data in objectList)
			{
				// データ適用
				object_data.Apply();
			}
		}
	}

	/** レイアウトリスト */
	public List<LayoutData> layoutList = new List<LayoutData>();

	/// <summary>
	/// レイアウト適用
	/// </summary>
	public void Apply(bool isMultiTracking)
	{
		// Only the first matching preset is applied; if none matches, nothing changes.
		foreach(var layoutData in layoutList)
		{
			// 適用対象かどうか
			if(!layoutData.IsTarget(isMultiTracking)) continue;

			// レイアウト適用
			layoutData.Apply();

			// ループ終了
			break;
		}
	}
}
