/*
 * Declares the touch event handler signature and an enum of six touch action kinds.
 */
namespace DormeDex.Models
{
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);

    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }
}
