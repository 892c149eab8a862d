namespace AnimationOrTween
{
	/// <summary>
	/// Playback direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values are signed so they can serve as a playback sign: -1, 0 or 1.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
