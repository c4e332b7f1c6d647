namespace AnimationOrTween
{
	/// <summary>
	/// What to do with the target when tween starts playing.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is 0, so a field of this type that is never set means DoNothing.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
