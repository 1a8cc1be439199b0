/*
 * Switches the confirm button between a live look and a grayed, non-clickable state with its timer
 * label hidden.
 */
using UnityEngine;

public class PvPConfirmButton : MonoBehaviour
{
	public UISprite bg;
	public UITexture labelObject;
	public UILabel timeLabel;
	public BoxCollider collider;

	private void Start()
	{

	}

	private void Update()
	{

	}

	public void SetEnabled( bool _isEnabled )
	{
		// Gray tint plus a disabled collider means the button both looks inactive and ignores
		// taps.
		this.bg.color = _isEnabled ? Color.white : Color.gray;
		this.labelObject.color = _isEnabled ? Color.white : Color.gray;
		this.timeLabel.enabled = _isEnabled;
		this.collider.enabled = _isEnabled;
	}
}
