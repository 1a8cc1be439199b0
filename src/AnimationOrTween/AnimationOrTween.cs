namespace AnimationOrTween
{
	/// <summary>
	/// The direction that Tween Animations will play when initiated by triggers.
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// The numeric values matter: Reverse and Forward are -1 and +1 so the direction can be
		/// negated or multiplied, and Toggle at zero means "flip whatever the current direction
		/// is".
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// The behavior that triggers must meet in order to fire tween animations.
	/// </summary>
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	/// <summary>
	/// What is done when this tween is initiated with the "enabled" condition not being met
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}

	/// <summary>
	/// What is done when this tween is finished playing with the "disabled" condition to disable
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// These mirror Direction's signs, so a DisableCondition can be compared against a
		/// Direction by value to decide whether to disable after that direction finishes.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
