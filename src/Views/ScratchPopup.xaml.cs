/*
 * Shows a scratch card in a popup. The constructor picks a win or a try-again panel, and the user
 * rubs white strokes over a confetti image drawn on a Skia canvas view. Touch events build one
 * SKPath per touch id, and each change invalidates the surface so that PaintSurface redraws the
 * image and every stroke. The first finished stroke sends a single claim to the claim service with
 * the stored user name and program code, and a failed claim is shown in an alert.
 */
using System.Collections.Generic;
using CommunityToolkit.Maui.Views;
using SkiaSharp.Views.Maui;
using SkiaSharp;
using DormeDex.Models;
using DormeDex.Resources.String;
using SkiaSharp.Views.Maui.Controls;
using DormeDex.Effects;
using System.Reflection;

namespace DormeDex.Views;

public partial class ScratchPopup : Popup
{
    /// <summary>
    /// Paths are keyed by touch id so several fingers can draw at once. A path moves to
    /// completedPaths on release and is dropped on cancel or exit.
    /// </summary>
    Dictionary<long, SKPath> inProgressPaths = new Dictionary<long, SKPath>();
    List<SKPath> completedPaths = new List<SKPath>();
    private SKPaint color = (new SKPaint()
    {
        Color = SKColors.DarkOrange
    });
    private SKPaint paint = (new SKPaint
    {
        Style = SKPaintStyle.Fill,
        Color = SKColors.White
        ,
        BlendMode = SKBlendMode.SrcOver
        ,
        StrokeWidth = 100
        ,
        StrokeCap = SKStrokeCap.Round
        ,
        StrokeJoin = SKStrokeJoin.Round
    });

    SKRect rect;

    /// <summary>
    /// Set on the first release so the claim is sent at most once per popup instance, even if that
    /// claim fails.
    /// </summary>
    private bool rewardClaimed;

    public string UserName { get; set; } = null!;
    public string ProgramCode { get; set; } = null!;

    public float canvasHeight { get; set; }
    public float canvasWeight { get; set; }

    /// <summary>
    /// An empty or null displayMessage falls back to the default win text from the resources.
    /// </summary>
    public ScratchPopup(SubmitCoupon couponresult, string userName, string programCode, bool scratchSuccess, string displayMessage)
    {
        InitializeComponent();

        var touch = new TouchEffect
        {
            Capture = true
        };

        touch.TouchAction += Effect_TouchAction;

        UserName = userName;
        ProgramCode = programCode;
        scratchwin.IsVisible = scratchSuccess;
        betterlucknexttime.IsVisible = !scratchSuccess;

        successMsg.Text = string.IsNullOrEmpty(displayMessage) ? AppResources.ScratchPopupYouhavewon : displayMessage;

    }


    void CanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
    {
        var canvas = e.Surface.Canvas;

        canvas.Clear();

        string height = canvasView.Height.ToString();
        string Width = canvasView.Width.ToString();
        float canvasHeight = float.Parse(height);
        float canvasWidth = float.Parse(Width);


        var info = e.Info;

        string imagePath = "DormeDex.confetti.jpg";
        var assembly = GetType().GetTypeInfo().Assembly;

        SKRect initialRect = new SKRect(0, 0, 300, 300);
        // Set translation values to move the rectangle to another place
        float translationX = 0;
        float translationY = 200;
        SKRect translatedRect = SKRect.Create(translationX, translationY, 0, 0);

        var info1 = e.Info;
        var surface1 = e.Surface;
        var canvas1 = surface1.Canvas;

        canvas1.Clear();



        // If the embedded resource is not found the stream is null, so the image is skipped and
        // only the strokes are drawn.
        using var stream = assembly.GetManifestResourceStream(imagePath);
        if (stream != null)
        {
            SKBitmap bitmap = SKBitmap.Decode(stream);
            var height1 = info.Height / 3;
            // The image is stretched to twice its width and 2.5 times its height. A 400 by 300
            // bitmap fills 0,0 to 800,750, and those sizes are stored in canvasWeight and
            // canvasHeight.
            var desiredHeight = 2.5f * (float)bitmap.Height;
            this.canvasHeight = desiredHeight;
            this.canvasWeight = bitmap.Width * 2;
            canvas.DrawBitmap(bitmap, new SKRect(0, 0, bitmap.Width * 2, desiredHeight));            
        }
        var rectwidth = rect.Width;
        var rectHeight = rect.Height;

        foreach (var path in completedPaths)
        {
            canvas.DrawPath(path, paint);
            rect.Size = new SKSize(100, 100);
            // GetBounds overwrites rect, so after both loops rect holds the bounds of the last
            // path drawn.
            path.GetBounds(out rect);

        }

        foreach (var path in inProgressPaths.Values)
        {
            canvas.DrawPath(path, paint);
            rect.Size = new SKSize(100, 100);
            path.GetBounds(out rect);

        }

    }

    void Effect_TouchAction(object? sender, TouchActionEventArgs args)
    {
        switch (args.Type)
        {
            case TouchActionType.Pressed:
                // A second Pressed for an id that is already tracked is ignored, and the existing
                // path is kept.
                if (!inProgressPaths.ContainsKey(args.Id))
                {
                    SKPath path = new SKPath();
                    path.MoveTo(ConvertToPixel(args.Location));
                    inProgressPaths.Add(args.Id, path);
                    canvasView.InvalidateSurface();


                }
                break;
            case TouchActionType.Moved:
                // Moved and Released events for ids that were never pressed are ignored.
                if (inProgressPaths.ContainsKey(args.Id))
                {
                    inProgressPaths[args.Id].LineTo(ConvertToPixel(args.Location));

                    canvasView.InvalidateSurface();
                }
                break;
            case TouchActionType.Released:
                if (inProgressPaths.ContainsKey(args.Id))
                {
                    completedPaths.Add(inProgressPaths[args.Id]);
                    inProgressPaths.Remove(args.Id);
                    canvasView.InvalidateSurface();
                    // The claim is submitted only after the first completed stroke.
                    if (!rewardClaimed)
                    {
                        rewardClaimed = true;
                        GetRewardPoints();
                    }
                }
                break;
            case TouchActionType.Cancelled:
            // Cancelled and Exited both discard the unfinished stroke instead of keeping it.
            case TouchActionType.Exited:
                if (inProgressPaths.ContainsKey(args.Id))
                {
                    inProgressPaths.Remove(args.Id);
                    canvasView.InvalidateSurface();
                }
                break;
        }

        SKPoint ConvertToPixel(Microsoft.Maui.Graphics.Point pt)
        {
            // Maps view units to canvas pixels by the ratio of CanvasSize to view size. With a
            // view 300 wide and a canvas 900 pixels wide, x 100 becomes 300.
            return new SKPoint((float)(canvasView.CanvasSize.Width * pt.X / canvasView.Width),
                (float)(canvasView.CanvasSize.Height * pt.Y / canvasView.Height));
        }


    }

    private async void GetRewardPoints()
    {
        try
        {

            // A claim that fails is alerted, so the user knows the reward was not credited.
            var scratchResult = await App.claimService.SubmitScratchCard(UserName, ProgramCode);

            var resposneScrtach = scratchResult.StatusCode;
            // Any status other than 200 OK counts as a failure. Since rewardClaimed stays true,
            // the card cannot be sent again from this popup.
            if (resposneScrtach != System.Net.HttpStatusCode.OK)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Unable to submit the scratch card. Please try again later.");
            }

        }
        catch (Exception e1)
        {
            Acr.UserDialogs.UserDialogs.Instance.Alert(e1.Message);
        }
    }

  
}
