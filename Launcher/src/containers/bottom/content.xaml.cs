/*
 * Holds the code-behind for the bottom content area; the constructor only loads its XAML.
 */
using Launcher.src.redux.action;
using Launcher.src.redux.state;
using Launcher.src.utils;
using System.Windows;
using System.Windows.Controls;

namespace Launcher.src.containers.bottom
{
    /// <summary>
    /// Content.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Content : UserControl
    {
        public Content()
        {
            InitializeComponent();
        }
    }
}
