// Stands in for ReactiveContentView<TViewModel> of the ReactiveUI.Maui package (not served here): a view
// that is an IViewFor<TViewModel>, whose ViewModel becomes its BindingContext and which is activated and
// deactivated together with the ReactiveContentPage it sits in.
using System.Reactive.Subjects;

namespace ReactiveUI.Maui;

public class ReactiveContentView<TViewModel> : ContentView, IViewFor<TViewModel>, IMauiActivatable
    where TViewModel : class
{
    public static readonly BindableProperty ViewModelProperty = BindableProperty.Create(nameof(ViewModel),
        typeof(TViewModel), typeof(ReactiveContentView<TViewModel>), propertyChanged: (b, o, n) => b.BindingContext = n);

    readonly BehaviorSubject<bool> activation = new BehaviorSubject<bool>(false);

    public ReactiveContentView()
    {
        MauiActivation.Register();
    }

    public TViewModel ViewModel
    {
        get => (TViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (TViewModel)value;
    }

    IObservable<bool> IMauiActivatable.Activation => activation;

    void IMauiActivatable.SetActive(bool active)
    {
        if (activation.Value != active)
            activation.OnNext(active);
    }
}
