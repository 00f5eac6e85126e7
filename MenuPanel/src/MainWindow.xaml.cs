/*
 * Loads a menu from a JSON file when the window opens and shows it in a list control. A
 * background-priority dispatcher callback reads an optional horizontal position from the registry,
 * parses the file into MenuListItem objects held in _list, then binds that list and hides the
 * spinner. ParseData builds each entry and passes its "items" array to ParseItemData, which maps
 * each child by its "type", while GetImage loads thumbnails. A missing or malformed file shows a
 * message and ends the process.
 */
using MenuPanel.Collection;
using MenuPanel.Util;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace MenuPanel
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Filled only by ParseData and bound as ItemsSource after parsing; a List raises no change
        /// notifications, so later additions would not reach the control.
        /// </summary>
        private List<MenuListItem> _list = new List<MenuListItem>();

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Spinner.Visibility = Visibility.Visible;
            // Background priority lets the spinner render before parsing runs on the UI thread.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                try
                {
                    var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher");

                    // Any failure here, such as an absent key (null) or a non-numeric value, is
                    // swallowed and the window keeps its XAML position.
                    this.Left = Convert.ToInt32(key.GetValue("left"));
                }
                catch { }

                ParseData();
                Top = 0;
                MenuListControl.ItemsSource = _list;
                Spinner.Visibility = Visibility.Hidden;
            }));
        }

        private void ParseData()
        {
            string path = Path.Combine("C:\\Candy Launcher", "resources\\menu.json");

            if (!File.Exists(path))
            {
                // 설정파일 없을 시, 기본 정보가 들어있는 설정파일 만들어주기.
                JObject defaults = new JObject();
                defaults.Add("menu", new JArray());

                // The written file holds an empty "menu" array, so the next launch parses
                // successfully and shows an empty list.
                File.WriteAllText(path, defaults.ToString());
                MessageBox.Show("설정 파일을 찾을 수 없습니다.");
                // Exit ends the process, so the return after it is never reached.
                Environment.Exit(0);
                return;
            }

            JObject data = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path));

            try
            {
                var menuData = data["menu"] as JArray;

                if (menuData != null)
                {
                    for (int i = 0; i < menuData.Count; i++)
                    {
                        var item = menuData[i] as JObject;
                        if (item != null)
                        {
                            var listItem = new MenuListItem();

                            // A missing key makes item[...] null and ToString throw, and a bad
                            // number throws a FormatException; the catch below turns every such
                            // error, including those from ParseItemData, into the corrupted-file
                            // exit.
                            listItem.Index = int.Parse(item["index"].ToString());
                            listItem.IndexColor = item["indexColor"].ToString();
                            listItem.FontColor = item["fontColor"].ToString();
                            listItem.enFontColor = item["enFontColor"].ToString();
                            listItem.Thumbnail = GetImage(item["thumbnail"].ToString());
                            listItem.Title = item["title"].ToString();
                            listItem.Layout = int.Parse(item["layout"].ToString());
                            listItem.Items = ParseItemData(listItem, item["items"] as JArray);

                            _list.Add(listItem);
                        }
                        else
                        {
                            // TypeAccessException serves only to jump to the catch.
                            throw new TypeAccessException();
                        }
                    }
                }
                else
                {
                    throw new TypeAccessException();
                }
            }
            catch
            {
                MessageBox.Show("설정 파일이 손상되었습니다.");
                Environment.Exit(0);
                return;
            }
        }

        private ObservableCollection<MenuItem> ParseItemData(MenuListItem origin, JArray items)
        {
            ObservableCollection<MenuItem> list = new ObservableCollection<MenuItem>();
            // Each element is cast to JObject, so a non-object element throws and reaches
            // ParseData's catch.
            foreach (JObject item in items)
            {
                var menuItem = new MenuItem();
                menuItem.Type = item["type"].ToString();
                // White is the default; only categories override it.
                menuItem.Color = "#FFF";

                // Dividers keep just Type and Color and read no other keys.
                if (menuItem.Type == "divider")
                {
                    list.Add(menuItem);
                    continue;
                }

                else if (menuItem.Type == "category") // 카테고리 지정시
                {
                    menuItem.Name = item["name"].ToString();
                    menuItem.Color = item["color"].ToString();
                }

                else
                {
                    menuItem.Name = item["name"].ToString();
                    menuItem.enName = item["enName"].ToString();
                    // Price is divided by 1000 and formatted to one decimal in the current
                    // culture, e.g. 4500 becomes "4.5" and 12000 becomes "12.0".
                    menuItem.Price = string.Format("{0:0.0}", int.Parse(item["price"].ToString()) / 1000f);
                    menuItem.IsRecommend = bool.Parse(item["isRecommend"].ToString());
                    menuItem.IsHot = bool.Parse(item["isHot"].ToString());

                    // "explain" is required for every regular item unless the parent layout is 1,
                    // where it is neither read nor set.
                    if (origin.Layout != 1)
                    {
                        menuItem.Explain = item["explain"].ToString();
                    }
                }

                list.Add(menuItem);
            }

            return list;
        }

        private ImageSource GetImage(string path)
        {
            path = Helper.GetRelationPath(Environment.CurrentDirectory, path);

            // A missing file yields a null thumbnail instead of an error.
            if (!File.Exists(path))
            {
                return null;
            }

            BitmapImage img = new BitmapImage();
            img.BeginInit();
            // OnLoad reads the image fully at EndInit so the file is not kept open, and freezing
            // makes the bitmap immutable and usable across threads.
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.UriSource = new Uri(path);
            img.EndInit();

            if (img.CanFreeze)
            {
                img.Freeze();
            }
            return img;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole process immediately rather than only closing the window.
            Environment.Exit(0);
        }
    }
}
