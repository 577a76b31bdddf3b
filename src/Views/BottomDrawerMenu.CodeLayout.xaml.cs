/*
 * Builds a bottom menu bar in code, with four tabs that run view model commands and a "more"
 * button, plus a white drawer holding a list with a logo header. The drawer moves by changing its
 * TranslationY. The "more" button toggles it between -30 and -570, and a pan gesture drags it and
 * snaps it into place on release. Dragging also changes the list's HeightRequest by the same
 * amount the drawer moves.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using ReactiveUI.Maui;
using DormeDex.Resources.String;
using DormeDex.Controls;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class BottomDrawerMenu : ReactiveContentView<BottomDrawerMenuViewModel>
{
    double CurrentDistance = 0;
    double TemporaryDistance = 0;
    /// <summary>
    /// Bounds on the drawer's TranslationY for the pan handler, the same two offsets open_Clicked
    /// animates to; the drawer starts at 570, outside both.
    /// </summary>
    double MaxY = -570;
    double MinY = -30;

    AbsoluteLayout bgcolor;
    StackLayout moremenus;
    ListView menulist;
    Image menulogo;
    Image rolelogo;
    Grid homeBlk;
    Grid ScanBlk;
    Grid RewardBlk;
    Grid promotion;
    StackLayout moreBlk;

    public BottomDrawerMenu()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        var root = new StackLayout { BackgroundColor = Colors.Transparent };

        var overlay = new Frame
        {
            BackgroundColor = Colors.Black,
            Opacity = 0.6,
            CornerRadius = 0,
            HeightRequest = 950,
            WidthRequest = 650,
            ZIndex = 100
        };
        AbsoluteLayout.SetLayoutBounds(overlay, new Rect(0, 0, 10, 10));
        AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.PositionProportional);

        bgcolor = new AbsoluteLayout
        {
            MaximumWidthRequest = 0,
            IsVisible = false,
            BackgroundColor = Colors.Red
        };
        bgcolor.Children.Add(overlay);
        root.Children.Add(bgcolor);

        moremenus = new StackLayout
        {
            TranslationY = 570,
            Padding = new Thickness(6),
            HeightRequest = 0,
            VerticalOptions = LayoutOptions.StartAndExpand,
            BackgroundColor = Colors.White,
            Margin = new Thickness(0, -60, 0, 0)
        };
        var pan = new PanGestureRecognizer();
        pan.PanUpdated += PanGestureRecognizer_PanUpdated;
        moremenus.GestureRecognizers.Add(pan);

        menulist = new ListView
        {
            SeparatorVisibility = SeparatorVisibility.None,
            HasUnevenRows = true,
            IsGroupingEnabled = false,
            SelectionMode = ListViewSelectionMode.None,
            HeightRequest = 230,
            BackgroundColor = Colors.Transparent,
            Margin = new Thickness(0, -50, 0, 0)
        };

        var header = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Auto) },
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star) }
        };
        menulogo = new Image
        {
            HorizontalOptions = LayoutOptions.StartAndExpand,
            WidthRequest = 130,
            HeightRequest = 50,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetColumn(menulogo, 0);
        header.Children.Add(menulogo);
        rolelogo = new Image
        {
            WidthRequest = 50,
            HeightRequest = 50,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetColumn(rolelogo, 1);
        header.Children.Add(rolelogo);
        menulist.Header = header;

        menulist.ItemTemplate = new DataTemplate(LoadMenuItemTemplate);
        moremenus.Children.Add(menulist);
        root.Children.Add(moremenus);

        var bar = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Auto) },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)
            },
            VerticalOptions = LayoutOptions.End,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(0),
            BackgroundColor = (Color)Application.Current.Resources["Primary"]
        };

        homeBlk = CreateMenuTab(0, "home_icon.png", AppResources.BottomDrawerMenuHome, Home_Tapped, LayoutOptions.Center);
        bar.Children.Add(homeBlk);

        ScanBlk = CreateMenuTab(1, "qr_code_icon.png", AppResources.BottomDrawerMenuQRCode, QRcode_Tapped, LayoutOptions.CenterAndExpand);
        bar.Children.Add(ScanBlk);

        RewardBlk = CreateMenuTab(2, "rewards_icon.png", AppResources.BottomDrawerMenuRewards, Reward_Tapped, LayoutOptions.Center);
        bar.Children.Add(RewardBlk);

        promotion = CreateMenuTab(3, "promotions_icon.png", AppResources.BottomDrawerMenuPromotions, Promotions_Tapped, LayoutOptions.Center);
        promotion.BackgroundColor = Colors.Transparent;
        bar.Children.Add(promotion);

        moreBlk = new StackLayout
        {
            IsVisible = true,
            IsEnabled = true,
            ClassId = "collapse",
            Padding = new Thickness(10, 5),
            BackgroundColor = Colors.Transparent
        };
        Grid.SetRow(moreBlk, 0);
        Grid.SetColumn(moreBlk, 4);

        var moreContent = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(8)
        };
        var moreTap = new TapGestureRecognizer();
        moreTap.Tapped += open_Clicked;
        moreContent.GestureRecognizers.Add(moreTap);
        moreContent.Children.Add(CreateMenuIcon("more_icon.png", LayoutOptions.Center));
        var moreLabel = CreateMenuLabel(AppResources.BottomDrawerMenuMore);
        moreLabel.LineBreakMode = LineBreakMode.WordWrap;
        moreContent.Children.Add(moreLabel);
        moreBlk.Children.Add(moreContent);
        bar.Children.Add(moreBlk);

        root.Children.Add(bar);

        Content = root;

        Grid CreateMenuTab(int column, string icon, string text, EventHandler<TappedEventArgs> tapped, LayoutOptions iconAlignment)
        {
            var tab = new Grid
            {
                RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) },
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(8)
            };
            Grid.SetColumn(tab, column);

            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            tab.GestureRecognizers.Add(tap);

            tab.Children.Add(CreateMenuIcon(icon, iconAlignment));
            tab.Children.Add(CreateMenuLabel(text));
            return tab;
        }

        Image CreateMenuIcon(string icon, LayoutOptions alignment)
        {
            var image = new Image
            {
                Source = icon,
                WidthRequest = 20,
                HeightRequest = 22,
                HorizontalOptions = alignment,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(image, 0);
            return image;
        }

        Label CreateMenuLabel(string text)
        {
            var label = new Label
            {
                Text = text,
                TextColor = Colors.White,
                FontFamily = "WorkSansRegular",
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(label, 1);
            return label;
        }
    }

    void PanGestureRecognizer_PanUpdated(System.Object sender, PanUpdatedEventArgs e)
    {
        uint timeLapse = 0;

        switch (e.StatusType)
        {
            case GestureStatus.Started:
                CurrentDistance = moremenus.TranslationY;
                break;

            case GestureStatus.Running:

                // Offset at pan start plus the total drag, e.g. starting at -30 and dragging up
                // 100 gives -130.
                TemporaryDistance = CurrentDistance + e.TotalY;

                if (TemporaryDistance < MinY && TemporaryDistance > MaxY)
                {
                    // Grows the list by as much as the drawer rises: from -30 to -130 the height
                    // rises by 100.
                    menulist.HeightRequest = menulist.HeightRequest - (TemporaryDistance - moremenus.TranslationY);

                    moremenus.TranslationY = TemporaryDistance;
                }
                break;

            case GestureStatus.Completed:

                // A release between -150 and MinY snaps back to MinY.
                if (TemporaryDistance >= -150 && TemporaryDistance <= MinY)
                {
                    moremenus.TranslateTo(0, MinY, 250, Easing.SinInOut);

                    menulist.HeightRequest = menulist.Height - moremenus.TranslationY;

                    return;
                }

                if (TemporaryDistance > MinY)
                {
                    timeLapse = 250;

                    moremenus.TranslateTo(0, MaxY, timeLapse, Easing.SinInOut);

                    menulist.HeightRequest = 0;

                    return;
                }

                //if TemporaryDestinace is MaxY Scrolled
                if (TemporaryDistance < MinY && TemporaryDistance > MaxY)
                {
                    // Duration in milliseconds equals the distance above MaxY, e.g. -300 gives 270
                    // ms.
                    timeLapse = (uint)(100.00 * (TemporaryDistance - MaxY) / 100);
                    moremenus.TranslateTo(0, MaxY, timeLapse, Easing.SinInOut);
                    menulist.HeightRequest = 0;
                    return;
                }

                //if TemporaryDestinace Beyond Min&MaxY
                timeLapse = 200;

                moremenus.TranslateTo(0, MinY, timeLapse, Easing.SinInOut);
                menulist.HeightRequest = menulist.Height - e.TotalY;
                break;
        }
    }

    private void Home_Tapped(object sender, TappedEventArgs e)
    {
        ViewModel.HomeCommand.Execute(null);
    }

    private void QRcode_Tapped(object sender, TappedEventArgs e)
    {
        ViewModel.QRCommand.Execute(null);
    }

    private void Reward_Tapped(object sender, TappedEventArgs e)
    {
        ViewModel.RewardsCommand.Execute(null);
    }

    private void Promotions_Tapped(object sender, TappedEventArgs e)
    {
        ViewModel.PromotionsCommand.Execute(null);
    }

    private void open_Clicked(object sender, EventArgs e)
    {
        // ClassId holds the toggle state and starts as "collapse"; the pan handler does not change
        // it.
        if (moreBlk.ClassId == "collapse")
        {
            moreBlk.ClassId = "open";
            moremenus.TranslateTo(0, -30, 260, Easing.SinOut);
            ViewModel.MoreOpenCommand.Execute(null);
        }
        else
        {
            moreBlk.ClassId = "collapse";
            moremenus.TranslateTo(0, -570, 260, Easing.SinOut);
        }
        ;
    }
}
