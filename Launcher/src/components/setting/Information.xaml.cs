/*
 * Information panel whose buttons open web pages through the system shell or start the external
 * updater in check mode from the application's startup folder.
 */
using System.Windows;
using System.Windows.Controls;

namespace Launcher.src.components.setting
{
    public partial class Information : UserControl
    {
        public Information()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {  
            System.Diagnostics.Process.Start("http://www.company.example");
        }
       
        private void Update_Click(object sender, RoutedEventArgs e)
        {          
            // The working directory is set so the relative "Updater.exe" name resolves in the
            // application's startup folder.
            System.Diagnostics.ProcessStartInfo ProInfo = new System.Diagnostics.ProcessStartInfo();

            ProInfo.WorkingDirectory = App.StartupPath;
            ProInfo.FileName = "Updater.exe";
            ProInfo.Arguments = "-check";

            // The launch is logged before starting the process, so the entry exists even if the
            // start throws.
            App.WriteLog(string.Format("캔디 런처 -> 업데이터 실행: {0}", App.StartupPath), false);
            System.Diagnostics.Process.Start(ProInfo);
        }

        private void AlsaDexLogo_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.company.example");
        }

        private void CandyLogo_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://shop.example");
        }
    }
}
