/*
 * Shows the color entries from the store's config as a bound list, lets the user pick a new color
 * for one entry, and can reset them all. On load, the shared collection becomes the list's item
 * source and is filled from config["color"]. A button click opens a WinForms color dialog, writes
 * the chosen hex back under that row's key and dispatches SetColor. A reset dispatches the colors
 * from the helper and rebuilds the list.
 */
using Launcher.src.components.setting.collection.color;
using Launcher.src.redux.action.common;
using Launcher.src.utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Forms = System.Windows.Forms;

namespace Launcher.src.components.setting
{
    public partial class Color : UserControl
    {
        public Color()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Bound to ColorList once at load, so later changes to it reach the list without binding
        /// again.
        /// </summary>
        private ColorCollection _collection = new ColorCollection();

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.ColorList.ItemsSource = this._collection;
            this.RenderToList();
        }

        private void RenderToList()
        {
            // Only string values become rows, and only for the keys matched below.
            foreach (KeyValuePair<string, JToken> item in App.Store.GetState().Common.Config["color"])
            {
                if (item.Value.Type == JTokenType.String)
                {
                    var color = new ColorItem();
                    color.Name    = item.Value.ToString();
                    color.Key     = item.Key;

                    switch (item.Key)
                    {
                        case "cfColor":
                            color.Text = "카테고리 제목";
                            break;
                        case "ctColor":
                            color.Text = "카테고리 이름";
                            break;
                        case "gColor":
                            color.Text = "게임 이름";
                            break;
                        case "rcColor":
                            color.Text = "추천 게임";
                            break;
                        case "tColor":
                            color.Text = "인기 게임";
                            break;
                        case "sColor":
                            color.Text = "제어판";
                            break;
                        case "ncColor":
                            color.Text = "공지사항";
                            break;
                        case "scColor":
                            color.Text = "실시간 검색어";
                            break;
                        case "ycColor":
                            color.Text = "유튜브";
                            break;
                        case "scroll":
                            color.Text = "스크롤바";
                            break;
                        // This continue skips to the next config entry, so keys without a label
                        // get no row.
                        default:
                            continue;
                    }


                    this._collection.Add(color);
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var target = e.OriginalSource as Button;

            if (target != null)
            {
                var item = target.DataContext as ColorItem;
                if (item != null)
                {
                    // 선택기 호출
                    var colorDialog = new Forms.ColorDialog();
                    if (colorDialog.ShowDialog() == Forms.DialogResult.OK)
                    {
                        
                        // The mask drops the alpha byte and X6 pads to six hex digits. For
                        // example, ARGB FF0000FF becomes 0x0000FF, which gives "#0000FF".
                        var color = "#" + (colorDialog.Color.ToArgb() & 0x00ffffff).ToString("X6");
                        item.Name = color;

                        // Writes the hex under this row's key in the config's color object, then
                        // dispatches that object so the store gets the change.
                        var colors = App.Store.GetState().Common.Config["color"];
                        colors[item.Key] = color;
                        App.Store.Dispatch(
                            CommonAction.SetColor(colors)
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Lets other code trigger the reset. The null sender and args are fine because the handler
        /// never reads them.
        /// </summary>
        public void ResetColor()
        {
            this.ResetBtn_Click(null, null);
        }

        private void ResetBtn_Click(object sender, RoutedEventArgs e)
        {
            // Uses the color object that the helper gets from state under "json:color" as the new
            // colors.
            JObject colors = Helper.GetJSONFromState(App.Store.GetState(), "json:color");
            
            App.Store.Dispatch(
                CommonAction.SetColor(colors)
            );

            // RenderToList only appends, so clearing first keeps rows from being duplicated.
            this._collection.Clear();
            this.RenderToList();
        }
    }
}
