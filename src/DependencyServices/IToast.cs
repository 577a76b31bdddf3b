/*
 * Declares one method that takes a message string to show as a toast.
 */
namespace DormeDex.DependencyServices
{
    public interface IToast
    {
        public void ShowToastMsg(string msg);
    }
}
