/*
 * Builds in code the visual tree for one row of the bottom drawer menu's template: a ViewCell
 * holding a three-column grid with two sections stacked in the same cell. A collapsible role
 * section is visible by the bound RoleMenu value, and a plain icon-and-text entry is visible by
 * NormalMenu. Taps on either section go to handlers on root. The role section lists items from a
 * Repeater bound to settingsmenu, whose rows come from a nested loader handed this row's objects
 * ahead of the inherited parentValues.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using ReactiveUI.Maui;
using System.Linq;
using DormeDex.Controls;
using DormeDex.ViewModels;


#nullable disable
namespace DormeDex.Views;

[XamlFilePath("Views\\BottomDrawerMenu.xaml")]
public partial class BottomDrawerMenu : ReactiveContentView<BottomDrawerMenuViewModel>
{
  private sealed partial class cm
  {
    internal object LoadDataTemplate()
    {
      // The cell is the template's root object and is what LoadDataTemplate returns.
      ViewCell cell = new ViewCell();
      // Each generated cell gets its own fresh NameScope, so each row keeps its own separate name
      // scope.
      NameScope.SetNameScope(cell, new NameScope());

      // The 7-unit margin applies above and below only; the Auto, Star and Auto columns are
      // spanned fully by both sections.
      Grid outerGrid = new Grid
      {
        Margin = new Thickness(0.0, 7.0),
        RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto)),
        ColumnDefinitions = new ColumnDefinitionCollection(
          new ColumnDefinition(GridLength.Auto),
          new ColumnDefinition(GridLength.Star),
          new ColumnDefinition(GridLength.Auto))
      };

      // Role section: expandable header with the settings items inside
      Expander expander = new Expander();
      // The same RoleMenu binding is repeated on the header icon and label, so they follow the
      // expander's visibility.
      expander.SetBinding(VisualElement.IsVisibleProperty, new Binding("RoleMenu"));
      Grid.SetColumn(expander, 0);
      Grid.SetColumnSpan(expander, 3);
      // The recognizer sits on the whole expander, so taps on its header or its item list both
      // raise root.Expand_Tapped.
      TapGestureRecognizer expandTap = new TapGestureRecognizer();
      expandTap.Tapped += root.Expand_Tapped;
      expander.GestureRecognizers.Add(expandTap);

      Grid headerGrid = new Grid
      {
        RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto)),
        ColumnDefinitions = new ColumnDefinitionCollection(
          new ColumnDefinition(GridLength.Auto),
          new ColumnDefinition(GridLength.Star),
          new ColumnDefinition(GridLength.Star))
      };

      Image roleIcon = new Image
      {
        Source = ImageSource.FromFile("member.svg"),
        HeightRequest = 15.0,
        WidthRequest = 15.0
      };
      roleIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("RoleMenu"));
      Grid.SetRow(roleIcon, 0);
      Grid.SetColumn(roleIcon, 0);
      headerGrid.Children.Add(roleIcon);

      // Each channel 0.16078432 equals 41/255, giving an opaque dark gray.
      Label roleLabel = new Label
      {
        TextColor = new Color(0.16078432f, 0.16078432f, 0.16078432f, 1f),
        FontSize = 16.0,
        LineHeight = 30.0,
        HorizontalOptions = LayoutOptions.StartAndExpand,
        Margin = new Thickness(5.0, 0.0, 0.0, 0.0)
      };
      Grid.SetRow(roleLabel, 0);
      Grid.SetColumn(roleLabel, 1);
      roleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RoleMenu"));
      roleLabel.SetBinding(Label.TextProperty, new Binding("Role"));
      headerGrid.Children.Add(roleLabel);

      Image arrow = new Image
      {
        Source = ImageSource.FromFile("arrow_right.png"),
        HeightRequest = 15.0,
        WidthRequest = 15.0,
        HorizontalOptions = LayoutOptions.End,
        Margin = new Thickness(0.0, 0.0, 15.0, 0.0),
        BackgroundColor = Colors.Transparent
      };
      Grid.SetRow(arrow, 0);
      Grid.SetColumn(arrow, 2);
      // The binding searches up the tree for the nearest Expander, so the trigger follows
      // whichever expander owns this arrow rather than the row's data context.
      DataTrigger expandedTrigger = new DataTrigger(typeof(Image))
      {
        Binding = new Binding("IsExpanded", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))),
        Value = "True"
      };
      // While the trigger holds, the source becomes arrow_down.png; when it stops holding, MAUI
      // restores the arrow_right.png set above.
      expandedTrigger.Setters.Add(new Setter
      {
        Property = Image.SourceProperty,
        Value = ImageSource.FromFile("arrow_down.png")
      });
      arrow.Triggers.Add(expandedTrigger);
      headerGrid.Children.Add(arrow);

      StackLayout header = new StackLayout();
      header.Children.Add(headerGrid);
      expander.Header = header;

      Repeater repeater = new Repeater();
      repeater.SetBinding(Repeater.ItemsSourceProperty, new Binding("settingsmenu"));
      DataTemplate itemTemplate = new DataTemplate();
      // The nested loader's parentValues list starts with this row's objects, nearest first
      // (itemTemplate, repeater, expander, outerGrid, cell), followed by the parentValues this
      // loader was given.
      cn itemLoader = new cn
      {
        root = root,
        parentValues = new object[] { itemTemplate, repeater, expander, outerGrid, cell }.Concat(parentValues).ToArray()
      };
      // The template stores the method, not a built view, so it is called to build each item the
      // repeater shows.
      itemTemplate.LoadTemplate = itemLoader.LoadDataTemplate;
      repeater.SetValue(Repeater.ItemTemplateProperty, itemTemplate);
      expander.Content = repeater;
      outerGrid.Children.Add(expander);

      // Plain menu entry: icon and text
      Grid menuGrid = new Grid
      {
        RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto)),
        ColumnDefinitions = new ColumnDefinitionCollection(
          new ColumnDefinition(GridLength.Auto),
          new ColumnDefinition(new GridLength(15.0)),
          new ColumnDefinition(GridLength.Star))
      };
      // The plain entry overlaps the expander across all three columns; which one appears depends
      // only on the RoleMenu and NormalMenu values.
      menuGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("NormalMenu"));
      Grid.SetColumn(menuGrid, 0);
      Grid.SetColumnSpan(menuGrid, 3);
      // Tapping anywhere in the plain entry's grid raises root.Menu_Tapped.
      TapGestureRecognizer menuTap = new TapGestureRecognizer();
      menuTap.Tapped += root.Menu_Tapped;
      menuGrid.GestureRecognizers.Add(menuTap);

      // The icon column is Auto, followed by a fixed 15-unit gap column before the Star text
      // column.
      Image menuIcon = new Image
      {
        HeightRequest = 15.0,
        WidthRequest = 15.0,
        BackgroundColor = Colors.Transparent
      };
      menuIcon.SetBinding(Image.SourceProperty, new Binding("Src"));
      Grid.SetRow(menuIcon, 0);
      Grid.SetColumn(menuIcon, 0);
      menuGrid.Children.Add(menuIcon);

      Label menuLabel = new Label
      {
        VerticalTextAlignment = TextAlignment.Center,
        FontSize = 16.0,
        LineHeight = 30.0
      };
      menuLabel.SetBinding(Label.TextProperty, new Binding("text"));
      Grid.SetRow(menuLabel, 0);
      Grid.SetColumn(menuLabel, 2);
      menuGrid.Children.Add(menuLabel);

      outerGrid.Children.Add(menuGrid);

      // Both sections must be added to outerGrid before it becomes the cell's view.
      cell.View = outerGrid;
      return cell;
    }
  }
}
