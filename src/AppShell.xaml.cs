/*
 * Root shell whose layout is defined in its XAML, which InitializeComponent loads.
 */
namespace DormeDex
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }
    }
}
