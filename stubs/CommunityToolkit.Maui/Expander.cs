// Stands in for CommunityToolkit.Maui's Expander (package CommunityToolkit.Maui, not served here): a header
// that, when tapped, shows or hides the content below it.
namespace CommunityToolkit.Maui.Views;

public class Expander : ContentView
{
    public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View),
        typeof(Expander), propertyChanged: (b, o, n) => ((Expander)b).Place(0, (View)o, (View)n));

    public static new readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View),
        typeof(Expander), propertyChanged: (b, o, n) => ((Expander)b).Place(1, (View)o, (View)n));

    public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool),
        typeof(Expander), false, propertyChanged: (b, o, n) => ((Expander)b).ShowContent());

    readonly Grid layout = new Grid { RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) } };
    readonly TapGestureRecognizer headerTap = new TapGestureRecognizer();

    public Expander()
    {
        base.Content = layout;
        headerTap.Tapped += (s, e) => IsExpanded = !IsExpanded;
    }

    public View Header
    {
        get => (View)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public new View Content
    {
        get => (View)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    /// <summary>
    /// Toggling raises no ExpandedChanged event, unlike the toolkit's Expander. There is also no
    /// Direction, so content always sits below the header, as with the toolkit's default.
    /// </summary>
    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    void Place(int row, View old, View view)
    {
        if (old != null)
        {
            layout.Remove(old);
            old.GestureRecognizers.Remove(headerTap);
        }
        if (view == null)
            return;
        layout.Add(view, 0, row);
        if (row == 0)
            view.GestureRecognizers.Add(headerTap);
        ShowContent();
    }

    void ShowContent()
    {
        if (Content != null)
            Content.IsVisible = IsExpanded;
    }
}
