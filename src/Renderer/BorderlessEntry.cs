using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
#if __ANDROID__
using Android.Content;
#endif

namespace DormeDex.Renderer
{
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {
        }
    }
}
