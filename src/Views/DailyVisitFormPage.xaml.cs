/*
 * Code-behind for a MAUI reactive page that creates its view model from the program code and menu
 * role, then feeds the form's radio-button choices into it through CheckedChanged handlers. Each
 * radio group shares one handler, which copies the checked button's ClassId into a string property
 * of the view model. On activation, commands, text fields, dates, visibility flags and the
 * feedback picker are bound to view-model properties. Those bindings are disposed when the page
 * deactivates.
 */
using System;
using System.Reactive.Disposables;
using Microsoft.Maui.Controls;
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.ViewModels;

namespace DormeDex.Views;
public partial class DailyVisitFormPage : ReactiveContentPage<DailyVisitFormPageViewModel>
{
    public DailyVisitFormPage(string programCode, string menuRole)
    {
        try
        {
            InitializeComponent();
            // The view model must exist before any handler is attached, because every handler
            // writes to ViewModel and would otherwise dereference null.
            ViewModel = new DailyVisitFormPageViewModel(programCode, menuRole);
            // Both buttons of a pair share one handler, so a switch from one to the other raises
            // two events that the handler tells apart by e.Value.
            yes.CheckedChanged += this.PromotionalMaterial_CheckedChanged;
            no.CheckedChanged += this.PromotionalMaterial_CheckedChanged;
            // This runs after subscribing, so a button checked in markup fires its handler with
            // false. The handler ignores that, and the view-model property stays unset until the
            // user picks.
            yes.IsChecked = no.IsChecked = false;
            plyes.CheckedChanged += this.ProductLiterature_CheckedChanged;
            plno.CheckedChanged += this.ProductLiterature_CheckedChanged;
            plyes.IsChecked = plno.IsChecked = false;

            // Five buttons form the shelf-space rating group and all report through one handler.
            notgood.CheckedChanged += this.ShelfSpace_CheckedChanged;
            poor.CheckedChanged += this.ShelfSpace_CheckedChanged;
            good.CheckedChanged += this.ShelfSpace_CheckedChanged;
            fair.CheckedChanged += this.ShelfSpace_CheckedChanged;
            vgood.CheckedChanged += this.ShelfSpace_CheckedChanged;
            notgood.IsChecked = poor.IsChecked = fair.IsChecked = good.IsChecked = vgood.IsChecked = false;

            pkyes.CheckedChanged += this.PartKnowledgeShared_CheckedChanged;
            pkno.CheckedChanged += this.PartKnowledgeShared_CheckedChanged;
            pkyes.IsChecked = pkno.IsChecked = false;

            // The bindings are rebuilt on every activation and released through the disposable on
            // deactivation, so they do not pile up across visits to the page.
            this.WhenActivated(disposable =>
            {
                // Commands use OneWayBind because they only flow from the view model to the
                // control.
                this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command).DisposeWith(disposable);

                // Bind is two-way, so typed text goes back into the view model, and view-model
                // changes refresh the label.
                this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible).DisposeWith(disposable);

                this.OneWayBind(ViewModel, x => x.SearchUserCommand, x => x.searchuser.Command).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.UserName, x => x.txtSearch.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.MemberName, x => x.txtMemberName.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.GarageName, x => x.txtShopGarageName.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.DistributorCode, x => x.txtDistibutorCode.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.DistributorName, x => x.txtDistributorName.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.AreaOffice, x => x.txtAreaOffice.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.PreviousFeedback, x => x.txtPreviousFeedback.Text).DisposeWith(disposable);
                // Dates are bound to the controls' Date property, so changes in either direction
                // stay in step.
                this.Bind(ViewModel, x => x.PreviousVisitDate, x => x.txtPreviousVisitDate.Date).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.CurrentFeedBack, x => x.txtMemberFeedback.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.NewPartsIntroduced, x => x.txtNumberOfNewPartsIntroduced.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.CouponClaimed, x => x.txtNumberOfCouponsClaimed.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.CurrentVisitDate, x => x.txtVisitDate.Date).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.UniqueLineItem, x => x.uniquelineitems.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.TotalLineItem, x => x.totallineitems.Text).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.CollectionDone, x => x.collectiondone.Text).DisposeWith(disposable);

                // The view model decides which numeric entry frames are shown by toggling these
                // flags.
                this.Bind(ViewModel, x => x.CouponClaimedVisible, x => x.txtNumberOfCouponsClaimedframe.IsVisible).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.NewPartsIntroducedVisible, x => x.txtNumberOfNewPartsIntroducedframe.IsVisible).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.UniqueLineItemVisible, x => x.uniquelineframe.IsVisible).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.TotalLineItemVisible, x => x.totallineframe.IsVisible).DisposeWith(disposable);
                this.Bind(ViewModel, x => x.CollectionDoneVisible, x => x.collectiondoneframe.IsVisible).DisposeWith(disposable);

                // The selection is two-way, while the list of choices flows only from FeedBackList
                // into the picker.
                this.Bind(ViewModel, x => x.SelectedFeedBack, x => x.txtFeedbackType.SelectedItem).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.FeedBackList, x => x.txtFeedbackType.ItemsSource).DisposeWith(disposable);
                this.OneWayBind(ViewModel, x => x.SubmitVisitCommand, x => x.submitBtn.Command).DisposeWith(disposable);

            });
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Fires for the checked and the unchecked button; only the checked one (e.Value) writes its
    /// ClassId.
    /// </summary>
    private void PromotionalMaterial_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var rb = sender as RadioButton;
        // A button being unchecked (e.Value false) or one with an empty ClassId leaves the
        // property at its previous value.
        if (e.Value && !string.IsNullOrEmpty(rb.ClassId))
        {
            // Lowercasing makes the stored value independent of ClassId casing, for example "Yes"
            // is stored as "yes".
            ViewModel.PromotionMaterial = rb.ClassId.ToLower();
        }
    }

    /// <summary>
    /// Same pattern as the promotional-material handler, writing ProductLiterature instead.
    /// </summary>
    private void ProductLiterature_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var rb = sender as RadioButton;
        if (e.Value && !string.IsNullOrEmpty(rb.ClassId))
        {
            ViewModel.ProductLiterature = rb.ClassId.ToLower();
        }
    }

    /// <summary>
    /// Unlike the yes/no handlers, this one stores ClassId with its casing unchanged.
    /// </summary>
    private void ShelfSpace_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var rb = sender as RadioButton;
        if (e.Value && !string.IsNullOrEmpty(rb.ClassId))
        {
            ViewModel.ShelfSpace = rb.ClassId;
        }
    }

    /// <summary>
    /// Records whether part knowledge was shared, lowercased like the other yes/no groups.
    /// </summary>
    private void PartKnowledgeShared_CheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        var rb = sender as RadioButton;
        if (e.Value && !string.IsNullOrEmpty(rb.ClassId))
        {
            ViewModel.PartKnowledgeShared = rb.ClassId.ToLower();
        }
    }
}
