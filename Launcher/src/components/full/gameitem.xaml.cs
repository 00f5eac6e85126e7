/*
 * Code-behind for the game item control; it only loads its XAML components, and its Loaded handler
 * does nothing.
 */
using Launcher.src.utils;
using Redux.action;
using System.Windows;
using System.Windows.Controls;

namespace Launcher.src.components.full
{
    /// <summary>
    /// gameitem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class GameItem : UserControl
    {
        public GameItem()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
