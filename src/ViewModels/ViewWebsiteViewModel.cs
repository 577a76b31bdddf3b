/*
 * Backs a page that shows configured link text as HTML in a web view, plus commands for
 * notifications, help and going back. The constructor wires three navigation commands and then
 * starts SetUIComponents. That method fetches the externallinks terms content for the program
 * code, finds the first web link in it, forces an https scheme, wraps the link in an anchor and
 * publishes the result through Source. VisitContent holds the text at each stage and is rewritten
 * by IsValidURL as a side effect, so the two methods share it and must run in that order.
 */
using ReactiveUI;
using System;
using System.Reactive;
using DormeDex.Views;
using System.Reactive.Linq;
using Microsoft.Maui.Controls;
using DormeDex.DependencyServices;
using System.Text.RegularExpressions;
using System.Net.Http;
using DormeDex.Services.IServices;
using DormeDex.Models;
using System.Text.Json;
using DormeDex.Constants;
using System.Net;
using DormeDex.Models.ServiceModel;

namespace DormeDex.ViewModels
{
    public class ViewWebsiteViewModel : ReactiveObject
    {
        public string ProgramCode { get; set; }
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }

        public string _visitContent;
        public string VisitContent
        {
            get { return _visitContent; }
            set { this.RaiseAndSetIfChanged(ref _visitContent, value); }
        }

        private HtmlWebViewSource source;
        public HtmlWebViewSource Source
        {
            get { return source; }
            set { this.RaiseAndSetIfChanged(ref source, value); }
        }
        private string _notificationCount;
        public string NotificationCount
        {
            get => _notificationCount;
            set => this.RaiseAndSetIfChanged(ref _notificationCount, value);
        }

        private bool _notificationCountVisible;

        public bool NotificationCountVisible
        {
            get => _notificationCountVisible;
            set => this.RaiseAndSetIfChanged(ref _notificationCountVisible, value);
        }

        public ViewWebsiteViewModel(string programCode)
        {
            VisitContent = string.Empty;
            
            // Each command pushes or pops a page on the main thread and returns Unit at once, so
            // the command completes before the navigation does.
            NotificationCommand = ReactiveCommand.CreateFromObservable(() => ExecuteNotificationCommand());
            HelpSupportCommand = ReactiveCommand.CreateFromObservable(() => ExecuteHelpSupportCommand());
            BackRedirectCommand = ReactiveCommand.CreateFromObservable(() => ExecuteBackRedirectCommand());
            // ProgramCode must be set before SetUIComponents runs, because that method reads it
            // for the fetch. The call is not awaited, so the constructor returns while the request
            // may still be running.
            ProgramCode = programCode;
            SetUIComponents();

        }
        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result1 = App.Current.MainPage;
                await result1.Navigation.PushAsync(new ContactUsPage());
            });
            return Observable.Return(Unit.Default);
        }
        private IObservable<Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result1 = App.Current.MainPage;
                await result1.Navigation.PushAsync(new NotificationPage());
            });
            return Observable.Return(Unit.Default);
        }

        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result1 = App.Current.MainPage;
                await result1.Navigation.PopAsync();
            });
            return Observable.Return(Unit.Default);
        }

        public string IsValidURL(string URL)
        {
            string httpLink = string.Empty;
            // \S+ runs to the next whitespace, so characters attached to the link, such as a
            // trailing period or a closing tag, become part of the match. Only the first match is
            // used.
            MatchCollection matches = Regex.Matches(URL, @"(www\S+|http\S+)");
            if (matches.Count == 0)
                return httpLink;
           
            httpLink = matches[0].Value.ToString();
            // The check ignores case, but the replacement is case-sensitive. A match that starts
            // with "www" gets the https scheme in front.
            if (!httpLink.ToLower().Contains("https"))
            {
                httpLink = httpLink.StartsWith("www") ? "https://" + httpLink : httpLink.Replace("http", "https");
                // Writes the upgraded link back into VisitContent, so the caller sees the
                // rewritten text as well as the returned link.
                VisitContent = VisitContent.Replace(matches[0].Value.ToString(), httpLink);
            }
            // Empty when nothing matched; otherwise the first link, either upgraded or already
            // containing https.
            return httpLink;

        }
        /// <summary>
        /// This is async void, so its exceptions never reach a caller. The catch below writes them
        /// to the console, and the page then stays blank with no message.
        /// </summary>
        private async void SetUIComponents()
        {
            try
            {
                // The badge values come from the shared count and are set before the await, so
                // they show even if the fetch fails.
                NotificationCount = AppConstants.NotificationCount.ToString();
                NotificationCountVisible = AppConstants.NotificationCount > 0;
                ServiceResponse response = await App.loginService.GetTermsContent(ProgramCode, "externallinks");

                // Any status other than OK is ignored silently, leaving Source unset.
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    Terms serviceModel = JsonSerializer.Deserialize<Terms>(response.Content);

                    if (serviceModel.success)
                    {
                        TermsContent content = serviceModel.values;
                        if (!string.IsNullOrEmpty(content.content1))
                        {
                            VisitContent = content.content1;

                            // Must run after VisitContent is assigned, because IsValidURL searches
                            // and rewrites that property.
                            string data = IsValidURL(VisitContent);
                            if (!string.IsNullOrEmpty(data))
                            {
                                // Replace wraps every occurrence of the link, not only the first.
                                // target _self opens the link in the same frame.
                                content.content1 = VisitContent.Replace(data, "<a href='" + data + "' target='_self'>" + data + "</a>");
                                VisitContent = content.content1;
                            }


                            // When no link was found, data is the empty string and becomes the
                            // BaseUrl.
                            HtmlWebViewSource htmlSource = new HtmlWebViewSource
                            {
                                BaseUrl = data,
                                Html = "<html><head> </head><body><div>" + VisitContent + "</div></body></html>"
                            };
                            Source = htmlSource;
                        }
                    }
                    else
                    {
                        // When success is false, the same body is read again as an error object
                        // and its error text is shown as a toast.
                        ErrorMessageResponse errorMessage = JsonSerializer.Deserialize<ErrorMessageResponse>(response.Content);
                        DependencyService.Get<IToast>().ShowToastMsg(errorMessage.error);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }


    }
}
