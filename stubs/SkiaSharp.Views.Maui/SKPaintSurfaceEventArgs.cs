// Stands in for SKPaintSurfaceEventArgs of the SkiaSharp.Views.Maui packages (not served here): the surface
// to draw on and its size and format.
namespace SkiaSharp.Views.Maui;

public class SKPaintSurfaceEventArgs : EventArgs
{
    public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
    {
        Surface = surface;
        Info = info;
    }

    public SKSurface Surface { get; }

    public SKImageInfo Info { get; }
}
