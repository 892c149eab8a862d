namespace AnimationOrTween
{
	/// <summary>
	/// What to do when the 'enable' condition is called.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do not change how the animation plays.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// First enable the object, then play the animation.
		/// </summary>

		EnableThenPlay = 1,
	}
}
