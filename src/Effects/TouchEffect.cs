using DormeDex.Models;

namespace DormeDex.Effects
{
    /// <summary>
    /// Reports each stage of a touch on the element it is attached to. The platform's part calls
    /// OnTouchAction; Capture keeps the touch with the element while the finger moves off it.
    /// </summary>
    public class TouchEffect : RoutingEffect
    {
        public TouchEffect() : base("DormeDex.TouchEffect")
        {
        }

        public event TouchActionEventHandler TouchAction;

        public bool Capture { set; get; }

        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            TouchAction?.Invoke(element, args);
        }
    }
}
