/*
 * Base item of the home roll list that scales and shades itself every frame from its horizontal
 * position. Initialize links it to the adviser and home manager and adds a UIDragScrollView so
 * dragging the item scrolls the list. It also turns on the per-frame update. Subclasses report
 * their kind through GetItemType.
 */
using UnityEngine;

public class HomeListItem : MonoBehaviour
{
	public enum ItemType
	{
		None,
		Arena,
		Tower,
		Trial,
		League,
	}

	public bool isInitialize { get; private set; }
	public int index;

	// リストのアイテム自体のワールド単位サイズ
	public float maxInv;

	// スクロールビューのチェック用
	public Transform scrollView;
	public HomeRollListAdviser rollListAdviser;

	public UIPanel panel;
	public UISprite bg;
	public UITexture textureString;
	private Transform _transform;
	private Vector3 _pos;
	
	[HideInInspector]
	// 現在のスモールアプリが起動しているかどうかのフレーク
	// 一個でも立っていたら、カルーセルのフリック処理をしない
	public bool isOn;

	private float _from;
	private float _rate;

	public BoxCollider buttonCollider;

	protected HomeManager hm;

	public virtual ItemType GetItemType()
	{return ItemType.None;}

	public virtual void Initialize(HomeRollListAdviser _rollListAdviser, HomeManager _hm)
	{
		this.rollListAdviser = _rollListAdviser;
		this.hm = _hm;
		_transform = this.transform;

		maxInv = 1.0f / this.rollListAdviser.max;
		// _from sits 450 units left of the scroll's starting x, and _rate is 1/900, so the sine
		// argument runs from 0 to 1 over 900 units.
		_from = this.rollListAdviser.homeScroll.localPosition.x - 450f;
		_rate = 1 / (9000f / 10);

		this.gameObject.AddComponent<UIDragScrollView>();

		isInitialize = true;
	}

	private void Update()
	{
		if (!isInitialize)
		{
			return;
		}

		_pos = this.transform.localPosition;
		// With _from at -450, an item at combined x 0 gives n 0.5 and scale 1 (depth 3, white). At
		// x 360, n is 0.9 and sin is about 0.31, so the scale is clamped to 0.7 and the item is
		// grayed.
		float n = 1f * ((_pos.x + this.rollListAdviser.scrollView.localPosition.x - _from) * _rate);
		float size = Mathf.Sin(n * Mathf.PI) * 1f;
		float s = Mathf.Abs(size);
		_transform.localScale = s >= 0.7f ? new Vector3(s, s, 1) : new Vector3(0.7f, 0.7f, 1);
		panel.depth = s > 0.8f ? 3 : 2;
		bg.color = s > 0.8f ? Color.white : Color.gray;
		textureString.color = s > 0.8f ? Color.white : Color.gray;

		var center = buttonCollider.center;
		center.z = panel.depth <= 0 ? 100.0f : -100.0f;
		buttonCollider.center = center;
	}

}
