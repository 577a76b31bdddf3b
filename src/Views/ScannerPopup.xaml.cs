/*
 * Runs a camera barcode scanner inside a popup. The constructor waits on the main thread for the
 * permission request, then turns on the camera and attaches the overlay drawable. Each detection
 * pass gives its results to that drawable, which outlines them in red. The first non-empty decoded
 * value is raised through the static scanEventHandler, and then the popup closes. Exceptions
 * during detection handling go to Sentry instead of propagating.
 */
using System;
using BarcodeScanning;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Sentry;
using System.Collections.Generic;
using System.Linq;

namespace DormeDex.Views;

public partial class ScannerPopup : Popup
{
    private int count = 0;
    private bool Toast = true;
    public readonly BarcodeDrawable _drawable = new BarcodeDrawable();
    private readonly List<string> qualitys = new List<string>();
    public static EventHandler<string> scanEventHandler;
    private string scannedQRCode = string.Empty;
    private DateTime lastScannedQR = DateTime.UtcNow;

    public ScannerPopup()
	{
		InitializeComponent();
        // The camera is turned on only after the permission request has completed, so it never
        // starts before access has been asked for.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            await Methods.AskForRequiredPermissionAsync();
            Barcode.CameraEnabled = true;
            Graphics.Drawable = _drawable;
        });
    }

    public void CameraView_OnDetectionFinished(System.Object sender, OnDetectionFinishedEventArg e)
    {
        // This is assigned before the count check, so an empty pass replaces the old boxes and the
        // drawable then draws nothing.
        _drawable.barcodeResults = e.BarcodeResults;
        try
        {
            if (e.BarcodeResults.Count() > 0)
            {
                "QR Code scanned value:".Concat(e.BarcodeResults.First().DisplayValue);
                // When several codes are in view only one is used, and HashSet order is not
                // defined, so which one is used is not fixed.
                var barcodeValue = e.BarcodeResults.First().DisplayValue;
                if (!string.IsNullOrEmpty(barcodeValue))
                {
                    scannedQRCode = barcodeValue;
                    scanEventHandler.Invoke(this, barcodeValue);                 
                    CloseAsync();
                };
            }            
        }
        catch (Exception e1)
        {
            SentrySdk.CaptureException(e1);
        }       
    }

    public class BarcodeDrawable : IDrawable
    {
        public HashSet<BarcodeScanning.BarcodeResult> barcodeResults;

        public void Draw(ICanvas canvas, RectF dirtyRect)
        {
            if (barcodeResults is not null && barcodeResults.Count > 0)
            { // Change size of QR code detection rectangle
                canvas.StrokeSize = 15;
                canvas.StrokeColor = Colors.Red;

                // QR code detection will not be correct if DisplayScale is not equal 1
                // We need to recalculate coordinates
                float px = (1f / canvas.DisplayScale);
                canvas.Scale(px, px);

                foreach (var barcode in barcodeResults)
                {
                    // Draw QR code bounding box
                    canvas.DrawRectangle(barcode.BoundingBox);
                }
            }
        }
    }
}
