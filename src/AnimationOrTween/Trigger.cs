namespace AnimationOrTween
{
	/// <summary>
	/// High-level trigger conditions that determine when to play the animation.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Play the tween when the 'OnClick' event gets sent.
		/// </summary>

		OnClick = 0,

		/// <summary>
		/// Play the tween when the 'OnHover(true/false)' event gets sent.
		/// </summary>

		OnHover = 1,

		/// <summary>
		/// Play the tween when the 'OnPress(true/false)' event gets sent.
		/// </summary>

		OnPress = 2,

		/// <summary>
		/// Play the tween once when the 'OnHover(true)' event gets sent.
		/// </summary>

		OnHoverTrue = 3,

		/// <summary>
		/// Play the tween once when the 'OnHover(false)' event gets sent.
		/// </summary>

		OnHoverFalse = 4,

		/// <summary>
		/// Play the tween once when the 'OnPress(true)' event gets sent.
		/// </summary>

		OnPressTrue = 5,

		/// <summary>
		/// Play the tween once when the 'OnPress(false)' event gets sent.
		/// </summary>

		OnPressFalse = 6,
		
		/// <summary>
		/// Play the tween when the 'Activate' event gets sent.
		/// </summary>

		OnActivate = 7,

		/// <summary>
		/// Play the tween once when the 'Activate(true)' event gets sent.
		/// </summary>

		OnActivateTrue = 8,

		/// <summary>
		/// Play the tween once when the 'Activate(false)' event gets sent.
		/// </summary>

		OnActivateFalse = 9,
		
		/// <summary>
		/// Play the tween when the 'OnDoubleClick' event gets sent.
		/// </summary>

		OnDoubleClick = 10,
		
		/// <summary>
		/// Play the tween when the 'OnSelect(true/false)' event gets sent.
		/// </summary>

		OnSelect = 11,

		/// <summary>
		/// Play the tween once when the 'OnSelect(true)' event gets sent.
		/// </summary>

		OnSelectTrue = 12,

		/// <summary>
		/// Play the tween once when the 'OnSelect(false)' event gets sent.
		/// </summary>

		OnSelectFalse = 13,
	}
}
