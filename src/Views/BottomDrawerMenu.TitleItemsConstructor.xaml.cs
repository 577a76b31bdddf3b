/*
 * Builds a bottom drawer menu view and, once the view is activated, creates its view model from
 * the title and item list. In the same activation callback it defines a data template: each item
 * becomes a ViewCell holding a grid with an icon and label on top, a thin divider below, and a tap
 * recognizer on the whole row.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class BottomDrawerMenu : ReactiveContentView<BottomDrawerMenuViewModel>
{
    public BottomDrawerMenu(string title, List<MenuItem> childArr)
    {
        InitializeComponent();
        this.WhenActivated(disposables =>
        {
            // The view model is created inside the activation callback rather than directly in the
            // constructor, so it is built again each time the view activates.
            ViewModel = new BottomDrawerMenuViewModel(title, childArr);

            // The factory runs once for each cell the template creates, so every cell gets its own
            // grid, recognizer and child views.
            var test = new DataTemplate(() =>
            {
                var rowDef = new Grid
                {
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto }, // top
                        new RowDefinition { Height = GridLength.Auto }, // bottom
                    },
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Auto }, // img
                        new ColumnDefinition { Width = new GridLength(15) },
                        new ColumnDefinition { Width = GridLength.Star },
                    },
                    Padding = new Thickness(5, 3),
                };

                // Attaching to the grid means a tap anywhere on the row, including the icon and
                // padding, reaches Expand_Tapped.
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += Expand_Tapped;
                rowDef.GestureRecognizers.Add(tapGestureRecognizer);

                var img = new Microsoft.Maui.Controls.Image
                {
                    HeightRequest = 15,
                    WidthRequest = 15,
                    BackgroundColor = Colors.Transparent,
                    Margin = new Thickness(8, 0),
                };
                // Binding paths are resolved against each cell's binding context, so the item
                // needs properties named Src and name, or the image and text stay empty.
                img.SetBinding(Microsoft.Maui.Controls.Image.SourceProperty, "Src");
                Grid.SetRow(img, 0);
                Grid.SetColumn(img, 0);

                rowDef.Children.Add(img);

                var labelText = new Microsoft.Maui.Controls.Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 16,
                    LineHeight = 30,
                    Margin = new Thickness(0, 5),
                };
                labelText.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, "name");
                Grid.SetRow(labelText, 0);
                // Column 2 is the star column, so the label fills the width left after the icon
                // and the 15-unit gap.
                Grid.SetColumn(labelText, 2);

                rowDef.Children.Add(labelText);



                var borderView = new BoxView
                {
                    BackgroundColor = Colors.Gray,
                    Color = new Color(0.8F, 0.8F, 0.8F, 1F),
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 4, 0, 0),
                };
                // Spanning all three columns runs the divider under both the icon and the label.
                Grid.SetColumnSpan(borderView, 3);
                Grid.SetRow(borderView, 1);

                rowDef.Children.Add(borderView);

                var viewCell = new ViewCell
                {
                    View = rowDef
                };

                return viewCell;
            });
        });
    }
}
