/*
 * Drives a WPF window that shows up to four menu panels read from JSON and lets an administrator
 * edit and save them. DataLoading runs on a background thread. It reads a base menu file and an
 * optional custom file whose top-level keys replace the base ones, then queues RenderBackground
 * and RenderMenu on the dispatcher; the first creates the slot objects in Menus and the second
 * fills them. Entering or leaving edit mode goes through the IsEdit setter, which checks a
 * password stored in the registry. Item edits work on a cloned snapshot in BackupItem that closing
 * or Escape copies back, and DataSave writes the non-empty slots to the custom file.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace MenuPanel {
    using MenuPanel.Collection;
    using MenuPanel.Util;

    public partial class Menu : Window, INotifyPropertyChanged {

        /// <summary>
        /// Win32 imports from user32 for finding a window by class name or title and for reading or
        /// changing a window's parent handle.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern System.IntPtr FindWindow(string lpClassName,
            string lpWindowName);

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);


        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetParent(IntPtr hWnd);

        ImageSource _background;
        /// <summary>
        /// Image bound as the panel background; RenderBackground picks one of four bundled images
        /// by menu count.
        /// </summary>
        public ImageSource BackgroundImg {
            get {
                return _background;
            }
            set {
                _background = value;
                // Each notifying setter raises PropertyChanged with its own property name, so
                // bindings against this window (its own DataContext) refresh.
                if (PropertyChanged != null) {
                    PropertyChanged(this, new PropertyChangedEventArgs("BackgroundImg"));
                }
            }
        }

        bool _isEdit;
        public bool IsEdit {
            get {
                return _isEdit;
            }
            // Every assignment, true or false, first requires the admin password. The value and
            // its notification change only when the dialog returns OK and the input matches
            // exactly. A cancelled dialog leaves the mode as it was, with no message.
            set {
                try {
                    // Read from HKLM; if the subkey is absent, OpenSubKey returns null, the next
                    // line throws, and the catch below ends the process.
                    RegistryKey sub = Registry.LocalMachine.OpenSubKey("SOFTWARE\\xslauncher");
                    string pw = (sub.GetValue("adminPw") as string);
                    sub.Close();


                    // A subkey without the password value is treated like a missing key: message,
                    // then process exit.
                    if (pw == null)
                    {
                        System.Windows.MessageBox.Show("관리자 비밀번호가 설정되지 않았습니다.");
                        System.Environment.Exit(0);
                        return;
                    }
                    InputBox pop = new InputBox();
                    pop.Title = "비밀번호 확인";
                    pop.Text = "현재 관리자 비밀번호를 입력 해주세요.";
                    pop.IsPassword = true;
                    pop.ShowDialog();
                    if (pop.Answer == System.Windows.Forms.DialogResult.OK) {
                        if (pop.Input == pw) {
                            _isEdit = value;
                            if (PropertyChanged != null) {
                                PropertyChanged(this, new PropertyChangedEventArgs("IsEdit"));
                            }
                        } else {
                            System.Windows.MessageBox.Show("비밀번호가 맞지 않습니다. 다시 시도해주세요.");
                        }
                    }
                } catch {
                    System.Windows.MessageBox.Show("관리자 비밀번호가 설정되지 않았습니다.");
                    System.Environment.Exit(0);
                }
            }
        }

        bool _isModalOpen;
        public bool IsModalOpen {
            get {
                return _isModalOpen;
            }
            set {
                _isModalOpen = value;
                if (PropertyChanged != null) {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsModalOpen"));
                }
            }
        }

        bool _isColorModalOpen;
        public bool IsColorModalOpen {
            get {
                return _isColorModalOpen;
            }
            set {
                _isColorModalOpen = value;
                if (PropertyChanged != null) {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsColorModalOpen"));
                }
            }
        }

        /// <summary>
        /// Snapshot of the item open in the editor modal; non-null only while an edit can still be
        /// rolled back.
        /// </summary>
        MenuItem BackupItem { get; set; }

        /// <summary>
        /// Panel whose colours the colour modal edits; set by ColorEdit_MouseLeftButtonUp.
        /// </summary>
        MenuListItem _selListItem;
        public MenuListItem SelListItem {
            get {
                return _selListItem;
            }
            set {
                _selListItem = value;
                if (PropertyChanged != null) {
                    PropertyChanged(this, new PropertyChangedEventArgs("SelListItem"));
                }
            }
        }

        /// <summary>
        /// Item open in the editor modal; the restore paths copy BackupItem back into it.
        /// </summary>
        MenuItem _selItem;
        public MenuItem SelItem {
            get {
                return _selItem;
            }
            set {
                _selItem = value;
                if (PropertyChanged != null) {
                    PropertyChanged(this, new PropertyChangedEventArgs("SelItem"));
                }
            }
        }

        /// <summary>
        /// Preset background images loaded from the base file's "preset" array; RandomPreset draws
        /// from them.
        /// </summary>
        List<ImageSource> _presetImg = new List<ImageSource>();
        /// <summary>
        /// One MenuListItem per visible slot, bound to MenuList. In edit mode it always holds four
        /// slots, some possibly empty; otherwise one per saved menu.
        /// </summary>
        private ObservableCollection<MenuListItem> Menus = new ObservableCollection<MenuListItem>();

        public Menu() {
            InitializeComponent();
            // The window is its own binding source, so the notifying properties above drive the
            // XAML.
            this.DataContext = this;
            this.MenuList.ItemsSource = Menus;
            // Returns at once; loading and rendering finish later on the dispatcher.
            DataLoading();
            
            // Screen bounds are in pixels and are assigned as WPF units, so the overlay covers the
            // primary screen.
            System.Drawing.Rectangle bound = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            
            Overlay.Width = bound.Width;
            Overlay.Height = bound.Height;
        }

        private void ResetPosition() {
        }

        /// <summary>
        /// Sizes the panel and creates the slot objects; RenderMenu fills them afterwards. Widths
        /// step with the count, e.g. 3 menus give 1075 and bg2. Any count outside 1 to 4, including
        /// 0, falls back to the single-panel size and image.
        /// </summary>
        private void RenderBackground(JArray menus) {
            this.ResetPosition();
            DataInvoke(() => {
                switch (menus.Count) {
                    case 1:
                        Panel.Width = 406;
                        BackgroundImg = Util.Helper.ConvertBitmapSource(Properties.Resources.bg4);
                        break;
                    case 2:
                        Panel.Width = 742;
                        BackgroundImg = Util.Helper.ConvertBitmapSource(Properties.Resources.bg3);
                        break;
                    case 3:
                        Panel.Width = 1075;
                        BackgroundImg = Util.Helper.ConvertBitmapSource(Properties.Resources.bg2);
                        break;
                    case 4:
                        Panel.Width = 1415;
                        BackgroundImg = Util.Helper.ConvertBitmapSource(Properties.Resources.bg);
                        break;
                    default:
                        Panel.Width = 406;
                        BackgroundImg = Util.Helper.ConvertBitmapSource(Properties.Resources.bg4);
                        break;
                }

                Panel.Height = 494;
                this.Left = 0;
                this.Top = 0;
                
                // Edit mode always shows four slots at full width. For menus of length 2, slots 0
                // and 1 get title and images and are marked not creatable, while slots 2 and 3
                // stay empty for new menus.
                if (IsEdit) {
                    Panel.Width = 1415;
                    BackgroundImg = Util.Helper.ConvertBitmapSource(Properties.Resources.bg);
                    for (int i = 0; i < 4; i++) {
                        MenuListItem item = new MenuListItem();
                        item.Index = i;
                        if (menus.Count - 1 >= i) {
                            item.Title = menus[i]["title"].ToString();
                            item.Thumbnail = MenuPanel.Util.Helper.GetImageFromPath(menus[i]["thumbnail"].ToString());
                            item.BThumbnail = MenuPanel.Util.Helper.GetImageFromPath(menus[i]["bthumbnail"].ToString());
                            item.IsCreateable = false;
                        }
                        this.Menus.Add(item);
                    }
                } else {
                    // Outside edit mode the slots are bare placeholders; RenderMenu's queued
                    // action, run after this one, sets all their data.
                    for (int i = 0; i < menus.Count; i++) {
                        MenuListItem item = new MenuListItem(); item.Index = i;
                        item.IsCreateable = false;
                        this.Menus.Add(item);
                    }
                }

                // Plays the "init" storyboard on Panel only when the resource is a Storyboard.
                Storyboard storyboard = this.FindResource("init") as Storyboard;
                if (storyboard != null) {
                    storyboard.Begin(Panel);
                }
            });
        }

        /// <summary>
        /// Queues work on the UI thread at Background priority without waiting. Operations of equal
        /// priority run in the order queued, so the Clear, RenderBackground and RenderMenu actions
        /// from DataLoading run in that sequence.
        /// </summary>
        private void DataInvoke(Action action) {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, action);
        }

        /// <summary>
        /// Writes only the "menu" array to the custom file; on the next load it replaces the base
        /// file's menu while the base presets stay.
        /// </summary>
        private void DataSave() {
            string resPath = System.IO.Path.Combine("C:\\Candy Launcher", "resources\\custom_menu.json");

            JObject data = new JObject();
            data.Add("menu", new JArray());

            foreach (var listItem in Menus) {
                try {
                    // Slots with no images and no item list are empty and are left out; their
                    // position is still recorded in each saved item's "index".
                    if (listItem.Thumbnail == null && listItem.BThumbnail == null && listItem.Items == null) {
                        continue;
                    }

                    JObject item = new JObject();

                    item.Add("index", listItem.Index);
                    // Stores the URI the image was loaded from, or an empty string when there is
                    // none, so a later load can pass it back to GetImageFromPath.
                    item.Add("thumbnail", ((BitmapImage)listItem.Thumbnail)?.UriSource.OriginalString ?? "");
                    item.Add("bthumbnail", ((BitmapImage)listItem.BThumbnail)?.UriSource.OriginalString ?? "");
                    item.Add("title", listItem.Title);
                    item.Add("layout", listItem.Layout);
                    item.Add("indexColor", listItem.IndexColor);
                    item.Add("fontColor", listItem.FontColor);
                    item.Add("enFontColor", listItem.enFontColor);
                    item.Add("explainColor", listItem.ExplainColor);

                    // Each item writes all its fields whatever its type; ParseItemData later reads
                    // only the ones that type uses.
                    JArray items = new JArray();
                    if (listItem.Items != null) {
                        foreach (var subItem in listItem.Items) {
                            JObject sub = new JObject();
                            sub.Add("type", subItem.Type);
                            sub.Add("name", subItem.Name);
                            sub.Add("color", subItem.Color);
                            sub.Add("enName", subItem.enName);
                            sub.Add("price", subItem.Price);
                            sub.Add("isRecommend", subItem.IsRecommend);
                            sub.Add("isHot", subItem.IsHot);
                            sub.Add("explain", subItem.Explain);
                            items.Add(sub);
                        }
                    }
                    item.Add("items", items);
                    (data["menu"] as JArray).Add(item);
                } catch (ArgumentException) {

                }
            }

            File.WriteAllText(resPath, data.ToString());
        }

        private void DataLoading() {
            // Spinner is shown on the UI thread before the background work starts and hidden by
            // the last queued action.
            this.Spinner.Visibility = Visibility.Visible;
            // Delegate BeginInvoke runs the body on a thread-pool thread, so every UI change
            // inside goes through DataInvoke or Dispatcher.Invoke.
            new System.Action(() => {
                DataInvoke(() => {
                    // Queued first, so the old slots are gone before RenderBackground adds new
                    // ones; a reload after a mode change starts fresh.
                    if (Menus != null && Menus.Count > 0) {
                        Menus.Clear();
                    }
                });
                JObject data = null;

                string resPath = System.IO.Path.Combine(System.Environment.CurrentDirectory, "resources\\menu.json");
                // A missing base file is created with empty "menu" and "preset" arrays, so no
                // presets are loaded and the empty-menu prompt follows.
                if (!File.Exists(resPath)) {
                    data = new JObject();
                    data.Add("menu", new JArray());
                    data.Add("preset", new JArray());
                    System.IO.File.WriteAllText(resPath, data.ToString());
                } else {
                    data = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(resPath));
                    LoadingPreset(data["preset"] as JArray);
                }

                // Top-level keys from the custom file replace base keys where Helper.HasKey
                // reports them present; other keys are ignored. A saved file holding only "menu"
                // therefore swaps the menus and keeps the base presets.
                resPath = System.IO.Path.Combine("C:\\Candy Launcher", "resources\\custom_menu.json");
                if (File.Exists(resPath)) {
                    JObject sub = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(resPath));
                    foreach (KeyValuePair<string, JToken> row in sub) {
                        if (Helper.HasKey(data, row.Key)) {
                            data[row.Key] = row.Value;
                        }
                    }
                }
                JArray menus = data["menu"] as JArray;

                // With no menus, the user either quits or is sent into edit mode, which itself
                // prompts for the password on the UI thread, where the dialog can open.
                if (menus.Count < 1) {
                    if (Helper.ShowMsg("메뉴가 존재하지 않습니다. 메뉴를 추가하시겠습니까?", "알림", System.Windows.Forms.MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes) {
                        System.Environment.Exit(0);
                        return;
                    }
                    // Dispatcher.Invoke blocks this thread until the password prompt is answered.
                    // If it fails, IsEdit stays false and the empty list renders in view mode.
                    this.Dispatcher.Invoke(() => this.IsEdit = true);
                }
                // Both render methods only queue work, so they run after the Clear queued above
                // and in this order.
                RenderBackground(menus);
                RenderMenu(menus);

                DataInvoke(() => {
                    this.Spinner.Visibility = Visibility.Collapsed;
                });
            }).BeginInvoke(null, null);
        }

        /// <summary>
        /// Each entry is an image path. Entries for which GetImageFromPath returns null, or whose
        /// image ToString is empty, are skipped.
        /// </summary>
        private void LoadingPreset(JArray json) {
            foreach (JToken item in json) {
                ImageSource img = Helper.GetImageFromPath(item.ToString());
                if (img != null && img.ToString() != string.Empty) {
                    this._presetImg.Add(img);
                }
            }
        }

        /// <summary>
        /// Returns null when no presets were loaded. Otherwise it keeps drawing until the pick is a
        /// different ImageSource instance from the current thumbnail, unless there is only one.
        /// </summary>
        private ImageSource RandomPreset(MenuListItem item) {
            if (this._presetImg.Count <= 0) {
                return null;
            }

            // WinForms wait cursor is shown during the draw and reset before returning.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            Random ran = new Random();

            ImageSource img = _presetImg[ran.Next(this._presetImg.Count)];
            // Compared by reference; with a single preset the loop is skipped and the current
            // image may come back.
            while (item.Thumbnail == img && this._presetImg.Count > 1) {
                img = _presetImg[ran.Next(this._presetImg.Count)];
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return img;
        }

        /// <summary>
        /// Fills the slots RenderBackground created, indexing Menus by position, so Menus must
        /// already hold at least menus.Count entries. An entry that is not a JSON object throws
        /// TypeAccessException on the UI thread. The "index" saved in JSON overwrites the slot's
        /// position index.
        /// </summary>
        private void RenderMenu(JArray menus) {
            DataInvoke(() => {
                for (int i = 0; i < menus.Count; i++) {
                    var json = menus[i] as JObject;
                    if (json != null) {
                        MenuListItem item = Menus[i];
                        item.Index = int.Parse(json["index"].ToString());
                        item.IndexColor = json["indexColor"].ToString();
                        item.FontColor = json["fontColor"].ToString();
                        item.enFontColor = json["enFontColor"].ToString();
                        item.ExplainColor = json["explainColor"].ToString();
                        item.Thumbnail = MenuPanel.Util.Helper.GetImageFromPath(json["thumbnail"].ToString());
                        item.BThumbnail = MenuPanel.Util.Helper.GetImageFromPath(json["bthumbnail"].ToString());
                        item.Title = json["title"].ToString();
                        item.Layout = int.Parse(json["layout"].ToString());
                        item.Items = ParseItemData(item, json["items"] as JArray);
                        // In edit mode each filled slot is also marked as editing, so its edit
                        // controls show.
                        if (this.IsEdit) {
                            item.IsEdit = true;
                        }
                    } else {
                        throw new TypeAccessException();
                    }
                }
            });
        }

        /// <summary>
        /// Builds the item list by type. A "divider" keeps only its type and the default colour
        /// "#FFF". A "category" reads name and colour. Any other type reads name, English name,
        /// price and the two flags, plus "explain" unless the panel's layout is 1. Missing keys
        /// throw.
        /// </summary>
        private ObservableCollection<MenuItem> ParseItemData(MenuListItem origin, JArray items) {
            ObservableCollection<MenuItem> col = new ObservableCollection<MenuItem>();

            foreach (JObject item in items) {
                MenuItem subItem = new MenuItem();
                subItem.Type = item["type"].ToString();
                subItem.Color = "#FFF";

                if (subItem.Type != "divider") {
                    subItem.Name = item["name"].ToString();

                    if (subItem.Type != "category") {
                        subItem.enName = item["enName"].ToString();
                        subItem.Price = item["price"].ToString();
                        subItem.IsRecommend = bool.Parse(item["isRecommend"].ToString());
                        subItem.IsHot = bool.Parse(item["isHot"].ToString());

                        if (origin.Layout != 1) {
                            subItem.Explain = item["explain"].ToString();
                        }

                    } else {
                        subItem.Color = item["color"].ToString();
                    }
                }
                col.Add(subItem);
            }

            return col;
        }

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Lets the borderless window be dragged by pressing anywhere not handled by a child.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.DragMove();
        }

        /// <summary>
        /// Starts editing on an empty slot and sets all four text colours to black; a slot already
        /// in edit mode is left unchanged.
        /// </summary>
        private void AddImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Grid empty = sender as Grid;
            if (empty != null) {
                MenuListItem target = (empty.DataContext as MenuListItem);
                if (target != null) {
                    if (target.IsEdit == false) {
                        target.IsEdit = !target.IsEdit;
                        target.IndexColor = "#000";
                        target.FontColor = "#000";
                        target.enFontColor = "#000";
                        target.ExplainColor = "#000";
                    }
                }
            }
        }

        private void TitleEditBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Grid grid = sender as Grid;
            if (grid != null) {
                MenuListItem target = (grid.DataContext as MenuListItem);
                if (target != null) {
                    // A placeholder title is filled in so the edit box starts with text;
                    // TitleEditBox_KeyUp ends the edit on Enter.
                    if (target.Title == null || target.Title == string.Empty) {
                        target.Title = "메뉴 제목";
                    }
                    target.IsTitleEdit = true;
                }
            }
        }

        /// <summary>
        /// Replaces the slot's front image with a user-picked file; a non-image file is rejected
        /// with a message and the image stays.
        /// </summary>
        private void BgPictureBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Grid grid = sender as Grid;
            if (grid != null) {
                MenuListItem target = (grid.DataContext as MenuListItem);
                if (target != null) {
                    using (System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog()) {
                        if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                            string filePath = fd.FileName;
                            if (!Util.Helper.IsImage(filePath)) {
                                Util.Helper.ShowMsg("이미지 파일만 선택하실 수 있습니다.", "알림", System.Windows.Forms.MessageBoxButtons.OK);
                                return;
                            }
                            target.Thumbnail = Util.Helper.GetImageFromPath(filePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rolls a different preset from RandomPreset; with no presets loaded the thumbnail becomes
        /// null.
        /// </summary>
        private void BgReset_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Grid grid = sender as Grid;
            if (grid != null) {
                MenuListItem target = (grid.DataContext as MenuListItem);
                if (target != null) {
                    target.Thumbnail = RandomPreset(target);
                }
            }
        }

        /// <summary>
        /// The button Tag chooses the new item's type. "Divider" sets it; "Content" and any other
        /// tag add an item with MenuItem's default type. The slot's Items must already exist, which
        /// Layout_MouseLeftButtonUp ensures.
        /// </summary>
        private void AddContent_Click(object sender, RoutedEventArgs e) {
            Button btn = sender as Button;
            if (btn != null) {
                var group = (btn.DataContext as MenuListItem);
                if (group != null) {
                    MenuItem item = new MenuItem();
                    string type = btn.Tag.ToString();
                    if (type == "Content") {

                    } else if (type == "Divider") {
                        item.Type = "divider";
                    }
                    group.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Finds the panel that owns the item by reference, skipping the empty slots. It returns
        /// null if no panel holds it.
        /// </summary>
        private MenuListItem GetMenuListItem(MenuItem target) {
            foreach (MenuListItem listItem in Menus) {
                if (listItem.Items == null)
                    continue;
                foreach (MenuItem subItem in listItem.Items) {
                    if (subItem == target) {
                        return listItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The button Tag picks the action on the item that owns the button. Up and Down swap with
        /// the neighbour through the indexer, and the first or last item cannot move past the edge.
        /// Edit opens the modal on a snapshot. Remove deletes the item.
        /// </summary>
        private void Action_Click(object sender, RoutedEventArgs e) {
            Button btn = sender as Button;
            if (btn != null) {
                MenuItem menuItem = (btn.DataContext as MenuItem);
                if (menuItem != null) {
                    MenuListItem menu = GetMenuListItem(menuItem);
                    if (menu != null) {
                        string type = btn.Tag.ToString();
                        if (type == "Up") {
                            int itemIdx = menu.Items.IndexOf(menuItem);
                            if (itemIdx > 0) {
                                MenuItem otherItem = menu.Items[itemIdx - 1];
                                menu.Items[itemIdx - 1] = menuItem;
                                menu.Items[itemIdx] = otherItem;
                            }
                        } else if (type == "Down") {
                            int itemIdx = menu.Items.IndexOf(menuItem);
                            if (itemIdx < menu.Items.Count - 1) {
                                MenuItem otherItem = menu.Items[itemIdx + 1];
                                menu.Items[itemIdx + 1] = menuItem;
                                menu.Items[itemIdx] = otherItem;
                            }
                        } else if (type == "Edit") {
                            menuItem.Parent = menu;
                            this.SelItem = menuItem;
                            // Copies the item's current state into a fresh snapshot, since the
                            // restore paths call SelItem.Clone(BackupItem) to copy it back.
                            this.BackupItem = new MenuItem();
                            this.BackupItem.Clone(SelItem);
                            this.IsModalOpen = true;
                        } else if (type == "Remove") {
                            menu.Items.Remove(menuItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closing the editor throws away the edit by restoring the snapshot, then clears it so a
        /// second close does nothing.
        /// </summary>
        private void ModalClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            this.IsModalOpen = false;
            if (this.BackupItem != null) {
                SelItem.Clone(this.BackupItem);
                this.BackupItem = null;
            }
        }

        /// <summary>
        /// Escape closes both modals; item edits are rolled back, but colour edits have no snapshot
        /// and stay.
        /// </summary>
        private void Window_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key == Key.Escape) {
                this.IsModalOpen = false;
                this.IsColorModalOpen = false;
                if (this.BackupItem != null) {
                    SelItem.Clone(this.BackupItem);
                    this.BackupItem = null;
                }
            }
        }

        /// <summary>
        /// Ends the process at once; unsaved edits are lost.
        /// </summary>
        private void CloseBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            System.Environment.Exit(0);
        }

        private void SettingBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // The toggle goes through the password check, and the reload runs whatever its
            // outcome, rebuilding the slots for whatever mode is then active.
            this.IsEdit = !this.IsEdit;
            this.DataLoading();
        }

        private void TitleEditBox_KeyUp(object sender, KeyEventArgs e) {
            // Enter ends the title edit; the binding has already stored the text.
            if (e.Key == Key.Enter) {
                ((sender as TextBox).DataContext as MenuListItem).IsTitleEdit = false;
            }
        }

        private void ColorModalClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            this.IsColorModalOpen = false;
        }

        /// <summary>
        /// Opens the colour modal on this slot. No snapshot is taken, so colour changes apply
        /// directly and closing keeps them.
        /// </summary>
        private void ColorEdit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Grid grid = sender as Grid;
            if (grid != null) {
                MenuListItem target = (grid.DataContext as MenuListItem);
                if (target != null) {
                    this.SelListItem = target;
                    this.IsColorModalOpen = true;
                }
            }
        }

        /// <summary>
        /// Swaps the slot for a new empty one at the same position, so the slot count and order are
        /// kept; DataSave will skip it.
        /// </summary>
        private void RemoveBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Grid grid = sender as Grid;
            if (grid != null) {
                MenuListItem target = grid.DataContext as MenuListItem;
                if (target != null) {
                    int idx = Menus.IndexOf(target);
                    Menus.RemoveAt(idx);
                    Menus.Insert(idx, new MenuListItem() { Index = idx });
                }
            }
        }

        /// <summary>
        /// After confirmation the file is written first; the mode toggle, with its password check,
        /// and the reload follow, so the view is rebuilt from the saved data.
        /// </summary>
        private void SaveBtn_Click(object sender, RoutedEventArgs e) {
            var result = Util.Helper.ShowMsg("저장하시겠습니까?", "알림", System.Windows.Forms.MessageBoxButtons.YesNo);
            if (result == System.Windows.Forms.DialogResult.Yes) {
                this.DataSave();
                this.IsEdit = !this.IsEdit;
                this.DataLoading();
            }
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Util.Helper.ShowMsg("레이아웃", "알림", System.Windows.Forms.MessageBoxButtons.OK);
        }

        /// <summary>
        /// The image's Tag holds the layout number. Picking it puts the slot into editing and marks
        /// it no longer creatable. It creates an empty item list when there is none and rolls a
        /// preset thumbnail if the slot has no front image.
        /// </summary>
        private void Layout_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Image img = sender as Image;
            if (img != null) {
                var menu = img.DataContext as MenuListItem;
                if (menu != null) {
                    menu.Layout = int.Parse(img.Tag.ToString());
                    menu.IsEdit = true;
                    menu.IsCreateable = false;
                    if (menu.Items == null) {
                        menu.Items = new ObservableCollection<MenuItem>();
                    }
                    if (menu.Thumbnail == null) {
                        menu.Thumbnail = this.RandomPreset(menu);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the creatable flag again, which Layout_MouseLeftButtonUp clears once a layout is
        /// picked; items and images are kept.
        /// </summary>
        private void LayoutChangeBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Grid grid = sender as Grid;
            if (grid != null) {
                var menu = grid.DataContext as MenuListItem;
                if (menu != null) {
                    menu.IsCreateable = true;
                }
            }
        }

        private void Root_Loaded(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Answering No clears the back image instead of keeping it. Yes opens a file picker, where
        /// cancelling keeps the old image and a non-image file is rejected with a message.
        /// </summary>
        private void BgBPictureBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Grid grid = sender as Grid;
            if (grid != null) {
                MenuListItem target = (grid.DataContext as MenuListItem);
                if (target != null) {
                    var msg = Util.Helper.ShowMsg("배경 사진을 변경하시겠습니까? 변경을 원하지 않으시면, 아니오를 선택해주세요.", "알림", System.Windows.Forms.MessageBoxButtons.YesNo);
                    if (msg == System.Windows.Forms.DialogResult.No) {
                        target.BThumbnail = null;
                        return;
                    } else if (msg == System.Windows.Forms.DialogResult.Yes) {

                        using (System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog()) {
                            msg = fd.ShowDialog();
                            if (msg == System.Windows.Forms.DialogResult.OK) {
                                string filePath = fd.FileName;
                                if (!Util.Helper.IsImage(filePath)) {
                                    Util.Helper.ShowMsg("이미지 파일만 선택하실 수 있습니다.", "알림", System.Windows.Forms.MessageBoxButtons.OK);
                                    return;
                                }
                                target.BThumbnail = Util.Helper.GetImageFromPath(filePath);
                            }
                        }
                    }
                }
            }
        }
        private void Exit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Environment.Exit(0);
        }

        /// <summary>
        /// Closes the editor and keeps the changes, which already live on SelItem.
        /// </summary>
        private void EditorSave_Click(object sender, RoutedEventArgs e) {
            this.IsModalOpen = false;
            // The saved edit stays: a later Escape has no snapshot to copy back.
            this.BackupItem = null;
        }

        /// <summary>
        /// Closing the editor by button has the same rollback as ModalClose_MouseLeftButtonUp and
        /// Escape.
        /// </summary>
        private void EditorClose_Click(object sender, RoutedEventArgs e) {
            this.IsModalOpen = false;
            if (this.BackupItem != null) {
                SelItem.Clone(this.BackupItem);
                this.BackupItem = null;
            }
        }
    }
}
