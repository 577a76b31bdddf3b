/*
 * Backs a program details page. On construction it fetches the "aboutprogram" content for
 * ProgramCode, wraps up to four HTML fragments in web view sources, and sets flags that choose
 * between a four-tab and a three-tab layout. The view binds to the boolean properties, and each
 * property raises a ReactiveUI change notification only when its value changes. Each tab-switch
 * method turns on one panel flag and one border flag and turns the rest off. The plain flags serve
 * the four-tab bar, and the flags ending in "s" serve the three-tab bar. The three commands go
 * back, open a contact page, or open a notification page, all on the main thread.
 */
using System;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using ReactiveUI;
using DormeDex.Constants;
using DormeDex.DependencyServices;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Views;
using Microsoft.Maui.Controls;

namespace DormeDex.ViewModels
{
    public class ProgramDetailsPageViewModel : ReactiveObject
    {


        /// <summary>
        /// Public backing fields of the VisitContent properties. Writing them directly skips the
        /// change notification, so bound views only see updates made through the properties.
        /// </summary>
        public string _visitContent;
        public string _visitContent2;
        public string _visitContent3;
        public string _visitContent4;

        /// <summary>
        /// Each source wraps the matching VisitContent in a minimal HTML page. It stays null until
        /// SetUIComponents finds non-empty content for that slot.
        /// </summary>
        private HtmlWebViewSource source;
        private HtmlWebViewSource source2;
        private HtmlWebViewSource source3;
        private HtmlWebViewSource source4;
        /// <summary>
        /// _criteriavisible backs CriteriaVisibile and is a separate flag from _criteriaVisible,
        /// which backs CriteriaVisible. SetUIComponents writes only the first, and the tab methods
        /// write only the second.
        /// </summary>
        private bool _criteriavisible;
        private bool _earnsBorderVisible;
        private bool _redeemBorderVisible;
        private bool _criteriaBorderVisible;
        private bool _queriesBorderVisible;
        private bool _earnsBtnTextVisible;
        private bool _redeemBtnTextVisible;
        private bool _querieBtnTextVisible;
        private bool _criteriaBtnTextVisible;
        private bool _earnsvisible;
        private bool _redeemvisible;
        private bool _queriesvisible;
        private bool _criteriaVisible;
        private bool _fourTabsVisible;
        private bool _threeTabsVisible;
        /// <summary>
        /// Flags ending in "s" are the three-tab bar's counterparts of the flags above, so the two
        /// bars keep separate highlight and label state.
        /// </summary>
        private bool _earnsBorderVisibles;
        private bool _redeemBorderVisibles;
        private bool _criteriaBorderVisibles;
        private bool _queriesBorderVisibles;
        private bool _earnsBtnTextVisibles;
        private bool _redeemBtnTextVisibles;
        private bool _querieBtnTextVisibles;
        private bool _criteriaBtnTextVisibles;

        /// <summary>
        /// Text form of AppConstants.NotificationCount, copied once while the page loads. It does
        /// not follow later changes to that count.
        /// </summary>
        private string _notificationCount;

        private bool _notificationCountVisible;
        public TermsContent TermsContent { get; set; }

        public string VisitContent
        {
            get => _visitContent;
            set => this.RaiseAndSetIfChanged(ref _visitContent, value);
        }
        public string VisitContent2
        {
            get => _visitContent2;
            set => this.RaiseAndSetIfChanged(ref _visitContent2, value);
        }
        public string VisitContent3
        {
            get => _visitContent3;
            set => this.RaiseAndSetIfChanged(ref _visitContent3, value);
        }
        public string VisitContent4
        {
            get => _visitContent4;
            set => this.RaiseAndSetIfChanged(ref _visitContent4, value);
        }


