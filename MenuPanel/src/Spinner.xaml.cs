/*
 * User control whose code only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace MenuPanel
{
    public partial class Spinner : UserControl
    {
        public Spinner()
        {
            InitializeComponent();
        }
    }
}
