// Stands in for SKCanvasView of the SkiaSharp.Views.Maui.Controls package (not served here): InvalidateSurface
// raises PaintSurface at once with a raster surface of the view's size (one pixel per unit), drawn by the
// served SkiaSharp. A view that has no size yet (not laid out and no size requested) is not painted.
using SkiaSharp.Views.Maui;

namespace SkiaSharp.Views.Maui.Controls;

public class SKCanvasView : View
{
    SKSurface surface;

    public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

    public SKSize CanvasSize { get; private set; }

    public void InvalidateSurface()
    {
        var info = new SKImageInfo(PixelSize(Width, WidthRequest), PixelSize(Height, HeightRequest));
        if (info.Width == 0 || info.Height == 0)
            return;
        if (surface == null || CanvasSize != new SKSize(info.Width, info.Height))
        {
            surface?.Dispose();
            surface = SKSurface.Create(info);
            CanvasSize = new SKSize(info.Width, info.Height);
        }
        PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
    }

    static int PixelSize(double laidOut, double requested)
        => (int)Math.Ceiling(Math.Max(0, laidOut > 0 ? laidOut : requested));
}
