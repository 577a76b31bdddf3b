/*
 * Android implementation of IToast that shows the message as a long-duration toast using the
 * application context, so no activity reference is needed.
 */
using Android.App;
using Android.Widget;
using DormeDex.DependencyServices;
using Long = Java.Lang.Long;

namespace DormeDex.Platforms.Android.DependencyServices
{
    public class DisplayToast : IToast 

    {
        public void ShowToastMsg(string message)
        {
            Toast.MakeText(global::Android.App.Application.Context, message, ToastLength.Long).Show();
        }
    }
}
