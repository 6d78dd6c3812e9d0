namespace AnimationOrTween
{
    /// <summary>
    /// Even though this enum has much more entries than just boolean, they are in pairs, making the logic treat them as being on/off.
    /// </summary>

    public enum Trigger
    {
        /// <summary>
        /// Values are implicit from 0, so inserting or reordering members changes their stored
        /// integers.
        /// </summary>
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}
