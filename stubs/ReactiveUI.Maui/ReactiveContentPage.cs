// Stands in for ReactiveContentPage<TViewModel> of the ReactiveUI.Maui package (not served here): a page
// that is an IViewFor<TViewModel>, whose ViewModel becomes its BindingContext and which activates on
// Appearing and deactivates on Disappearing (and with it the ReactiveContentViews inside it).
using System.Reactive.Subjects;

namespace ReactiveUI.Maui;

public class ReactiveContentPage<TViewModel> : ContentPage, IViewFor<TViewModel>, IMauiActivatable
    where TViewModel : class
{
    public static readonly BindableProperty ViewModelProperty = BindableProperty.Create(nameof(ViewModel),
        typeof(TViewModel), typeof(ReactiveContentPage<TViewModel>), propertyChanged: (b, o, n) => b.BindingContext = n);

    readonly BehaviorSubject<bool> activation = new BehaviorSubject<bool>(false);

    public ReactiveContentPage()
    {
        MauiActivation.Register();
        Appearing += (s, e) => MauiActivation.SetTree(this, true);
        Disappearing += (s, e) => MauiActivation.SetTree(this, false);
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
