namespace AnimationOrTween
{
	// Direction that the tween should play
	public enum Direction { Reverse = -1, Toggle = 0 , Forward = 1 }

	// What to do when the [de]activation condition is met
    public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1}

	// What to do when the [de]activation condition is met
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}
