/*
 * Builds the app from App and registers DisplayToast as the IToast that DependencyService.Get
 * returns, which the terms popup uses for its toasts.
 */
using DormeDex.DependencyServices;
using DormeDex.Platforms.Android.DependencyServices;

namespace DormeDex
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<App>();
            DependencyService.Register<IToast, DisplayToast>();
            return builder.Build();
        }
    }
}
