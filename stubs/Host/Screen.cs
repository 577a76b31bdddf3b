// Part of the host stand-in (the phone's screen): finds the named controls of a page or popup and the rows of its
// lists, and draws them as text.
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.Maui.Controls.Internals;

namespace DormeDex.Host;

/// <summary>One row of a list: the item, the view shown for it, and (in a ListView) its group and cell.</summary>
public sealed record Row(object Item, View View, int Group, int Index, Cell Cell);

public static class Screen
{
    static readonly Assembly app = typeof(DormeDex.Constants.AppConstants).Assembly;
    // The row views of a list, by its ItemsSource: a new source gets its rows made and bound anew, as the platform does.
    static readonly ConditionalWeakTable<ItemsView, ConditionalWeakTable<object, Dictionary<object, View>>> realized = new();

    /// <summary>The x:Name'd controls (fields of the app's own pages and views) of root and the views in it.</summary>
    public static List<(string Name, View View)> Named(Element root)
    {
        var named = new List<(string, View)>();
        var seen = new HashSet<Element>();
        foreach (var owner in new[] { root }.Concat(root.GetVisualTreeDescendants().OfType<Element>()))
            for (var type = owner.GetType(); type != null && type.Assembly == app; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(owner) is View view && view != owner && seen.Add(view))
                        named.Add((field.Name.StartsWith('<') ? field.Name[1..field.Name.IndexOf('>')] : field.Name, view));
        return named;
    }

    /// <summary>The rows of a list (ListView, CollectionView, a BindableLayout or the app's Repeater), or null.</summary>
    public static List<Row> Rows(View list)
    {
        if (list is ListView listView)
        {
            var rows = new List<Row>();
            var templated = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
            for (var group = 0; group < (listView.IsGroupingEnabled ? templated.Count : 1); group++)
            {
                var cells = listView.IsGroupingEnabled ? templated.GetGroup(group) : templated;
                for (var i = 0; i < cells.Count; i++)
                    rows.Add(new Row(cells[i].BindingContext, (cells[i] as ViewCell)?.View, group, i, cells[i]));
            }
            return rows;
        }
        if (list is ItemsView itemsView)
        {
            var views = itemsView.ItemsSource == null ? null : realized.GetOrCreateValue(itemsView).GetOrCreateValue(itemsView.ItemsSource);
            return itemsView.ItemsSource?.Cast<object>().Select((item, i) => new Row(item, Realize(itemsView, views, item), 0, i, null)).ToList() ?? [];
        }
        if (list is Layout layout && (BindableLayout.GetItemsSource(layout) != null || layout is DormeDex.Controls.Repeater))
            return layout.Children.OfType<View>().Select((view, i) => new Row(view.BindingContext, view, 0, i, null)).ToList();
        return null;
    }

    /// <summary>The group headers of a grouped ListView, by group.</summary>
    static string Header(ListView list, int group) =>
        list.IsGroupingEnabled ? Text(((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGroup(group).HeaderContent) : null;

    static View Realize(ItemsView list, Dictionary<object, View> views, object item)
    {
        if (views.TryGetValue(item, out var view))
            return view;
        var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
        var content = template?.CreateContent();
        view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
        view.BindingContext = item;
        view.Parent = list;
        return views[item] = view;
    }

    /// <summary>Whether the view and all it sits in are visible.</summary>
    public static bool Shown(Element element)
    {
        for (; element != null; element = element.Parent)
            if (element is VisualElement { IsVisible: false })
                return false;
        return true;
    }

    /// <summary>The texts a view shows, its own and those of the views in it, joined by " | ".</summary>
    public static string Text(Element element)
    {
        var texts = new List<string>();
        void Collect(Element e)
        {
            if (e != element && e is VisualElement { IsVisible: false })
                return;
            var own = e switch
            {
                Label label => label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text,
                Button button => button.Text,
                InputView input => input.Text,
                RadioButton radio => radio.Content?.ToString(),
                TextCell cell => string.Join(" | ", new[] { cell.Text, cell.Detail }.Where(t => !string.IsNullOrEmpty(t))),
                Picker picker => picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : null,
                _ => null,
            };
            if (!string.IsNullOrWhiteSpace(own))
                texts.Add(own.Trim());
            var children = e is ViewCell viewCell ? [viewCell.View] : ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>();
            foreach (var child in children)
                if (child != null)
                    Collect(child);
        }
        if (element != null)
            Collect(element);
        return string.Join(" | ", texts);
    }

    /// <summary>The screen as text: its type, then each named control with its kind, value and state, and the rows of lists.</summary>
    public static string Draw(Element root)
    {
        var text = new StringBuilder($"== {root.GetType().Name}{(root is Page { Title.Length: > 0 } page ? $" \"{page.Title}\"" : "")}\n");
        foreach (var (name, view) in Named(root))
        {
            text.Append($"  {name}: {Kind(view)}{Value(view)}");
            if (!view.IsEnabled)
                text.Append(" [disabled]");
            if (!Shown(view))
                text.Append(" [hidden]");
            if (view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                text.Append(" [tap]");
            text.Append('\n');
            var rows = Shown(view) ? Rows(view) : null;
            for (var i = 0; rows != null && i < rows.Count; i++)
            {
                if (view is ListView list && list.IsGroupingEnabled && rows[i].Index == 0)
                    text.Append($"    -- {Header(list, rows[i].Group)}\n");
                text.Append($"    #{i} {Text((Element)rows[i].View ?? rows[i].Cell)}\n");
            }
        }
        return text.ToString();
    }

    static string Picture(ImageSource source) => source switch
    {
        FileImageSource file => file.File,
        UriImageSource uri => uri.Uri?.ToString(),
        null => "(none)",
        _ => "(picture)",
    };

    /// <summary>The MAUI control the view is (an app's BorderlessEntry is an Entry).</summary>
    static string Kind(View view)
    {
        var type = view.GetType();
        while (type.Assembly == app && type.BaseType != null)
            type = type.BaseType;
        return type.Name.Split('`')[0];
    }

    static string Value(View view) => view switch
    {
        Label or Button or InputView => $" \"{Text(view)}\"" + (view is InputView { Text.Length: 0 } input && input is Entry or Editor or SearchBar
            ? $" (placeholder \"{input.Placeholder}\")" : "") + (view is Entry { IsPassword: true } ? " (password)" : ""),
        ImageButton imageButton => $" {Picture(imageButton.Source)}",
        Image image => $" {Picture(image.Source)}",
        CheckBox checkBox => checkBox.IsChecked ? " checked" : " unchecked",
        Switch toggle => toggle.IsToggled ? " on" : " off",
        RadioButton radio => $" \"{radio.Content}\" {(radio.IsChecked ? "checked" : "unchecked")}",
        Picker picker => $" \"{Text(picker)}\" items: " + string.Join(", ", picker.Items.Select((item, i) => $"{i} {item}")),
        DatePicker date => $" {date.Date:yyyy-MM-dd}",
        TimePicker time => $" {time.Time}",
        ProgressBar progress => $" {progress.Progress}",
        Slider slider => $" {slider.Value}",
        WebView web => $" {(web.Source as UrlWebViewSource)?.Url ?? (web.Source as HtmlWebViewSource)?.Html?.Length + " chars of html"}",
        ListView or ItemsView => $" {Rows(view)?.Count ?? 0} rows",
        _ when Rows(view) is { } rows => $" {rows.Count} rows",
        _ => "",
    };
}
