/*
 * Declares the handler signatures that the kernel's events use. Every delegate here returns void
 * and takes the object raising the event plus one event-args type, so a subscriber's method must
 * match that pair. Each event-args type can carry its own data for the handler to read.
 */
namespace PRIVOLIA.Kernel
{
    public delegate void PRIVOLIAEventHandler( object sender, PRIVOLIAEventArgs e );

    public delegate void PRIVOLIAExceptionEventHandler( object sender, PRIVOLIAExceptionEventArgs e );

    public delegate void ContextEventHandler( object sender, ContextEventArgs e );

    public delegate void CurrentKeyboardChangedEventHandler( object sender, CurrentKeyboardChangedEventArgs e );

    public delegate void VActualKeyEventHandler( object sender, VActualKeyEventArgs e );

    public delegate void VActualKeyLayoutEventHandler( object sender, VActualKeyLayoutEventArgs e );

    public delegate void VKeyEventHandler( object sender, VKeyEventArgs e );

    public delegate void VKeyInteractionEventHandler( object sender, VKeyInteractionEventArgs e );

    public delegate void VKeyMovedEventHandler( object sender, VKeyMovedEventArgs e );

    public delegate void VKeyPropertyEventHandler( object sender, VKeyPropertyEventArgs e );

    public delegate void VKeyboardEventHandler( object sender, VKeyboardEventArgs e );

    public delegate void VKeyboardLayoutEventHandler( object sender, VKeyboardLayoutEventArgs e );

    public delegate void VKeyboardLayoutSizeEventHandler( object sender, VKeyboardLayoutSizeEventArgs e );

    public delegate void VKeyboardLayoutZoneEventHandler( object sender, VKeyboardLayoutZoneEventArgs e );

    public delegate void VKeyboardModeAddedEventHandler( object sender, VKeyboardModeAddedEventArgs e );

    public delegate void VKeyboardModeEventHandler( object sender, VKeyboardModeEventArgs e );

    public delegate void VKeyboardModeRemovedEventHandler( object sender, VKeyboardModeRemovedEventArgs e );

    /// <summary>
    /// Handlers get both the old and the new mode name from PreviousName and NewName. Since
    /// VKeyboardModeRenamedEventArgs derives from VKeyboardEventArgs, a method that takes the base
    /// args type can also be bound here, through delegate parameter contravariance.
    /// </summary>
    public delegate void VKeyboardModeRenamedEventHandler( object sender, VKeyboardModeRenamedEventArgs e );

    public delegate void VKeyboardZoneEventHandler( object sender, VKeyboardZoneEventArgs e );
}
