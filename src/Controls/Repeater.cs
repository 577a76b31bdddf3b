using System.Collections;

namespace DormeDex.Controls
{
    /// <summary>
    /// A stack that shows one view for each item of ItemsSource, made from ItemTemplate. A template
    /// that makes a ViewCell gives its View, so each row is a direct child of the Repeater.
    /// </summary>
    public class Repeater : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Repeater), propertyChanged: OnItemsChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Repeater), propertyChanged: OnItemsChanged);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        static void OnItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var repeater = (Repeater)bindable;
            repeater.Children.Clear();
            if (repeater.ItemsSource == null || repeater.ItemTemplate == null)
                return;
            foreach (var item in repeater.ItemsSource)
            {
                var content = repeater.ItemTemplate.CreateContent();
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                repeater.Children.Add(view);
            }
        }
    }
}
