namespace DormeDex.Models
{
    /// <summary>
    /// One stage of a touch: which finger, what happened and where.
    /// </summary>
    public class TouchActionEventArgs : EventArgs
    {
        public TouchActionEventArgs(long id, TouchActionType type, Point location)
        {
            Id = id;
            Type = type;
            Location = location;
        }

        public long Id { get; }
        public TouchActionType Type { get; }
        public Point Location { get; }
    }
}
