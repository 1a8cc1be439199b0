/*
 * Sizes and places a speech-bubble popup. The background grows to fit the printed title and
 * description plus the sprite's own size, and the texts are placed inside its borders. The popup
 * is moved next to the given position and then clamped into a fixed area. When
 * GameManager.instance exists, the popup sits centred above the point; otherwise it sits to the
 * left, shifted down by the given height, with a lower top limit.
 */
using UnityEngine;

/// <summary>
/// 吹出し UI コントローラー.
/// </summary>
public class Popup : LanguageUtil
{
	private const float LIMIT_TOP_HEIGHT = 750;
	public UIPanel	panel   ;	// 親パネル
	public UISprite Bg      ;	// 背景
	public UILabel  Title   ;	// 見出し
	public UILabel  Des     ;	// 吹き出しの説明
	public UISprite Dec     ;	// 吹き出しの矢印装飾


	/// <summary>
	/// <see cref="UISprite"/>の位置でポップアップを表示(スコア報酬詳細用)
	/// </summary>
	/// <param name="_title">見出し</param>
	/// <param name="_text">説明文</param>
	/// <param name="_generator">生成元のスプライト</param>
	public void Initialize(string _title, string _text, UISprite _generator)
	{
		// The sprite's width is passed on, but only height affects the placement.
		Initialize(_title, _text,
			_generator.transform.localPosition,
			_generator.width,
			_generator.height);
	}

	public void Initialize(string _title, string _text,
		Vector3 pos, float width = 0, float height = 0)
	{
		if (Bg == null ||
			Title == null ||
			Des == null)
		{
			// Without a background, title or description, the popup is left untouched.
			return;
		}

			// テキスト情報
		Title.text = _title;
		Des  .text = _text;
		if (Dec != null)
		{
			Dec.leftAnchor.target = null;	// アンカー解除
		}

			// テキストサイズ取得
		Vector2 titleSize = Title.printedSize;	// 見出し
		Vector2 desSize   = Des  .printedSize;	// 説明
		
			// 各種サイズ取得
		UISpriteData bgData = Bg.GetAtlasSprite();

			// 背景拡大
		Bg.pivot = UIWidget.Pivot.BottomLeft;
		// With a printed title 200 wide, a description 300 wide and a sprite 40 wide, the width
		// becomes 340.
		Bg.width  = (int)Mathf.Max(titleSize.x, desSize.x) + bgData.width ;
		Bg.height = Title.height + Des.height  + bgData.height + 5;	// すそ広がりマージン + 見出し分

			// テキストの位置を調整
		Des.cachedTransform.localPosition = new Vector2(
			(float)bgData.borderLeft, 
			(float)bgData.borderBottom + (float)Des.height
		);
		// 見出は説明文の何行分かを考慮
		Title.cachedTransform.localPosition = Des.cachedTransform.localPosition + Vector3.up * ((float)Title.height*0.5f + 5f);

			// ポップアップ範囲指定
		Rect minMax = new Rect(.0f, .0f, LIMIT_TOP_HEIGHT, 1334f);
		// This centres the rect on the origin: x runs from -375 to 375 and y from -667 to 667.
		minMax.position -= minMax.size * .5f;
		if ((bool)GameManager.instance) {
			// 生成位置をクリックした位置の上に
			pos.x -= Bg.width * .5f;
			pos.y += 60;
		} else {
			pos.x -= Bg.width + 20f;
			pos.y -= height;
			// The height becomes 1334 - 292 = 1042, so yMax drops from 667 to 375 while yMin stays
			// at -667.
			minMax.height -= (minMax.height-LIMIT_TOP_HEIGHT)*.5f;
		}
		// 移動先
		base.transform.localPosition = pos;

			// 制限範囲設定
		// 移動場所がワールド計算だったことが発覚し
		// サイズ制限もワールドに置き換えるため値を記録
		pos = base.transform.position;
		// Clamping compares world position times scrRate against the rect, then divides back; the
		// right and top limits subtract the background size so the whole bubble stays inside.
		float scrRate = 667;	// スクリーン比率分
			// Xはクランプ
		pos.x = Mathf.Clamp(
				pos.x*scrRate,
				minMax.xMin,
				minMax.xMax - (float)Bg.width
			) / scrRate;
			// Yはリミット値の下から現在の値から空にならないように制限を加える
		pos.y = Mathf.Clamp(
				pos.y*scrRate,
			   minMax.yMin,
			   minMax.yMax - (float)Bg.height
			) / scrRate;
		// 制限した場所に再配置
		base.transform.position = pos;

		// 装飾が指定されてたら
		if (Dec != null)
		{
			// The arrow is placed at the background's right border, half its own height up.
			Dec.cachedTransform.localPosition = new Vector3(
				(float)Bg.width - (float)bgData.borderRight,
				(float)Dec.height * .5f,
				.0f);
		}
	}
}
