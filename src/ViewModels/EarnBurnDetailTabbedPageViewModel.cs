/*
 * A ReactiveObject with no state or commands; its only member is an empty parameterless
 * constructor.
 */
using DormeDex.Constants;
using DormeDex.DependencyServices;
using DormeDex.Models;
using DormeDex.Services;
using DormeDex.Views;

namespace DormeDex.ViewModels
{
    public class EarnBurnDetailTabbedPageViewModel : ReactiveUI.ReactiveObject
    {
        public EarnBurnDetailTabbedPageViewModel()
        {

        }
    }
}
