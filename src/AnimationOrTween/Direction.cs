namespace AnimationOrTween
{
    /// <summary>
    /// Direction that a tween will animate in.
    /// </summary>

    public enum Direction
    {
        Reverse = -1,
        /// <summary>
        /// Zero toggles, and the sign of the others gives the play direction.
        /// </summary>
        Toggle = 0,
        Forward = 1,
    }
}
