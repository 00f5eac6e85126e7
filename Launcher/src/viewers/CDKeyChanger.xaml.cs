/*
 * Window whose code only loads its layout from the XAML.
 */
using System.Windows;

namespace Launcher.src.viewers
{
    public partial class CDKeyChanger : Window
    {
        public CDKeyChanger()
        {
            InitializeComponent();
        }
    }
}
