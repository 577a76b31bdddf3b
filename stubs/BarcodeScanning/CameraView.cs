// Stands in for CameraView, its detection result types and Methods of the BarcodeScanning.Native.Maui package
// (not served here), a camera that reads barcodes. This device has no camera: the code put in front of it is
// handed over through See, and while the camera is on, the view reports it as one barcode covering the view.
namespace BarcodeScanning;

public enum CaptureQuality
{
    Low,
    Medium,
    High
}

public enum BarcodeFormats
{
    All
}

public class CameraView : View
{
    public bool CameraEnabled { get; set; }

    public bool VibrationOnDetected { get; set; }

    public CaptureQuality CaptureQuality { get; set; }

    public bool ForceInverted { get; set; }

    public bool TapToFocusEnabled { get; set; }

    public BarcodeFormats BarcodeSymbologies { get; set; }

    public event EventHandler<OnDetectionFinishedEventArg> OnDetectionFinished;

    public void See(string code)
    {
        if (!CameraEnabled)
            return;
        var result = new BarcodeResult
        {
            DisplayValue = code,
            BoundingBox = new RectF(0, 0, (float)Math.Max(0, Width), (float)Math.Max(0, Height))
        };
        OnDetectionFinished?.Invoke(this, new OnDetectionFinishedEventArg { BarcodeResults = new HashSet<BarcodeResult> { result } });
    }
}

public class OnDetectionFinishedEventArg : EventArgs
{
    public HashSet<BarcodeResult> BarcodeResults { get; init; }
}

public class BarcodeResult
{
    public string DisplayValue { get; init; }

    public RectF BoundingBox { get; init; }
}

public static class Methods
{
    // The stand-in camera needs no permission from anyone, so the request is granted.
    public static Task<bool> AskForRequiredPermissionAsync() => Task.FromResult(true);
}