        /// <summary>
        /// HtmlWebViewSource
        /// </summary>
        public HtmlWebViewSource Source
        {
            get => source;
            set => this.RaiseAndSetIfChanged(ref source, value);
        }
        public HtmlWebViewSource Source2
        {
            get => source2;
            set => this.RaiseAndSetIfChanged(ref source2, value);
        }
        public HtmlWebViewSource Source3
        {
            get => source3;
            set => this.RaiseAndSetIfChanged(ref source3, value);
        }
        public HtmlWebViewSource Source4
        {
            get => source4;
            set => this.RaiseAndSetIfChanged(ref source4, value);
        }
        /// <summary>
        /// Spelled CriteriaVisibile and distinct from CriteriaVisible below. Bindings must use the
        /// exact name to reach this flag.
        /// </summary>
        public bool CriteriaVisibile
        {
            get => _criteriavisible;
            set => this.RaiseAndSetIfChanged(ref _criteriavisible, value);
        }
        /// <summary>
        /// Highlight flags for the four-tab bar. They are written by the tab methods without a
        /// trailing "s" and by SetUIComponents.
        /// </summary>
        public bool EarnsBorderVisible
        {
            get => _earnsBorderVisible;
            set => this.RaiseAndSetIfChanged(ref _earnsBorderVisible, value);
        }
        public bool RedeemBorderVisible
        {
            get => _redeemBorderVisible;
            set => this.RaiseAndSetIfChanged(ref _redeemBorderVisible, value);
        }
        public bool CriteriaBorderVisible
        {
            get => _criteriaBorderVisible;
            set => this.RaiseAndSetIfChanged(ref _criteriaBorderVisible, value);
        }
        public bool QueriesBorderVisible
        {
            get => _queriesBorderVisible;
            set => this.RaiseAndSetIfChanged(ref _queriesBorderVisible, value);
        }
        /// <summary>
        /// Label flags for the four-tab bar. Only SetUIComponents sets them, and the tab methods
        /// never change them.
        /// </summary>
        public bool EarnsBtnTextVisible
        {
            get => _earnsBtnTextVisible;
            set => this.RaiseAndSetIfChanged(ref _earnsBtnTextVisible, value);
        }
        public bool RedeemBtnTextVisible
        {
            get => _redeemBtnTextVisible;
            set => this.RaiseAndSetIfChanged(ref _redeemBtnTextVisible, value);
        }
        public bool QuerieBtnTextVisible
        {
            get => _querieBtnTextVisible;
            set => this.RaiseAndSetIfChanged(ref _querieBtnTextVisible, value);
        }
        public bool CriteriaBtnTextVisible
        {
            get => _criteriaBtnTextVisible;
            set => this.RaiseAndSetIfChanged(ref _criteriaBtnTextVisible, value);
        }

        /// <summary>
        /// Panel flags shared by both tab bars. After any tab method's queued body runs, exactly
        /// one of these four is true.
        /// </summary>
        public bool EarnsVisible
        {
            get => _earnsvisible;
            set => this.RaiseAndSetIfChanged(ref _earnsvisible, value);
        }
        public bool RedeemVisible
        {
            get => _redeemvisible;
            set => this.RaiseAndSetIfChanged(ref _redeemvisible, value);
        }
        public bool QueriesVisible
        {
            get => _queriesvisible;
            set => this.RaiseAndSetIfChanged(ref _queriesvisible, value);
        }
        public bool CriteriaVisible
        {
            get => _criteriaVisible;
            set => this.RaiseAndSetIfChanged(ref _criteriaVisible, value);
        }
        /// <summary>
        /// SetUIComponents sets one of these to true after a successful load, depending on how many
        /// content fields are filled. If the load fails or returns no success, both stay false.
        /// </summary>
        public bool FourTabsVisible
        {
            get => _fourTabsVisible;
            set => this.RaiseAndSetIfChanged(ref _fourTabsVisible, value);
        }
        public bool ThreeTabsVisible
        {
            get => _threeTabsVisible;
            set => this.RaiseAndSetIfChanged(ref _threeTabsVisible, value);
        }
        public bool EarnsBorderVisibles
        {
            get => _earnsBorderVisibles;
            set => this.RaiseAndSetIfChanged(ref _earnsBorderVisibles, value);
        }
        public bool RedeemBorderVisibles
        {
            get => _redeemBorderVisibles;
            set => this.RaiseAndSetIfChanged(ref _redeemBorderVisibles, value);
        }
        public bool CriteriaBorderVisibles
        {
            get => _criteriaBorderVisibles;
            set => this.RaiseAndSetIfChanged(ref _criteriaBorderVisibles, value);
        }
        public bool QueriesBorderVisibles
        {
            get => _queriesBorderVisibles;
            set => this.RaiseAndSetIfChanged(ref _queriesBorderVisibles, value);
        }
        public bool EarnsBtnTextVisibles
        {
            get => _earnsBtnTextVisibles;
            set => this.RaiseAndSetIfChanged(ref _earnsBtnTextVisibles, value);
        }
        public bool RedeemBtnTextVisibles
        {
            get => _redeemBtnTextVisibles;
            set => this.RaiseAndSetIfChanged(ref _redeemBtnTextVisibles, value);
        }
        public bool QuerieBtnTextVisibles
        {
            get => _querieBtnTextVisibles;
            set => this.RaiseAndSetIfChanged(ref _querieBtnTextVisibles, value);
        }
        public bool CriteriaBtnTextVisibles
        {
            get => _criteriaBtnTextVisibles;
            set => this.RaiseAndSetIfChanged(ref _criteriaBtnTextVisibles, value);
        }
        public string NotificationCount
        {
            get => _notificationCount;
            set => this.RaiseAndSetIfChanged(ref _notificationCount, value);
        }
        public bool NotificationCountVisible
        {
            get => _notificationCountVisible;
            set => this.RaiseAndSetIfChanged(ref _notificationCountVisible, value);
        }

