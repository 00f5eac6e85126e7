using System.Windows.Controls;

namespace Launcher.src.components.util
{
    /// <summary>
    /// A ring that turns while it is shown.
    /// </summary>
    public partial class SwirlSpinner : UserControl
    {
        public SwirlSpinner()
        {
            InitializeComponent();
        }
    }
}
