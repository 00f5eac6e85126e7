/*
 * Shows the quick menu. Once loaded, it binds the item list, puts the store's logo on the Logo
 * image, and builds one menu entry per element of the config's quickMenu data array. Clicking an
 * entry's image launches its target according to its type, and a launch failure is reported in a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using Launcher.src.utils;
using Newtonsoft.Json.Linq;
using State = Launcher.src.redux.state.State;
using QuickMenuCollection = Launcher.src.collection.quickMenu.QuickMenuCollection;
using QuickMenuItem = Launcher.src.collection.quickMenu.QuickMenuItem;

namespace Launcher.src.components.bottom
{
    /// <summary>
    /// QuickMenu.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class QuickMenu
    {
        /// <summary>
        /// Config snapshot taken from the store on each list render.
        /// </summary>
        ImmutableDictionary<string, JObject> config;
        private void RenderToIcon()
        {
            State state = App.Store.GetState();

            // Queued at background priority; the state read above is captured, so the logo comes
            // from the state as it was at the time of the call.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => {
                Logo.Source = state.Common.Logo;
            }));
        }

        private void RenderToList()
        {
            State state = App.Store.GetState();
            this.config = state.Common.Config;
            // The cast needs quickMenu.data to be a JSON array; each element supplies src, name,
            // type and target.
            JArray data = (JArray)config["quickMenu"]["data"];

            List<QuickMenuItem> list = new List<QuickMenuItem>();

            for (int i = 0; i < data.Count; i++)
            {
                // The image key drops everything from the first dot of src, so "icon.png" looks up
                // "image:icon".
                list.Add(new QuickMenuItem{
                    Src = Helper.GetImageFromState(state, "image:" + data[i]["src"].ToString().Split('.')[0]),
                    Name = (string)data[i]["name"],
                    Type = (string)data[i]["type"],
                    Target = (string)data[i]["target"],
                });         
            }

            _col.Copy(list);
        }
        private readonly QuickMenuCollection _col = new QuickMenuCollection();
        public QuickMenu()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MenuItemControl.ItemsSource = _col;
            RenderToIcon();
            RenderToList();
        }

        private void Menu_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image image = sender as System.Windows.Controls.Image;

            if(image != null)
            {
                QuickMenuItem menu = image.DataContext as QuickMenuItem;
                if(menu != null)
                {
                    try
                    {
                        // Types other than link, file and cmd match no case and do nothing.
                        switch (menu.Type)
                        {
                            case "link":
                            case "file":
                                Process.Start(menu.Target);
                                break;
                            case "cmd":
                                // Runs Target through cmd.exe with /C, so "dir" becomes "/C dir"
                                // and the shell exits when the command ends; the window is hidden.
                                ProcessStartInfo startInfo = new ProcessStartInfo
                                {
                                    CreateNoWindow = true,
                                    WindowStyle = ProcessWindowStyle.Hidden,
                                    UseShellExecute = true,
                                    Arguments = string.Format("/C {0}", menu.Target),
                                    FileName = "cmd.exe"
                                };
                                Process.Start(startInfo);
                                break;
                        }
                    }catch(Exception)
                    {
                        MessageBox.Show("응용 프로그램을 찾을 수 없습니다.");
                    }
                }
            }
        }
    }
}