        /// <summary>
        /// Read by SetUIComponents to pick the content to fetch. The constructor assigns it before
        /// the load starts, and setting it later does not reload anything.
        /// </summary>
        public string ProgramCode { get; set; }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        /// <summary>
        /// Gets the notification command.
        /// </summary>
        /// <value>The notification command.</value>
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        /// <summary>
        /// Gets the help support command.
        /// </summary>
        /// <value>The help support command.</value>
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }



        /// <summary>
        /// ProgramCode must be assigned before SetUIComponents starts, because the load reads it
        /// straight away. The commands wrap the Execute methods in synchronous ReactiveCommands, so
        /// the observables those methods return are discarded.
        /// </summary>
        public ProgramDetailsPageViewModel(String programCode)
        {
            // Starting from empty strings instead of null gives bindings a non-null value before
            // any content arrives.
            VisitContent = string.Empty;
            VisitContent2 = string.Empty;
            VisitContent3 = string.Empty;
            VisitContent4 = string.Empty;
            NotificationCommand = ReactiveCommand.Create(() =>
            {
                ExecuteNotificationCommand();
            });

            HelpSupportCommand = ReactiveCommand.Create(() =>
            {
                ExecuteHelpSupportCommand();
            });
            BackRedirectCommand = ReactiveCommand.Create(() =>
            {
                ExecuteBackRedirectCommand();
            });

            ProgramCode = programCode;
            SetUIComponents();
        }
        /// <summary>
        /// Executes the back redirect command.
        /// </summary>
        /// <returns><c>IObservable</c> IObservable execute back redirect command.</returns>
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {


            // The pop is queued on the main thread and not awaited here. The returned observable
            // therefore completes at once, before navigation finishes.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();

            });
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Executes the help support command.
        /// </summary>
        /// <returns><c>IObservable</c> IObservable execute help support command.</returns>
        private IObservable<Unit> ExecuteHelpSupportCommand()
        {


            // Each run pushes a new ContactUsPage instance. Two quick presses queue two pushes.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());

            });
            return Observable.Return(Unit.Default);
        }
        /// <summary>
        /// Executes the notification command.
        /// </summary>
        /// <returns>The notification command.</returns>
        private IObservable<Unit> ExecuteNotificationCommand()
        {


            // Like the help command, every run queues a push of a fresh NotificationPage.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());

            });


            return Observable.Return(Unit.Default);
        }


        /// <summary>
        /// Marked obsolete, so callers get a compiler warning. Under the C# rule for obsolete
        /// members, warnings for the obsolete Device call inside are suppressed.
        /// </summary>
        [Obsolete]
        public IObservable<Unit> ExecuteEarnTab()
        {
            // The try only covers queuing the delegate. An exception thrown by the setters inside
            // runs later on the main thread and is not caught here.
            try
            {

                Device.BeginInvokeOnMainThread(async () =>
                {

                    // Shows the earn panel alone and highlights its border in the four-tab bar.
                    // The button label flags keep their current values.
                    EarnsVisible = true;
                    RedeemVisible = false;
                    QueriesVisible = false;
                    CriteriaVisible = false;

                    EarnsBorderVisible = true;
                    RedeemBorderVisible = false;
                    CriteriaBorderVisible = false;
                    QueriesBorderVisible = false;

                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            // Returns a completed Unit at once, before the queued flag changes have run.
            return Observable.Return(Unit.Default);
        }
        [Obsolete]
        public IObservable<Unit> ExecuteRedeemTab()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {

                    // Shows only the redeem panel and moves the four-tab highlight to the redeem
                    // border.
                    EarnsVisible = false;
                    RedeemVisible = true;
                    QueriesVisible = false;
                    CriteriaVisible = false;
                    EarnsBorderVisible = false;
                    RedeemBorderVisible = true;
                    CriteriaBorderVisible = false;
                    QueriesBorderVisible = false;
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return Observable.Return(Unit.Default);
        }
        [Obsolete]
        public IObservable<Unit> ExecuteCriteriaTab()
        {
            try
            {

                Device.BeginInvokeOnMainThread(async () =>
                {

                    // Sets QueriesVisible together with CriteriaBorderVisible, while
                    // ExecuteQueriesTab sets CriteriaVisible with QueriesBorderVisible. The panel
                    // shown and the border highlighted carry different names here, so a rename
                    // must keep both methods in step.
                    EarnsVisible = false;
                    RedeemVisible = false;
                    QueriesVisible = true;
                    CriteriaVisible = false;
                    EarnsBorderVisible = false;
                    RedeemBorderVisible = false;
                    CriteriaBorderVisible = true;
                    QueriesBorderVisible = false;

                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return Observable.Return(Unit.Default);
        }
        [Obsolete]
        public IObservable<Unit> ExecuteQueriesTab()
        {
            try
            {

                Device.BeginInvokeOnMainThread(async () =>
                {

                    // Shows the CriteriaVisible panel and highlights QueriesBorderVisible, the
                    // reverse pairing of ExecuteCriteriaTab.
                    EarnsVisible = false;
                    RedeemVisible = false;
                    QueriesVisible = false;
                    CriteriaVisible = true;
                    EarnsBorderVisible = false;
                    RedeemBorderVisible = false;
                    CriteriaBorderVisible = false;
                    QueriesBorderVisible = true;

                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Three-tab counterpart of ExecuteEarnTab. It sets the same panel flags but puts the
        /// highlight on the border flags ending in "s".
        /// </summary>
        [Obsolete]
        public IObservable<Unit> ExecuteEarnTabs()
        {
            try
            {

                Device.BeginInvokeOnMainThread(async () =>
                {

                    EarnsVisible = true;
                    RedeemVisible = false;
                    QueriesVisible = false;
                    CriteriaVisible = false;

                    EarnsBorderVisibles = true;
                    RedeemBorderVisibles = false;
                    CriteriaBorderVisibles = false;
                    QueriesBorderVisibles = false;

                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return Observable.Return(Unit.Default);
        }
        [Obsolete]
        public IObservable<Unit> ExecuteRedeemTabs()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {

                    // Same panel choice as ExecuteRedeemTab, with the highlight on
                    // RedeemBorderVisibles instead of the four-tab border.
                    EarnsVisible = false;
                    RedeemVisible = true;
                    QueriesVisible = false;
                    CriteriaVisible = false;
                    EarnsBorderVisibles = false;
                    RedeemBorderVisibles = true;
                    CriteriaBorderVisibles = false;
                    QueriesBorderVisibles = false;
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return Observable.Return(Unit.Default);
        }
        [Obsolete]
        public IObservable<Unit> ExecuteQueriesTabs()
        {
            try
            {

                Device.BeginInvokeOnMainThread(async () =>
                {

                    // Like ExecuteQueriesTab, this shows the CriteriaVisible panel while
                    // highlighting QueriesBorderVisibles.
                    EarnsVisible = false;
                    RedeemVisible = false;
                    QueriesVisible = false;
                    CriteriaVisible = true;
                    EarnsBorderVisibles = false;
                    RedeemBorderVisibles = false;
                    CriteriaBorderVisibles = false;
                    QueriesBorderVisibles = true;

                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return Observable.Return(Unit.Default);
        }

        public string IsValidURL(string URL)
        {
            return Regex.Matches(URL, @"(www.+|http.+)([\s]|$)")[0].Value;
        }

        /// <summary>
        /// Runs as async void and is started from the constructor, so the constructor returns
        /// before the content arrives. The property changes made before the first await still
        /// happen during construction. Any exception, whether from the service call,
        /// deserialization or a null member, is caught below and written to the console, and a
        /// failed load leaves only the initial state: the earn panel shown and no tab bar chosen.
        /// </summary>
        private async void SetUIComponents()
        {
            try
            {
                // Set before the first await, so the earn panel is already shown while the request
                // is in flight.
                EarnsVisible = true;
                // Read once here. A count of 0 hides the badge, and any positive count shows it.
                NotificationCount = AppConstants.NotificationCount.ToString();
                NotificationCountVisible = AppConstants.NotificationCount > 0;

                // Asks the service for the content keyed by ProgramCode and the "aboutprogram"
                // type.
                ServiceResponse response = await App.loginService.GetTermsContent(ProgramCode, "aboutprogram");
                // Any status other than OK skips everything below without a toast, leaving the
                // state set above.
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    // The body is parsed as Terms. If its success flag is false, the same body is
                    // parsed again as ErrorMessageResponse in the else branch.
                    var TProgramDetailsPageContent = JsonSerializer.Deserialize<Terms>(response.Content);

                    if (TProgramDetailsPageContent.success)
                    {

                        // All four content fields must be non-empty for the four-tab layout. One
                        // null or empty field, whichever it is, sends the load to the three-tab
                        // layout. For example, content1 to content3 filled and content4 empty
                        // gives three tabs.
                        if (!string.IsNullOrEmpty(TProgramDetailsPageContent.values.content1) && !string.IsNullOrEmpty(TProgramDetailsPageContent.values.content2) && !string.IsNullOrEmpty(TProgramDetailsPageContent.values.content3) && !string.IsNullOrEmpty(TProgramDetailsPageContent.values.content4))
                        {
                            // Only the plain four-tab flags are set here: earn is chosen and all
                            // four button labels are shown.
                            FourTabsVisible = true;
                            EarnsBtnTextVisible = true;
                            EarnsBorderVisible = true;
                            EarnsVisible = true;
                            RedeemBtnTextVisible = true;
                            QuerieBtnTextVisible = true;
                            CriteriaBtnTextVisible = true;
                            // item2 to item5 all refer to the same values object, and each one is
                            // read for a single contentN field.
                            var item2 = TProgramDetailsPageContent.values;
                            var item3 = TProgramDetailsPageContent.values;
                            var item4 = TProgramDetailsPageContent.values;
                            var item5 = TProgramDetailsPageContent.values;


                            // The condition above already ensures every field is non-empty, so
                            // each of these four checks passes in this branch.
                            if (!string.IsNullOrEmpty(item2.content1))
                            {
                                VisitContent = item2.content1;
                                // The content goes inside the div as-is, with no encoding, so any
                                // markup it holds is rendered by the web view.
                                HtmlWebViewSource SourceItems = new HtmlWebViewSource()
                                {

                                    Html = (@"<html><head> </head><body><div>" + VisitContent + "</div></body></html>")
                                };
                                // Assigning a new source object raises the change for Source, so a
                                // bound view picks up the new page.
                                Source = SourceItems;
                            }
                            if (!string.IsNullOrEmpty(item3.content2))
                            {
                                VisitContent2 = item3.content2;
                                HtmlWebViewSource SourceItems = new HtmlWebViewSource()
                                {

                                    Html = (@"<html><head> </head><body><div>" + VisitContent2 + "</div></body></html>")
                                };
                                Source2 = SourceItems;
                            }
                            if (!string.IsNullOrEmpty(item4.content3))
                            {
                                VisitContent3 = item4.content3;
                                HtmlWebViewSource SourceItems = new HtmlWebViewSource()
                                {

                                    Html = (@"<html><head> </head><body><div>" + VisitContent3 + "</div></body></html>")
                                };
                                Source3 = SourceItems;

                            }
                            if (!string.IsNullOrEmpty(item5.content4))
                            {
                                VisitContent4 = item5.content4;
                                HtmlWebViewSource SourceItems = new HtmlWebViewSource()
                                {

                                    Html = (@"<html><head> </head><body><div>" + VisitContent4 + "</div></body></html>")
                                };
                                Source4 = SourceItems;
                            }



                        }
                        else
                        {
                            // Three-tab layout: the bar uses only the flags ending in "s". The
                            // criteria label is hidden, and CriteriaVisibile and the plain
                            // CriteriaBorderVisible are cleared as well.
                            ThreeTabsVisible = true;
                            EarnsBtnTextVisibles = true;
                            EarnsBorderVisibles = true;
                            EarnsVisible = true;
                            RedeemBtnTextVisibles = true;
                            QuerieBtnTextVisibles = true;
                            CriteriaBtnTextVisibles = false;
                            CriteriaVisibile = false;
                            CriteriaBorderVisible = false;
                            var item2 = TProgramDetailsPageContent.values;
                            var item3 = TProgramDetailsPageContent.values;
                            var item4 = TProgramDetailsPageContent.values;
                            var item5 = TProgramDetailsPageContent.values;

                            // Here the checks matter because any slot may be empty. An empty slot
                            // leaves its VisitContent at the empty string and its Source null, so
                            // that tab's web view has nothing to show.
                            if (!string.IsNullOrEmpty(item2.content1))
                            {
                                VisitContent = item2.content1;
                                HtmlWebViewSource SourceItems = new HtmlWebViewSource()
                                {

                                    Html = (@"<html><head> </head><body><div>" + VisitContent + "</div></body></html>")
                                };
                                Source = SourceItems;
                            }
                            if (!string.IsNullOrEmpty(item3.content2))
                            {
                                VisitContent2 = item3.content2;
                                HtmlWebViewSource SourceItems = new HtmlWebViewSource()
                                {

                                    Html = (@"<html><head> </head><body><div>" + VisitContent2 + "</div></body></html>")
                                };
                                Source2 = SourceItems;
                            }
                            if (!string.IsNullOrEmpty(item4.content3))
                            {
                                VisitContent3 = item4.content3;
                                HtmlWebViewSource SourceItems = new HtmlWebViewSource()
                                {

                                    Html = (@"<html><head> </head><body><div>" + VisitContent3 + "</div></body></html>")
                                };
                                Source3 = SourceItems;

                            }
                            // content4 is still turned into Source4 when present, even though the
                            // criteria tab is hidden. This happens, for example, when content2 was
                            // the empty field.
                            if (!string.IsNullOrEmpty(item5.content4))
                            {
                                VisitContent4 = item5.content4;
                                // These repeat the clears made at the top of this branch. The
                                // values are already false, so RaiseAndSetIfChanged raises
                                // nothing.
                                CriteriaBorderVisible = false;
                                CriteriaVisibile = false;
                                HtmlWebViewSource SourceItems = new HtmlWebViewSource()
                                {

                                    Html = (@"<html><head> </head><body><div>" + VisitContent4 + "</div></body></html>")
                                };
                                Source4 = SourceItems;
                            }
                        }
                    }
                    else
                    {
                        // Reached only for an OK response whose success flag is false. The error
                        // text from the body is shown through the toast service resolved for
                        // IToast.
                        var ErrorMessageResponse = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);


                        DependencyService.Get<IToast>().ShowToastMsg(ErrorMessageResponse.error);


                    }
                }
            }
            catch (Exception ex)
            {
                // No toast is shown from here. A thrown failure stays invisible to the user,
                // unlike a response that returns success false.
                Console.WriteLine(ex);
            }
        }
    }
}
