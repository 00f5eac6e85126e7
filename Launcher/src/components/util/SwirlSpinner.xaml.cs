using System.Windows.Controls;

namespace Launcher.src.components.util
{
    /// <summary>
    /// A ring that turns while it is shown; it starts collapsed until code shows it.
    /// </summary>
    public partial class SwirlSpinner : UserControl
    {
        public SwirlSpinner()
        {
            InitializeComponent();
        }
    }
}
