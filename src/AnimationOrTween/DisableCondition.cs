namespace AnimationOrTween
{
	/// <summary>
	/// What to do with the target once the tween has finished.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction: -1 disables after Reverse and 1 disables after Forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
