namespace AnimationOrTween
{
	/// <summary>
	/// What to do on the 'DisableAfter' function when it's called.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction: -1 for reverse, 1 for forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
