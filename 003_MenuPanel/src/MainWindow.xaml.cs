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
        private List<MenuListItem> _list = new List<MenuListItem>();

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Spinner.Visibility = Visibility.Visible;
            // Background priority lets the window render the spinner before the file parsing runs
            // on the UI thread.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                try
                {
                    var t = Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher");

                    int left = Convert.ToInt32(t.GetValue("left"));
                    this.Left = left;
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

            // The default file holds an empty "menu" array, so the next launch shows an empty
            // panel instead of this message. Writing it fails if the resources folder does not
            // exist.
            if (!File.Exists(path))
            {
                //1. 설정파일 없을 시, 기본 정보가 들어있는 설정파일 만들어주기.
                JObject b = new JObject();
                b.Add("menu", new JArray());

                File.WriteAllText(path, b.ToString());
                MessageBox.Show("설정 파일을 찾을 수 없습니다.");
                Environment.Exit(0);
                return;
            }

            // The parse happens outside the try, so malformed JSON does not get the "damaged file"
            // message.
            JObject data = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path));

            // Any missing key, bad number or non-object entry ends up in the catch, and the
            // process exits without showing a partial menu.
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
                            var d = new MenuListItem();

                            d.Index = int.Parse(item["index"].ToString());
                            d.IndexColor = item["indexColor"].ToString();
                            d.FontColor = item["fontColor"].ToString();
                            d.enFontColor = item["enFontColor"].ToString();
                            d.Thumbnail = GetImage(item["thumbnail"].ToString());
                            d.Title = item["title"].ToString();
                            d.Layout = int.Parse(item["layout"].ToString());
                            d.Items = ParseItemData(d, item["items"] as JArray);

                            _list.Add(d);
                        }
                        else
                        {
                            throw new TypeAccessException();
                        }
                    }
                }
                else
                {
                    throw new TypeAccessException();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("설정 파일이 손상되었습니다.");
                Environment.Exit(0);
                return;
            }
        }

        private ObservableCollection<MenuItem> ParseItemData(MenuListItem origin, JArray items)
        {
            ObservableCollection<MenuItem> list = new ObservableCollection<MenuItem>();
            // Every element of "items" is cast to JObject, so a non-object entry or a missing
            // "items" array throws here and reaches the catch in ParseData.
            foreach (JObject item in items)
            {
                var c = new MenuItem();
                c.Type = item["type"].ToString();
                // Dividers keep this default white color. Categories replace it with their own
                // "color" value.
                c.Color = "#FFF";

                if (c.Type == "divider")
                {
                    list.Add(c);
                    continue;
                }

                else if (c.Type == "category") // 카테고리 지정시
                {
                    c.Name = item["name"].ToString();
                    c.Color = item["color"].ToString();
                }

                else
                {
                    c.Name = item["name"].ToString();
                    c.enName = item["enName"].ToString();
                    // Dividing by 1000 shows the price in thousands with one decimal place, so
                    // 4500 becomes "4.5". Prices must be whole integers, because int.Parse rejects
                    // "4500.0".
                    c.Price = string.Format("{0:0.0}", int.Parse(item["price"].ToString()) / 1000f);
                    c.IsRecommend = bool.Parse(item["isRecommend"].ToString());
                    c.IsHot = bool.Parse(item["isHot"].ToString());

                    // Items in a section with layout 1 never read "explain", so that key may be
                    // left out there. Other layouts require it.
                    if (origin.Layout != 1)
                    {
                        c.Explain = item["explain"].ToString();
                    }
                }

                list.Add(c);
            }

            return list;
        }

        private ImageSource GetImage(string path)
        {
            path = Helper.GetRelationPath(Environment.CurrentDirectory, path);
            BitmapImage img = null;

            if (!File.Exists(path))
            {
                return img;
            }

            img = new BitmapImage();
            if (img != null)
            {
                img.BeginInit();
                // OnLoad reads the whole file during EndInit, so the image file is not kept open.
                // Freezing the image lets it be shared across threads.
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.UriSource = new Uri(path);
                img.EndInit();

                if (img.CanFreeze)
                {
                    img.Freeze();
                }
            }
            return img;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Environment.Exit(0);
        }
    }
}
