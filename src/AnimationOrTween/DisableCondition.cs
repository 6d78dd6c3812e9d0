namespace AnimationOrTween
{
    /// <summary>
    /// Whether the animation's game object will be disabled once the animation finishes.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// The signs match Direction: -1 reverse, 1 forward, 0 neither.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
