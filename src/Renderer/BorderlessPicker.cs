/*
 * A Picker subclass whose only member is an empty constructor.
 */
using Microsoft.Maui.Controls;


namespace DormeDex.Renderer
{
    public class BorderlessPicker : Picker
    {
        public BorderlessPicker()
        {
        }
    }
}
