/*
 * Holds the program code, user name and message shown after a successful checkout, and offers one
 * command that leads on to the rewards category page. The command posts a navigation push onto the
 * main thread and returns at once. The new page gets the same program code and user name that were
 * passed into the constructor.
 */
using ReactiveUI;
using System;
using System.Net.Http.Json;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.Json;
using Acr.UserDialogs;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Resources.String;
using DormeDex.Views;
using DormeDex.DependencyServices;
using Microsoft.Maui.Storage;
using Newtonsoft.Json.Linq;

namespace DormeDex.ViewModels
{
    public class CheckOutSuccessViewModel : ReactiveObject
    {
        public string ProgramCode { get; set; }
        public string UserName { get; set; }
        public string SuccessMessage { get; set; }

        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public CheckOutSuccessViewModel(string programcode, string username,string successmessage)
        {
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            ProgramCode = programcode;
            UserName = username;
            SuccessMessage = successmessage;
        }
     
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () => {   
                await Application.Current.MainPage.Navigation.PushAsync(new RewardsCategoryPage(ProgramCode,UserName));

            });
            return Observable.Return(Unit.Default);
        }

    }
}
