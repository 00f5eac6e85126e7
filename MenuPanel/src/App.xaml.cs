using System.Windows;

namespace MenuPanel
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Menu is the full panel window (edit mode and save); MainWindow is not started.
            new Menu().Show();
        }
    }
}
