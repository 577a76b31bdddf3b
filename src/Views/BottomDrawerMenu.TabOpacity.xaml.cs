/*
 * Gives the drawer menu four tab opacity values as bindable properties. Each is a double that
 * starts at 0.0, binds two-way unless a binding says otherwise, and reports every change to its
 * own static callback.
 */
using DormeDex.ViewModels;
using Microsoft.Maui.Controls;
using ReactiveUI.Maui;
using System.Linq.Expressions;

namespace DormeDex.Views
{
    public partial class BottomDrawerMenu : ReactiveContentView<BottomDrawerMenuViewModel>
    {
        /// <summary>
        /// Each wrapper reads and writes through GetValue and SetValue rather than a backing field,
        /// so values from bindings, styles or code all land in one property store and raise the
        /// change callback.
        /// </summary>
        public double HomeOpacity { get => (double)GetValue(HomeOpacityProperty); set => SetValue(HomeOpacityProperty, value); }
        public double ScanOpacity { get => (double)GetValue(ScanOpacityProperty); set => SetValue(ScanOpacityProperty, value); }
        /// <summary>
        /// Because the default mode is two-way, assigning one of these in code also writes back to
        /// a bound source property.
        /// </summary>
        public double RewardOpacity { get => (double)GetValue(RewardOpacityProperty); set => SetValue(RewardOpacityProperty, value); }
        /// <summary>
        /// With the 0.0 default, a tab opacity that is never bound or set stays fully transparent.
        /// </summary>
        public double PromotionOpacity { get => (double)GetValue(PromotionOpacityProperty); set => SetValue(PromotionOpacityProperty, value); }

        // BindableProperty for HomeOpacity
        public static readonly BindableProperty HomeOpacityProperty = BindableProperty.Create
        (nameof(HomeOpacity), typeof(double), typeof(BottomDrawerMenu),
            defaultValue: 0.0d, defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: HomeOpacityPropertyChanged);
        // BindableProperty for ScanOpacity
        public static readonly BindableProperty ScanOpacityProperty = BindableProperty.Create
        (nameof(ScanOpacity), typeof(double), typeof(BottomDrawerMenu),
            defaultValue: 0.0d, defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: ScanOpacityPropertyChanged);

        // BindableProperty for RewardOpacity
        public static readonly BindableProperty RewardOpacityProperty = BindableProperty.Create
        (nameof(RewardOpacity), typeof(double), typeof(BottomDrawerMenu),
            defaultValue: 0.0d, defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: RewardOpacityPropertyChanged);

        // BindableProperty for PromotionOpacity
        public static readonly BindableProperty PromotionOpacityProperty = BindableProperty.Create
        (nameof(PromotionOpacity), typeof(double), typeof(BottomDrawerMenu),
            defaultValue: 0.0d, defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: PromotionOpacityPropertyChanged);
    }
}
