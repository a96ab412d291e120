namespace AnimationOrTween
{
	// Direction that animations are played/tweens are activated
	public enum Direction
	{
		/// <summary>
		/// The values are signed so that Reverse and Forward are opposites on either side of Toggle
		/// at zero.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	// Whether the object and the children will be re-enabled/disabled when the animations are played
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
	
	// Whether the object and the children will be disabled after the animations are played backwards/following a tween.
	public enum DisableCondition
	{
		/// <summary>
		/// These values mirror Direction: -1 goes with Reverse play and 1 goes with Forward play.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	// Event that activates the animation or tween
	public enum Trigger
	{
		/// <summary>
		/// Each member's integer value comes from its position, so reordering changes any stored or
		/// serialized value.
		/// </summary>
		OnClick,			// Left-mouse click, play in the forward direction.
		OnHover,			// Mouse over, handled as a value instead of an event
		OnPress,			// Left-mouse down = forward play. Left-mouse up = reverse play.
		OnHoverTrue,		// Forward play when 'isOver' is true
		OnHoverFalse,		// Forward play when 'isOver' is false
		OnPressTrue,		// Forward play when 'isPressed' is true
		OnPressFalse,		// Forward play when 'isPressed' is false
		OnActivate,			// Same as OnClick, but uses OnActivate event instead of OnClick
		OnActivateTrue,		// Forward play when 'isActive' is true
		OnActivateFalse,	// Forward play when 'isActive' is false
		OnDoubleClick,		// Forward play on double-click
		OnSelect,			// Forward play when 'isSelected' is true
		OnSelectTrue,		// Forward play when 'isSelected' is true
		OnSelectFalse		// Forward play when 'isSelected' is false
	}
}
