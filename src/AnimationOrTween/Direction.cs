namespace AnimationOrTween
{
	/// <summary>
	/// Which direction to activate the tween in.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		/// <summary>
		/// Toggle is 0 between the signed directions, and Reverse and Forward are negatives of each
		/// other.
		/// </summary>
		Toggle = 0,
		Forward = 1,
	}
}
