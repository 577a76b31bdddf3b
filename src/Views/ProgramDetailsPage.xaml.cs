/*
 * Shows the details of one program, picked by the code passed to the constructor, through a view
 * model that holds the page's state. While the page is active, ReactiveUI bindings copy image
 * sources, commands, a notification count and many IsVisible flags from the view model, with the
 * flags bound both ways. There are two tab bars, one with four tabs and one with three, and the
 * FourTabsVisible and ThreeTabsVisible flags decide which one is shown. Each tab click handler
 * first asks the view model to switch tabs, which changes the visibility flags through the
 * bindings, and then recolors the tab labels directly in code.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.Maui;
using DormeDex.ViewModels;

namespace DormeDex.Views;

public partial class ProgramDetailsPage : ReactiveContentPage<ProgramDetailsPageViewModel>
{
	public ProgramDetailsPage(string programCode)
	{
		// This must run first so that the named XAML elements exist before they are bound or
		// recolored below.
		InitializeComponent();

		// The view model is assigned before WhenActivated so that the bindings have a source when
		// the page activates.
		ViewModel = new ProgramDetailsPageViewModel(programCode);

        // The bindings are created each time the page activates and are disposed through the
        // disposable when it deactivates.
        this.WhenActivated(
        disposable =>
        {
            // The four image sources are bound one way, so the page only displays what the view
            // model supplies.
            this.OneWayBind(ViewModel, x => x.Source, x => x.visitePageSrc.Source).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.Source2, x => x.visitePageSrc2.Source).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.Source3, x => x.visitePageSrc3.Source).DisposeWith(disposable);
            this.OneWayBind(ViewModel, x => x.Source4, x => x.visitePageSrc4.Source).DisposeWith(disposable);


            // The back, notification and help buttons run the view model's commands, and these
            // commands are bound one way.
            this.OneWayBind(ViewModel, x => x.BackRedirectCommand, x => x.Backbtn.Command)
           .DisposeWith(disposable);

            this.OneWayBind(ViewModel, x => x.NotificationCommand, x => x.notification.Command)
           .DisposeWith(disposable);

             this.OneWayBind(ViewModel, x => x.HelpSupportCommand, x => x.helpsupport.Command)
           .DisposeWith(disposable);
           
            // Bind is two-way, so a change to an element's IsVisible is written back into the view
            // model, and a change in the view model updates the element.
            this.Bind(ViewModel, x => x.EarnsBorderVisible, x => x.earnsBorder.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.RedeemBorderVisible, x => x.redeemBorder.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.QueriesBorderVisible, x => x.queriesBorder.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.CriteriaBorderVisible, x => x.criteriaBorder.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.EarnsBtnTextVisible, x => x.EarnBtnText.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.RedeemBtnTextVisible, x => x.RedeemBtnText.IsVisible)
            .DisposeWith(disposable);

           this.Bind(ViewModel, x => x.QuerieBtnTextVisible, x => x.QueriesBtnText.IsVisible)
            .DisposeWith(disposable);

             this.Bind(ViewModel, x => x.CriteriaBtnTextVisible, x => x.CriteriaBtnText.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.EarnsVisible, x => x.Earns.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.RedeemVisible, x => x.Redeem.IsVisible)
            .DisposeWith(disposable);

              this.Bind(ViewModel, x => x.QueriesVisible, x => x.Queries.IsVisible)
            .DisposeWith(disposable);

              this.Bind(ViewModel, x => x.CriteriaVisible, x => x.Criteria.IsVisible)
            .DisposeWith(disposable);

            // These two flags choose between the four-tab and three-tab layouts, so they decide
            // which set of handlers below the user can reach.
            this.Bind(ViewModel, x => x.FourTabsVisible, x => x.fourTabs.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.ThreeTabsVisible, x => x.threeTabs.IsVisible)
            .DisposeWith(disposable);

            //Three Tab

            this.Bind(ViewModel, x => x.EarnsBorderVisibles, x => x.earnsBorders.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.RedeemBorderVisibles, x => x.redeemBorders.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.QueriesBorderVisibles, x => x.queriesBorders.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.CriteriaBorderVisibles, x => x.criteriaBorder.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.EarnsBtnTextVisibles, x => x.EarnBtnTexts.IsVisible)
            .DisposeWith(disposable);

            this.Bind(ViewModel, x => x.RedeemBtnTextVisibles, x => x.RedeemBtnTexts.IsVisible)
            .DisposeWith(disposable);

           this.Bind(ViewModel, x => x.QuerieBtnTextVisibles, x => x.QueriesBtnTexts.IsVisible)
            .DisposeWith(disposable);

             // The count is bound as text, and a separate flag lets the view model show or hide
             // the same label.
             this.Bind(ViewModel, x => x.NotificationCount, x => x.notificationCount.Text)
            .DisposeWith(disposable);

              this.Bind(ViewModel, x => x.NotificationCountVisible, x => x.notificationCount.IsVisible)
            .DisposeWith(disposable);
        });

        // All tab labels except the two earn labels start grey (#cccccc), which is the color the
        // handlers give to inactive tabs. The earn labels keep whatever color the markup gives
        // them.
        RedeemBtnText.TextColor = Color.FromHex("#cccccc");
        CriteriaBtnText.TextColor = Color.FromHex("#cccccc");
        QueriesBtnText.TextColor = Color.FromHex("#cccccc");
        RedeemBtnTexts.TextColor = Color.FromHex("#cccccc");
        QueriesBtnTexts.TextColor = Color.FromHex("#cccccc");
    }

    /// <summary>
    /// The view model call runs before any recoloring. If it throws, the catch logs the exception
    /// to the console and the label colors stay as they were. If it succeeds, the earn label gets
    /// #307fe2 and the other three labels get #cccccc.
    /// </summary>
    private void earnTabClicked(object? sender, EventArgs e)
    {
        try
        {
            ViewModel.ExecuteEarnTab();

            EarnBtnText.TextColor = Color.FromHex("#307fe2");
            RedeemBtnText.TextColor = Color.FromHex("#cccccc");
            CriteriaBtnText.TextColor = Color.FromHex("#cccccc");
            QueriesBtnText.TextColor = Color.FromHex("#cccccc");
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }       
    }

    /// <summary>
    /// This works the same way as the earn handler, but the redeem label is the only one that gets
    /// #307fe2.
    /// </summary>
    private void redeemClicked(object? sender, EventArgs e)
    {
        try
        {
            ViewModel.ExecuteRedeemTab();
            EarnBtnText.TextColor = Color.FromHex("#cccccc");
            RedeemBtnText.TextColor = Color.FromHex("#307fe2");
            CriteriaBtnText.TextColor = Color.FromHex("#cccccc");
            QueriesBtnText.TextColor = Color.FromHex("#cccccc");
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
        
    }

    /// <summary>
    /// This works the same way, with the criteria label as the only one highlighted.
    /// </summary>
    private void criteriaClicked(object? sender, EventArgs e)
    {
        try
        {
            ViewModel.ExecuteCriteriaTab();
            EarnBtnText.TextColor = Color.FromHex("#cccccc");
            RedeemBtnText.TextColor = Color.FromHex("#cccccc");
            CriteriaBtnText.TextColor = Color.FromHex("#307fe2");
            QueriesBtnText.TextColor = Color.FromHex("#cccccc");
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }       
    }

    /// <summary>
    /// This works the same way, with the queries label as the only one highlighted.
    /// </summary>
    private void querieslicked(object? sender, EventArgs e)
    {
        try
        {
            ViewModel.ExecuteQueriesTab();
            EarnBtnText.TextColor = Color.FromHex("#cccccc");
            RedeemBtnText.TextColor = Color.FromHex("#cccccc");
            CriteriaBtnText.TextColor = Color.FromHex("#cccccc");
            QueriesBtnText.TextColor = Color.FromHex("#307fe2");
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }        
    }

    /// <summary>
    /// This is the three-tab version of the earn handler. It recolors only the three labels whose
    /// names end in s, so the four-tab labels are left unchanged. An exception from the view model
    /// again skips the recoloring.
    /// </summary>
    private void earnTabClickeds(object? sender, EventArgs e)
    {
        try
        {
            ViewModel.ExecuteEarnTabs();
            EarnBtnTexts.TextColor = Color.FromHex("#307fe2");
            RedeemBtnTexts.TextColor = Color.FromHex("#cccccc");
            QueriesBtnTexts.TextColor = Color.FromHex("#cccccc");
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }        
    }

    /// <summary>
    /// This three-tab handler highlights the redeem label and turns the earn and queries labels
    /// grey.
    /// </summary>
    private void redeemClickeds(object? sender, EventArgs e)
    {
        try
        {
            ViewModel.ExecuteRedeemTabs();
            EarnBtnTexts.TextColor = Color.FromHex("#cccccc");
            RedeemBtnTexts.TextColor = Color.FromHex("#307fe2");
            QueriesBtnTexts.TextColor = Color.FromHex("#cccccc");
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }       
    }

    /// <summary>
    /// This three-tab handler highlights the queries label and turns the other two labels grey.
    /// </summary>
    private void querieslickeds(object? sender, EventArgs e)
    {
        try
        {
            ViewModel.ExecuteQueriesTabs();
            EarnBtnTexts.TextColor = Color.FromHex("#cccccc");
            RedeemBtnTexts.TextColor = Color.FromHex("#cccccc");
            QueriesBtnTexts.TextColor = Color.FromHex("#307fe2");
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
    }


	
}
