/*
 * Sizes and places a bar sprite and its frame sprite every frame from the public start, end, top,
 * height and padding fields, with start and end read as fractions from 0 to 1 of height. Start
 * caches the sprites' original positions, scales and bar colour, so it must run before Update uses
 * them.
 */
using UnityEngine;

public class ScrollBar : MonoBehaviour 
{
	public UISprite	frameSprite;
	public UISprite	barSprite;
	public float	start		= 0f;
	public float	end			= 1f;
	public float	top			= 0f;
	public float	height		= 1f;
	public float	padding		= 3f;

	private Vector3 orgBarPosition;
	private Vector3 orgBarScale;
	private Vector3 orgFramePosition;
	private Vector3 orgFrameScale;
	private Color 	orgBarColor;

	private Color 	onColor		= Color.gray;
	private Color 	offColor	= Color.white;

	public bool BarActive { get; set; }

	const float barExtSize = 18.0f;

	// Use this for initialization
	void Start()
	{
		this.orgBarPosition		= this.barSprite.transform.localPosition;
		this.orgBarScale		= this.barSprite.transform.localScale;
		this.orgFramePosition	= this.frameSprite.transform.localPosition;
		this.orgFrameScale		= this.frameSprite.transform.localScale;
		this.orgBarColor		= this.barSprite.color;
	}
	
	// Update is called once per frame
	void Update()
	{
		this.BarActive						= false;
		// The bar's top edge moves down by the clamped start fraction: top 0, height 200 and start
		// 0.25 give y -50.
		this.barSprite.transform.localPosition	= new Vector3(this.orgBarPosition.x - (this.BarActive? barExtSize * 0.5f : 0), this.top - this.height * Mathf.Clamp(this.start, 0, 1), this.orgBarPosition.z);
		this.barSprite.width				= (int)this.orgBarScale.x + (this.BarActive? (int)barExtSize : 0);
		// Length is the visible fraction of height, at least 1 percent: height 200, start 0.2 and
		// end 0.5 give 60.
		this.barSprite.height				= (int)(this.height * Mathf.Clamp(this.end - this.start, 0.01f, 1));
		this.frameSprite.transform.localPosition= new Vector3(this.orgFramePosition.x - (this.BarActive? barExtSize * 0.5f : 0), this.top + this.padding, this.orgFramePosition.z);
		this.frameSprite.width				= (int)this.orgFrameScale.x + (this.BarActive? (int)barExtSize : 0);
		// The frame extends padding beyond the track at both ends, so height 200 and padding 3
		// give 206.
		this.frameSprite.height				= (int)(this.height + this.padding * 2);

		Color	col		= this.orgBarColor * (this.BarActive? this.onColor : this.offColor);
		// The tint multiplies the cached colour, while alpha is taken from the sprite's current
		// colour.
		this.barSprite.color				= new Color(col.r, col.g, col.b, this.barSprite.color.a);
	}
}
