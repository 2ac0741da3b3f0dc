namespace AnimationOrTween
{
	/// <summary>
	/// Animation direction.
	/// </summary>
	public enum Direction 
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1, so a direction's sign can be used directly.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Animation enable condition.
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Animation disable condition.
	/// </summary>
	public enum DisableCondition
	{
		/// <summary>
		/// These values match Direction: Reverse -1, Forward 1.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
