/*
 * Hosts XAML-defined content; the code only initialises its components.
 */
using System.Windows.Controls;

namespace Launcher.src.components.setting
{
  public partial class SteamList : UserControl
  {
    public SteamList()
    {
      this.InitializeComponent();
    }
  }
}
