/// <summary>
/// Animates the scale of tweenTarget every frame from a three-way state. Normal pulses a little
/// above one, Pressed grows toward pressedScale and Disable shrinks toward popupScale, each frame
/// closing the fixed fraction duration of the remaining gap. Enable and Disable switch the state
/// together with the collider, so a disabled button takes no input. OnPress moves between Normal
/// and Pressed only while the state is not Disable.
/// </summary>
public class BootTitleStartButtonAnimation : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform tweenTarget;
	public UIWidget widgets;
	public UnityEngine.Collider startButtonCollider;

	public float loopTime = 2.5f;
    public UnityEngine.Vector3 popupScale = new UnityEngine.Vector3(0.01f, 0.01f, 0.01f);
    public UnityEngine.Vector3 loopScale = new UnityEngine.Vector3(0.05f, 0.05f, 0.05f);
    public UnityEngine.Vector3 pressedScale = new UnityEngine.Vector3(1.2f, 1.2f, 1.2f);
	public float duration = 0.2f;

	public State state = State.Normal;

	public enum State
	{
		Disable = 0,
		Normal,
		Pressed,
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
        if (this.state == State.Disable)
        {
            this.tweenTarget.localScale = UnityEngine.Vector3.Lerp(this.tweenTarget.localScale, this.popupScale, this.duration);
        }

        if (this.state == State.Normal)
        {
            // The sine term gives a factor from 0 to 2, so with loopScale 0.05 the target swings
            // between 1.0 and 1.1 once every loopTime seconds of real time, whatever the time
            // scale.
            UnityEngine.Vector3 scaleTo = UnityEngine.Vector3.one + this.loopScale * (1f + UnityEngine.Mathf.Sin(UnityEngine.Time.realtimeSinceStartup * UnityEngine.Mathf.PI * 2f / this.loopTime));
            this.tweenTarget.localScale = UnityEngine.Vector3.Lerp(this.tweenTarget.localScale, scaleTo, this.duration);
        }
        else if (this.state == State.Pressed)
        {
            this.tweenTarget.localScale = UnityEngine.Vector3.Lerp(this.tweenTarget.localScale, this.pressedScale, this.duration);
        }
	}


	/// <summary>
	/// ボタン無効
	/// </summary>
	public void Disable()
	{
		this.state = State.Disable;
		this.startButtonCollider.enabled = false;
	}


	/// <summary>
	/// ボタン有効
	/// </summary>
	public void Enable()
	{
		this.state = State.Normal;
		this.startButtonCollider.enabled = true;

        // Snapping to popupScale makes the re-enabled button grow out from its tiny size into the
        // pulse.
        this.tweenTarget.localScale = this.popupScale;
	}


	/// <summary>
	/// ボタンが押されたとき
	/// </summary>
	/// <param name="isPressed"></param>
	public void OnPress(bool isPressed)
	{
        if (this.enabled)
		{
			if (this.state != State.Disable)
			{
				if (isPressed)
				{
					this.state = State.Pressed;
				}
				else
				{
					this.state = State.Normal;

				}
			}
		}
	}


	public void OnHover(bool isOver)
	{
		if (this.enabled)
		{
		}
	}

	public void OnValidate()
	{
		if( this.tweenTarget == null )
		{
			this.tweenTarget = this.transform;
		}
	}
}
