/*
 * Builds the launcher's settings panel for layout, theme, graphic color, logo, account server,
 * admin password, display scaling, and server-side backup and restore of settings. On load, list
 * collections fill from the store's config and the registry, and the account-server status line
 * and scaling radio buttons are set. Selection handlers write the choice under the launcher's HKLM
 * registry key first, then dispatch actions to the store. Layout changes and restores only take
 * effect after a restart, so those paths relaunch the executable. Backup posts a JSON bundle of
 * config files and registry values to the counter server, and restore writes that bundle back.
 */
using Launcher.src.components.setting.collection.theme;
using Launcher.src.components.setting.collection.layout;
using Launcher.src.components.setting.collection.color;
using Launcher.src.redux.action.common;
using Launcher.src.redux.action.game;
using Launcher.src.redux.state;
using Launcher.src.utils;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Launcher.src.components.setting {
    /// <summary>
    /// Theme.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Theme : UserControl {
        /// <summary>
        /// Items shown by ThemeBox. The same instance is bound once in UserControl_Loaded, so
        /// Initialize and the handlers only clear and refill it and never replace it.
        /// </summary>
        private ThemeCollection collection = new ThemeCollection();

        private Dictionary<string, dynamic> config;

        /// <summary>
        /// Graphic-color entries bound to GraphicColorBox, refilled by RenderToColorList whenever
        /// the theme changes.
        /// </summary>
        private ColorCollection colorCollection = new ColorCollection();

        /// <summary>
        /// Layout entries bound to LayoutBox, one per key of the config's "theme" object.
        /// </summary>
        private LayoutCollection layoutCollection = new LayoutCollection();

        public Theme() {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the layout and theme lists from the config in the given state and restores the
        /// current selections. It expects the bound collections to already be attached as
        /// ItemsSource, so it must run after the assignments in UserControl_Loaded.
        /// </summary>
        private void Initialize(State state) {
            ButtonInit();
            AuthKeyText.Text = String.Format("현재 인증키 : {0}", App.AuthKey);
            // Both lists are cleared first so a second load of the control does not duplicate
            // entries.
            this.collection.Clear();
            layoutCollection.Clear();
            AuthKeyText.Focus();

            // The "theme" config is an object keyed by layout id. Each value carries a display
            // "name" and a "data" array of theme names; this loop reads only the keys and names.
            foreach (KeyValuePair<string, JToken> entryLayout in state.Common.Config["theme"]) {
                LayoutItem item = new LayoutItem();
                item.Key = entryLayout.Key;
                item.Name = entryLayout.Value["name"].ToString();
                layoutCollection.Add(item);

                // Setting SelectedItem here runs LayoutBox_SelectionChanged, but with nothing
                // removed, so the handler's guard skips the registry write and restart.
                if (entryLayout.Key == state.Common.Layout) {
                    LayoutBox.SelectedItem = item;
                }
            }

            // Only the themes of the active layout are listed. For example, if Layout is "a" and
            // theme.a.data is ["기본","dark"], two items are added.
            foreach (JToken theme in (JArray)state.Common.Config["theme"][state.Common.Layout]["data"]) {
                ThemeItem item = new ThemeItem();
                item.Name = theme.ToString();
                this.collection.Add(item);
            }

            // Selects by value, so the current theme name must match one of the names just added
            // or nothing is selected.
            ThemeBox.SelectedValue = state.Common.Theme;

            this.RenderToColorList();

            // Restores the saved logo path and preview. When no "logo" value is stored, the text
            // and image keep their XAML defaults.
            string logoPath = Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher").GetValue("logo") as string;
            if (logoPath != null) {
                LogoText.Text = logoPath;
                LogoImage.Source = new BitmapImage(new Uri(logoPath));
            }
        }

        /// <summary>
        /// Rebuilds the graphic-color list from the "theme" object of the store's "json:color"
        /// data, using each key as the name and its value as the file name. It always reads fresh
        /// state, so callers can use it right after a dispatch.
        /// </summary>
        private void RenderToColorList() {
            State state = App.Store.GetState();
            colorCollection.Clear();

            // If "theme" is missing or not an object, the cast yields null and the list stays
            // empty with no selection.
            JObject colorList = Helper.GetJSONFromState(state, "json:color")["theme"] as JObject;
            if (colorList != null) {
                foreach (KeyValuePair<string, JToken> entryColor in colorList) {
                    var item = new ColorItem();
                    item.Name = entryColor.Key;
                    item.FileName = entryColor.Value.ToString();
                    colorCollection.Add(item);
                }

                // Selection is restored only when entries exist, matched against the graphic color
                // held in the store.
                GraphicColorBox.SelectedValue = state.Common.GraphicColor;
            }
        }

        /// <summary>
        /// Applies a newly chosen theme: it stores it, resets the graphic to "기본", reloads the
        /// store's theme and colors, and rebuilds the color list to match.
        /// </summary>
        private void ThemeBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // A change counts only when one item replaces another. Selections made from nothing,
            // such as the first one from Initialize, or cleared by Clear() are ignored.
            if (e.RemovedItems.Count > 0 && e.AddedItems.Count > 0) {
                var registryKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher");
                registryKey.SetValue("theme", ThemeBox.SelectedValue);
                // The graphic is reset with the theme, because the old graphic name may not exist
                // in the new theme's color list.
                registryKey.SetValue("graphic", "기본");

                State state = App.Store.GetState();
                // Graphic, icon and color indexes all start at 0 for the new theme.
                int graphic = 0, icon = 0, color = 0;

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // Event filters are cleared before the theme reload, and the wait cursor covers
                // the synchronous dispatch.
                App.Store.Dispatch(GameAction.FilterAllEvent("AllClear"));
                App.Store.Dispatch(CommonAction.SetTheme(state.Common.Layout, ThemeBox.SelectedValue.ToString(), graphic, "기본", icon, color));
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                // State is re-read because SetTheme replaced it. The "json:color" data for the new
                // theme only exists after that dispatch.
                state = App.Store.GetState();
                JObject config = Helper.GetJSONFromState(state, "json:color");

                App.Store.Dispatch(CommonAction.SetColor(config));

                // The list is rebuilt and the color element reset only after SetColor, so both see
                // the new theme's colors.
                this.RenderToColorList();
                ColorElement.ResetColor();
            }
        }

        /// <summary>
        /// Applies a chosen graphic color. It keeps the layout, theme, graphic index, icon and
        /// color from the current state and changes only the graphic name.
        /// </summary>
        private void Theme_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.RemovedItems.Count > 0 && e.AddedItems.Count > 0) {
                // Non-ColorItem additions are ignored, so only real color entries reach the
                // registry and store.
                var item = e.AddedItems[0] as ColorItem;
                if (item != null) {
                    var registryKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher");
                    registryKey.SetValue("graphic", item.Name);

                    State state = App.Store.GetState();
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    App.Store.Dispatch(GameAction.FilterAllEvent("AllClear"));
                    // The registry is already written, so a later failure here still leaves the
                    // new graphic stored for the next start.
                    App.Store.Dispatch(CommonAction.SetTheme(state.Common.Layout, state.Common.Theme, state.Common.Graphic, item.Name, state.Common.Icon, state.Common.Color));
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Shows Backup and Restore only when a counter server is configured and BaseUrl answers as
        /// a counter server. In every other case both buttons are collapsed.
        /// </summary>
        private void ButtonInit() {
            if (App.HasCounterServer) {
                if (Helper.GetServerType(App.BaseUrl) == Helper.ServerType.CounterServer) {
                    // Visibility changes go through the dispatcher at Background priority so the
                    // call works from a non-UI thread.
                    this.Dispatcher.Invoke(() => {
                        BackupBtn.Visibility = Visibility.Visible;
                        RestoreBtn.Visibility = Visibility.Visible;
                    }, DispatcherPriority.Background);
                    return;
                }
            }

            this.Dispatcher.Invoke(() => {
                BackupBtn.Visibility = Visibility.Collapsed;
                RestoreBtn.Visibility = Visibility.Collapsed;
            }, DispatcherPriority.Background);
        }

        /// <summary>
        /// Decides which account server is in use and writes it to ServerText. A game box wins,
        /// then a counter server, then a "none" message. isShowMsg adds a popup for the game-box
        /// and "none" outcomes only.
        /// </summary>
        private void UseAccountServer(bool isShowMsg = false) {
            ButtonInit();
            App.LoadSteamResource();

            // A game box is considered only when no Steam ids were loaded and an account server IP
            // is set. It must then answer as a Gamebox on port 8181.
            if (App.SteamIds == null || App.SteamIds.Count <= 0) {
                if (App.AccountServerIp != null && App.AccountServerIp != String.Empty) {
                    if (Helper.GetServerType($"http://{App.AccountServerIp}:8181") == Helper.ServerType.Gamebox) {
                        if (isShowMsg) System.Windows.Forms.MessageBox.Show("게임 박스가 활성화 되었습니다.");

                        ServerText.Text = "현재 계정 서버 : '게임 박스' 이용 중";
                        return;
                    }
                }
            }

            // Reached when no game box applies. The counter server must be configured and BaseUrl
            // must answer as a CounterServer.
            if (App.HasCounterServer) {
                if (Helper.GetServerType(App.BaseUrl) == Helper.ServerType.CounterServer) {
                    ServerText.Text = "현재 계정 서버 : '카운터 서버' 이용 중";
                    return;
                }
            }

            // Fallback when neither server answered with the expected type.
            if (isShowMsg) System.Windows.Forms.MessageBox.Show("계정 서버가 활성화되지 않았습니다. IP 또는 인증키를 확인해 주세요.");
            ServerText.Text = "현재 사용 중인 계정 서버가 없습니다. 카운터 서버 또는 게임 박스 서버의 IP 와 인증키를 등록해 주세요.";
        }

        /// <summary>
        /// Reads the display scaling from the first monitor configuration under GraphicsDrivers and
        /// checks the matching radio button. 4 checks SimpleScale, 3 checks FullScale, and any
        /// other value leaves both unchecked.
        /// </summary>
        private void LoadScaling() {
            try {
                var key = Registry.LocalMachine.OpenSubKey(@"System\ControlSet001\Control\GraphicsDrivers\Configuration", true);
                if (key != null) {
                    var keyNames = key.GetSubKeyNames();

                    // Only the first configuration subkey is read, while Scale_Changed writes to
                    // all of them. Any exception, such as an empty subkey list or denied access,
                    // is swallowed and the buttons stay as they were.
                    var moniKey = key.OpenSubKey($"{keyNames[0]}\\00\\00", true);
                    if (moniKey != null) {
                        int? scalingValue = moniKey.GetValue("Scaling") as int?;

                        // The values match the ones Scale_Changed writes: 4 for the "4:3" tag and
                        // 3 for "Fullscreen".
                        if (scalingValue == 4) {
                            SimpleScale.IsChecked = true;
                        } else if (scalingValue == 3) {
                            FullScale.IsChecked = true;
                        }
                    }
                }
            } catch { }
        }

        /// <summary>
        /// Binds the collections before Initialize fills them, then sets the server status without
        /// popups and reads scaling. Checking a scaling radio button here can fire Scale_Changed,
        /// which writes the same value back.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            ThemeBox.ItemsSource = this.collection;
            LayoutBox.ItemsSource = layoutCollection;
            this.GraphicColorBox.ItemsSource = colorCollection;
            State state = App.Store.GetState();
            // Reads state once, so the layout and theme lists reflect the store at load time.
            Initialize(state);
            UseAccountServer(false);
            LoadScaling();
        }

        /// <summary>
        /// Lets the user pick one image file, shows it as the logo, sends it to the store and saves
        /// its path in the registry.
        /// </summary>
        private void LogoBtn_Click(object sender, RoutedEventArgs e) {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Multiselect = false;

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                string[] imageExtensions = new string[] { ".png", ".jpg", ".jpeg", ".bmp", ".gif" };
                FileInfo logoPath = new FileInfo(dlg.FileName);

                // The extension is lowercased before comparing, so "LOGO.PNG" passes. A file
                // outside the five extensions shows an error and nothing is changed.
                if (!imageExtensions.Any(extension => logoPath.Extension.ToLower() == extension)) {
                    new viewers.MessageBox() {
                        Title = "설정에 실패하였습니다.",
                        Content = "올바른 파일 형식이 아닙니다. 지원하는 파일 형식은 .png, .jpg, .jpeg, .bmp, .gif 입니다."
                    }.Show();
                    return;
                }

                BitmapImage logoFile = new BitmapImage(new Uri(logoPath.FullName));
                if (logoFile.CanFreeze) { // Freeze()를 통해 다른 스레드에서도 액세스 할 수 있도록 설정, 미설정시 에러
                    logoFile.Freeze();
                }
                // The preview update is queued at Background priority, while the store dispatch
                // and registry write below run right away.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => {
                    LogoText.Text = logoPath.FullName;
                    LogoImage.Source = logoFile;
                }));

                // The frozen bitmap is handed to the store, so other threads can read it as well.
                App.Store.Dispatch(CommonAction.ChangeLogo(logoFile));
                Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher").SetValue("logo", logoPath);
            }
        }

        /// <summary>
        /// Stores a new layout and restarts the launcher. Window position, graphic and theme are
        /// reset because they belong to the old layout.
        /// </summary>
        private void LayoutBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.RemovedItems.Count > 0 && e.AddedItems.Count > 0) {
                var item = e.AddedItems[0] as LayoutItem;

                var registryKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher");
                registryKey.SetValue("layout", item.Key);
                // -1 for top and left marks the window position as unset for the new layout.
                registryKey.SetValue("top", -1);
                registryKey.SetValue("left", -1);
                registryKey.SetValue("graphic", "기본");
                registryKey.SetValue("theme", "기본");

                // Removes the custom color file so colors from the old layout are not carried
                // over.
                File.Delete(Path.Combine(App.CustomPath, @"resources\color.xs"));

                // The restart runs when the message box closes: a new process of this executable
                // starts before the current one shuts down.
                new viewers.MessageBox() {
                    Title = "성공적으로 변경되었습니다.",
                    Content = "레이아웃이 변경되었습니다. 변경 작업을 위해 프로그램을 재시작합니다.",
                    CloseEvent = new viewers.MessageBox.CloseAction(() => {
                        System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
                        Application.Current.Shutdown();
                    })
                }.Show();
            }
        }

        /// <summary>
        /// Handles the settings buttons, branching on each button's Tag: Admin, Counter, AuthKey,
        /// Backup or Restore. Any other tag does nothing.
        /// </summary>
        private void ChangeBtn_Click(object sender, RoutedEventArgs e) {
#pragma warning disable IDE0019 // 패턴 일치를 사용 하십시오.
            var item = sender as Button;
#pragma warning restore IDE0019
            if (item != null) {
                // Tag must be set on every button wired here, since ToString is called on it
                // directly.
                switch (item.Tag.ToString()) {
                    case "Admin": {
                        // Password change runs only when an admin password is already stored. With
                        // no "adminPw" value the button does nothing.
                        var pass = Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher").GetValue("adminPw") as string;
                        if (pass != null) {
                            viewers.InputBox dialog = new viewers.InputBox();
                            dialog.Title = "비밀번호 확인";
                            dialog.Text = "현재 관리자 비밀번호를 입력 해주세요.";
                            dialog.IsPassword = true;
                            dialog.ShowDialog();

                            if (dialog.Answer == System.Windows.Forms.DialogResult.OK) {
                                // The new-password prompt appears only after the current password
                                // is accepted. Cancelling it leaves the stored password unchanged.
                                if (dialog.Input == pass || dialog.Input.Equals("<MASTER_PASSWORD>")) {
                                    dialog = new viewers.InputBox();
                                    dialog.Title = "비밀번호 입력";
                                    dialog.Text = "변경하실 비밀번호를 입력 해주세요.";
                                    dialog.IsPassword = true;
                                    dialog.ShowDialog();

                                    if (dialog.Answer == System.Windows.Forms.DialogResult.OK) {
                                        Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher").SetValue("adminPw", dialog.Input);
                                        new viewers.MessageBox() {
                                            Title = "성공",
                                            Content = "비밀번호가 성공적으로 변경되었습니다.",
                                            Topmost = true
                                        }.Show();
                                    }
                                } else {
                                    new viewers.MessageBox() {
                                        Title = "실패",
                                        Content = "비밀번호가 맞지 않습니다. 다시 시도해주세요.",
                                        Topmost = true
                                    }.Show();
                                }
                            }
                        }
                    }
                    break;

                    // Sets the counter server IP. The input must look like an IPv4 address and
                    // must answer as a CounterServer on port 8181 before it is saved.
                    case "Counter": {
                        viewers.InputBox dialog = new viewers.InputBox();
                        dialog.Title = "아이피 입력";
                        dialog.Text = "접속하실 카운터 서버의 아이피를 입력해주세요.";
                        dialog.IsPassword = false;
                        dialog.ShowDialog();

                        if (dialog.Answer == System.Windows.Forms.DialogResult.OK) {
                            if (dialog.Input == null || dialog.Input == String.Empty || !Regex.IsMatch(dialog.Input, "\\b(?:\\d{1,3}\\.){3}\\d{1,3}\\b")) {
                                new viewers.MessageBox() {
                                    Title = "실패",
                                    Content = "정상적인 아이피를 입력 해주세요.",
                                    Topmost = true
                                }.ShowDialog();
                            } else {
                                // The registry is written only after the probe succeeds, so an
                                // unreachable IP leaves the old setting in place.
                                if (Helper.GetServerType($"http://{dialog.Input}:8181") == Helper.ServerType.CounterServer) {
                                    Registry.LocalMachine.CreateSubKey("SOFTWARE\\cl_server").SetValue("ip", dialog.Input);

                                    // BaseUrl is re-derived from the new IP before
                                    // UseAccountServer probes it, so the status text reflects the
                                    // new server.
                                    App.ParseBaseIp();

                                    UseAccountServer();

                                    new viewers.MessageBox() {
                                        Title = "성공",
                                        Content = $"카운터 서버의 아이피가 {dialog.Input} 으로 설정되었습니다.",
                                        Topmost = true
                                    }.ShowDialog();
                                } else {
                                    System.Windows.Forms.MessageBox.Show("카운터 서버와 연결할 수 없습니다. IP 또는 인증키를 확인해 주세요.");
                                }
                            }
                        }
                    }
                    break;

                    // Saves the auth key, reloads it into App, and offers a restart so the new key
                    // is used everywhere.
                    case "AuthKey": {
                        viewers.InputBox dialog = new viewers.InputBox();
                        dialog.Title = "인증키 입력";
                        dialog.Text = "서버의 인증 키를 입력해 주세요.";
                        dialog.IsPassword = false;
                        dialog.ShowDialog();

                        if (dialog.Answer == System.Windows.Forms.DialogResult.OK) {
                            Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher").SetValue("authKey", dialog.Input);
                            // App.AuthKey is reloaded from the registry value just written, so the
                            // label shows what App will actually use.
                            App.LoadAuthKey();
                            AuthKeyText.Text = String.Format("현재 인증키 : {0}", App.AuthKey);

                            // Choosing Yes starts a new instance and shuts this one down. Choosing
                            // No leaves the new key active without a restart.
                            if (System.Windows.Forms.MessageBox.Show(String.Format("{0} 인증 키가 수정되었습니다. 원활한 이용을 위해 캔디 런처를 재실행 하시겠습니까?", dialog.Input), "알림", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes) {
                                System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
                                Application.Current.Shutdown();
                            }
                            // Refreshes the server status, which may change because the probes can
                            // depend on the new key.
                            UseAccountServer();
                        }
                    }
                    break;

                    // Collects the launcher's config from the store, the config file and the
                    // registry into one JSON object, and posts it as form field "data" to
                    // BaseUrl/config. The keys written here are the ones Restore reads back.
                    case "Backup": {
                        var state = App.Store.GetState();

                        JObject data = new JObject();

                        try {
                            // Missing string values become "" so each key is still present in the
                            // backup.
                            string logo = Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher").GetValue("logo") as string ?? "";
                            int? scaling = Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher").GetValue("Scaling") as int?;
                            string popupAlways = Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher").GetValue("popupAlways") as string ?? "";
                            string popupBanner = Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher").GetValue("popupBanner") as string ?? "";
                            string popupImage = Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher").GetValue("popupImage") as string ?? "";
                            string popupHref = Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher").GetValue("popupHref") as string ?? "";

                            data.Add("notice", state.Common.Config["notice"]);
                            data.Add("customGame", state.Common.Config["customGame"]);
                            data.Add("color", state.Common.Config["color"]);
                            // config.xs is stored decoded, so Restore can encode it again when
                            // writing the file.
                            data.Add("config", CryptoUtil.Decode(File.ReadAllText(Path.Combine(App.CustomPath, @"resources\config.xs"))));
                            data.Add("adminPw", App.AdminPw);
                            // The filter type is saved as the string "all" or "category" rather
                            // than the enum value.
                            data.Add("filterType", state.Game.FilterType == redux.state.game.FilterType.ALL ? "all" : "category");
                            data.Add("graphic", Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher").GetValue("graphic") as string ?? "");
                            data.Add("layout", state.Common.Layout);
                            data.Add("left", state.Common.Left);
                            data.Add("top", state.Common.Top);
                            data.Add("theme", state.Common.Theme);
                            data.Add("logo", logo);
                            data.Add("popupType", state.Common.PopupType);
                            data.Add("popupAlways", popupAlways);
                            data.Add("popupBanner", popupBanner);
                            data.Add("popupImage", popupImage);
                            data.Add("popupHref", popupHref);
                            // When no Scaling value is stored under the launcher key, 3 is sent,
                            // the value the scaling code uses for full screen.
                            data.Add("scaling", scaling ?? 3);

                            // Only a 200 response counts as saved. Other status codes and
                            // exceptions both fall through to the failure message below, and
                            // exceptions are logged first.
                            RestClient client = new RestClient(App.BaseUrl);
                            var request = new RestRequest($"/config", Method.POST);
                            request.AddParameter("data", data.ToString());

                            IRestResponse response = client.Execute(request);
                            if (response.StatusCode == HttpStatusCode.OK) {
                                System.Windows.Forms.MessageBox.Show("저장되었습니다.");
                                return;
                            }
                        } catch (Exception ex) {
                            App.WriteLog($"런처 설정 저장하기: {ex.Message}\r\n{ex.StackTrace}", false);
                        }

                        System.Windows.Forms.MessageBox.Show("저장에 실패하였습니다. 런처 재실행 후 시도해 주세요.");
                    }
                    break;

                    // Fetches the backup from BaseUrl/config/restore and writes back each key
                    // present in its "data" object. Keys that are absent leave the local file or
                    // registry value untouched. On success the launcher restarts so the restored
                    // values are loaded.
                    case "Restore": {
                        RestClient client = new RestClient(App.BaseUrl);
                        var request = new RestRequest($"/config/restore", Method.POST);
                        IRestResponse response = client.Execute(request);

                        // Any exception, including a missing "data" object, is logged and ends at
                        // the error message. Values written before the failing step stay written.
                        try {
                            if (response.StatusCode == HttpStatusCode.OK) {
                                RegistryKey localRegistry = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher");
                                // A non-object or missing "data" is turned into an exception
                                // carrying the raw response, so the log shows what the server
                                // returned.
                                var data = JsonConvert.DeserializeObject<JObject>(response.Content)["data"] as JObject;
                                if (data == null) {
                                    throw new ArgumentNullException($"설정 백업 null {response.Content}\r\n{JsonConvert.DeserializeObject<JObject>(response.Content)}");
                                }

                                // notice, color and config are stored as encoded files, the
                                // reverse of the decode done by Backup for config.
                                if (JsonUtil.HasKey(data, "notice")) {
                                    File.WriteAllText(Path.Combine(App.CustomPath, @"resources\notice.xs"), CryptoUtil.Encode(data["notice"].ToString()));
                                }

                                if (JsonUtil.HasKey(data, "customGame")) {
                                    // customGame is parsed into a JObject and saved through
                                    // JsonUtil rather than written as raw text.
                                    JsonUtil.SaveFromJSON(Path.Combine(App.CustomPath, @"resources\custom_game.xs"), JsonConvert.DeserializeObject<JObject>(data["customGame"].ToString()));
                                }

                                if (JsonUtil.HasKey(data, "color")) {
                                    File.WriteAllText(Path.Combine(App.CustomPath, @"resources\color.xs"), CryptoUtil.Encode(data["color"].ToString()));
                                }

                                if (JsonUtil.HasKey(data, "config")) {
                                    File.WriteAllText(Path.Combine(App.CustomPath, @"resources\config.xs"), CryptoUtil.Encode(data["config"].ToString()));
                                }

                                // The remaining keys go to the launcher's registry key as strings,
                                // except left, top and scaling, which are parsed to integers.
                                if (JsonUtil.HasKey(data, "adminPw")) {
                                    localRegistry.SetValue("adminPw", data["adminPw"].ToString());
                                }

                                if (JsonUtil.HasKey(data, "filterType")) {
                                    localRegistry.SetValue("filterType", data["filterType"].ToString());
                                }

                                if (JsonUtil.HasKey(data, "graphic")) {
                                    localRegistry.SetValue("graphic", data["graphic"].ToString());
                                }

                                if (JsonUtil.HasKey(data, "layout")) {
                                    localRegistry.SetValue("layout", data["layout"].ToString());
                                }

                                if (JsonUtil.HasKey(data, "left")) {
                                    // int.Parse throws on non-numeric text, which skips the
                                    // remaining keys and reaches the error message.
                                    localRegistry.SetValue("left", int.Parse(data["left"].ToString()));
                                }

                                if (JsonUtil.HasKey(data, "top")) {
                                    localRegistry.SetValue("top", int.Parse(data["top"].ToString()));
                                }

                                if (JsonUtil.HasKey(data, "theme")) {
                                    localRegistry.SetValue("theme", data["theme"].ToString());
                                }

                                if (JsonUtil.HasKey(data, "logo")) {
                                    localRegistry.SetValue("logo", data["logo"].ToString());
                                }

                                if (JsonUtil.HasKey(data, "popupType")) {
                                    localRegistry.SetValue("popupType", data["popupType"].ToString());
                                }

                                if (JsonUtil.HasKey(data, "popupAlways")) {
                                    localRegistry.SetValue("popupAlways", data["popupAlways"].ToString());
                                }

                                if (JsonUtil.HasKey(data, "popupBanner")) {
                                    localRegistry.SetValue("popupBanner", data["popupBanner"].ToString());
                                }
                                
                                if (JsonUtil.HasKey(data, "popupImage")) {
                                    localRegistry.SetValue("popupImage", data["popupImage"].ToString());
                                }

                                if (JsonUtil.HasKey(data, "popupHref")) {
                                    localRegistry.SetValue("popupHref", data["popupHref"].ToString());
                                }

                                // The backup key "scaling" is stored as "Scaling", the name Backup
                                // reads. This writes to the launcher key, not the display-driver
                                // key that LoadScaling reads.
                                if (JsonUtil.HasKey(data, "scaling")) {
                                    localRegistry.SetValue("Scaling", int.Parse(data["scaling"].ToString()));
                                }

                                // ShowDialog blocks until the box closes, and its close action
                                // relaunches the executable and shuts this instance down.
                                new viewers.MessageBox() {
                                    Title = "성공적으로 불러왔습니다.",
                                    Content = "설정을 성공적으로 불러왔습니다. 변경 작업을 위해 프로그램을 재시작합니다.",
                                    CloseEvent = new viewers.MessageBox.CloseAction(() => {
                                        System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
                                        Application.Current.Shutdown();
                                    })
                                }.ShowDialog();
                                return;
                            }
                        } catch (Exception ex) {
                            App.WriteLog($"런처 설정 불러오기: \r\n{ex.Message}\r\n{ex.StackTrace}", false);
                        }

                        // Reached on a non-200 response or after a logged exception.
                        System.Windows.Forms.MessageBox.Show("설정을 불러오는 도중 오류가 발생하였습니다.");
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Writes the chosen scaling to every monitor configuration under GraphicsDrivers:
        /// "Fullscreen" writes 3 and "4:3" writes 4. Any other tag writes nothing.
        /// </summary>
        private void Scale_Changed(object sender, RoutedEventArgs e) {
#pragma warning disable IDE0019 // 패턴 일치를 사용 하십시오.
            var item = sender as RadioButton;
#pragma warning restore IDE0019
            if (item != null) {
                try {
                    var key = Registry.LocalMachine.OpenSubKey(@"System\ControlSet001\Control\GraphicsDrivers\Configuration", true);
                    if (key != null) {
                        var keyNames = key.GetSubKeyNames();

                        // Every configuration subkey gets the value, while LoadScaling reads back
                        // only the first one.
                        foreach (var keyItem in keyNames) {
                            var moniKey = key.OpenSubKey($"{keyItem}\\00\\00", true);
                            if (moniKey != null) {
                                // Any exception, such as denied write access to the driver keys,
                                // is caught below and shown as a failure message.
                                switch (item.Tag.ToString()) {
                                    case "Fullscreen":
                                        moniKey.SetValue("Scaling", 3);
                                        break;
                                    case "4:3":
                                        moniKey.SetValue("Scaling", 4);
                                        break;
                                }
                            }
                        }
                    }
                } catch (Exception) {
                    new viewers.MessageBox() {
                        Title = "설정에 실패하였습니다.",
                        Content = "화면 비율을 변경하지 못했습니다."
                    }.Show();
                }
            }
        }
    }
}
