/*
 * Enumerations that configure a tween or animation: which way it plays, when its object gets
 * disabled afterwards, how a disabled target is handled when playback starts, and which input
 * event starts it. None is marked Flags, so each value stands alone.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        /// <summary>
        /// Reverse and Forward are the signs -1 and +1, with Toggle at zero between them, so the
        /// sign alone tells the two fixed directions apart.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition
    {
        /// <summary>
        /// These values line up with Direction: -1 pairs with Reverse and +1 with Forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }

    public enum Trigger
    {
        OnClick = 0,
        OnHover = 1,
        OnPress = 2,
        OnHoverTrue = 3,
        OnHoverFalse = 4,
        OnPressTrue = 5,
        OnPressFalse = 6,
        OnActivate = 7,
        OnActivateTrue = 8,
        OnActivateFalse = 9,
        OnDoubleClick = 10,
        OnSelect = 11,
        OnSelectTrue = 12,
        OnSelectFalse = 13,
    }
}
