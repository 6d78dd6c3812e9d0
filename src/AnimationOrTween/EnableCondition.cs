namespace AnimationOrTween
{
    /// <summary>
    /// Control what gets enabled on the object that received the OnEnable notification.
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// Do nothing and observe object's enabled/disabled state.
        /// </summary>

        DoNothing,

        /// <summary>
        /// Enable the object, disable all other tweens, then continue playing this tween.
        /// </summary>

        EnableThenPlay,

        /// <summary>
        /// Ignore the object's disabled state and play the tween anyway.
        /// </summary>

        IgnoreDisabledState,
    }
}
