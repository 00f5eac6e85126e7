/*
 * Keeps a settings list of games in step with the store and lets the user set a game's install
 * folder, add custom games, open a game's detail viewer, delete a game, or reset all custom games.
 * Data flows one way. The store's state reaches RenderToList through a subscription made on load.
 * The handlers change files or config and then dispatch GameAction add or remove actions, so the
 * store rebuilds the list. The datas field holds the last list rendered, which lets the
 * subscription skip unchanged data and gives Search_KeyUp its source. Folder choices go into the
 * config's customGame object and are saved to custom_game.xs.
 */
using Launcher.src.redux.action.game;
using Launcher.src.redux.state.game;
using Launcher.src.utils;
using Launcher.src.viewers;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using MessageBox = Launcher.src.viewers.MessageBox;
using FileDialog = System.Windows.Forms.OpenFileDialog;
using FolderDialog = System.Windows.Forms.FolderBrowserDialog;
using Cursors = System.Windows.Forms.Cursors;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;

namespace Launcher.src.components.setting
{
    /// <summary>
    /// GameList.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class GameList : UserControl
    {
        /// <summary>
        /// Last game list taken from the store. It is compared by reference to skip renders of the
        /// same data, and it is the list that search filters. It stays null until the first render
        /// after Loaded.
        /// </summary>
        ImmutableList<GameItem> datas;
        /// <summary>
        /// File that PathBtn_Click writes the whole customGame config section to when a chosen
        /// folder holds the game's target.
        /// </summary>
        private readonly FileInfo CustomGameFile = new FileInfo(Path.Combine(App.CustomPath, @"resources\custom_game.xs"));

        /// <summary>
        /// Can be called off the UI thread, so it reads the state where it runs and queues the
        /// ItemsSource swap and sorting on the list's dispatcher at Background priority. Rows sort
        /// by State first, then by Path.
        /// </summary>
        private void RenderToList(src.redux.state.State state)
        {

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            // The cache is updated before the UI work is queued, so the subscription will not
            // render the same list reference again.
            if (state.Game.Data != datas)
            {
                datas = state.Game.Data;
            }
            ImmutableList<GameItem> renderList = state.Game.Data;

            List.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // Steambox entries are filtered out here, and Search_KeyUp leaves them out too.
                List.ItemsSource = renderList.FindAll(item => item.IsSteambox == false);
                CollectionView cv = (CollectionView)CollectionViewSource.GetDefaultView(List.ItemsSource);
                // Clearing first stops sort keys from piling up each time the view is set up
                // again.
                cv.SortDescriptions.Clear();
                cv.SortDescriptions.Add(new SortDescription("State", ListSortDirection.Ascending));
                cv.SortDescriptions.Add(new SortDescription("Path", ListSortDirection.Ascending));
            }));

            // Runs as soon as the work is queued, not when the dispatcher finishes it, so the wait
            // cursor covers only the state read.
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        public GameList()
        {
            InitializeComponent();
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The first render goes through the delegate's asynchronous BeginInvoke, so it runs on
            // a pool thread. RenderToList then passes the UI part to the dispatcher.
            new Action(() => RenderToList(App.Store.GetState())).BeginInvoke(null, null);
            // Every later store change re-renders only when the game list reference differs from
            // the cached one.
            App.Store.Subscribe(state =>
            {
                if (state.Game.Data != datas)
                    RenderToList(state);
            });
        }

        /// <summary>
        /// After a folder is picked, games whose Type is "reg" or "custom" are refused. Otherwise
        /// the folder is written into the matching customGame config entry, and a new entry is
        /// created if none matches. A launcher-type game is accepted as is. Any other game is
        /// checked for the part of Target before the first '|' inside that folder. For example,
        /// Target "game.exe|-x" looks for folder\game.exe. The GameItem becomes READY and the
        /// config is saved only when this check passes.
        /// </summary>
        private void PathBtn_Click(object sender, RoutedEventArgs e)
        {
            using (var fbd = new FolderDialog())
            {
                var result = fbd.ShowDialog();

                if (result == DialogResult.OK)
                {
                    String selectedPath = fbd.SelectedPath;
                    Button button = sender as Button;
                    if (button != null)
                    {
                        GameItem data = button.DataContext as GameItem;
                        if (data != null)
                        {
                            var msgBox = new MessageBox();
                            if (data.Type == "reg" || data.Type == "custom")
                            {
                                msgBox.Title = "실패하였습니다.";
                                msgBox.Content = "레지스트리 또는 커스텀 경로로 이미 설정된 게임은 재설정이 불가능합니다.";
                                msgBox.Show();
                                return;
                            }

                            var customs = App.Store.GetState().Common.Config["customGame"];
                            JObject custom = null;
                            // JObject is a reference type, so changing custom here edits the object
                            // inside the config; the save at the success branch writes these
                            // changes out.
                            foreach (var item in customs)
                            {
                                // Names are compared after trimming and lowercasing. The loop does
                                // not stop at a match, so if several keys match, each one is
                                // updated and custom ends as the last.
                                if (item.Key.ToString().Trim().ToLower() == data.Name.Trim().ToLower())
                                {
                                    custom = (JObject)item.Value;
                                    custom["type"] = "path";
                                    custom["path"] = selectedPath;
                                }
                            }

                            if (custom == null)
                            {
                                custom = new JObject();
                                custom.Add("type", "path");
                                custom.Add("path", selectedPath);
                                // The new key is the game's name as it stands, not the trimmed,
                                // lowercased form used for matching.
                                customs.Add(data.Name, custom);
                            }

                            if (data.RunType == "launcher" || File.Exists(Path.Combine(selectedPath, data.Target.Split('|')[0])))
                            {
                                msgBox.Title = "설정 완료";
                                msgBox.Content = "게임 실행 파일 설정을 완료하였습니다.";
                                // Path and State are set straight on the GameItem that is bound to
                                // the row, not through a store action.
                                data.Path = selectedPath;
                                data.State = (int)GameItem.GameState.READY;
                                JsonUtil.SaveFromJSON(CustomGameFile.FullName, customs);
                            }
                            else
                            {
                                msgBox.Title = "경로가 잘못되었습니다.";
                                msgBox.Content = "게임 실행 파일을 발견하지 못하였습니다. 정상적인 설치 경로를 선택해주세요.";
                                data.State = (int)GameItem.GameState.GAME_TARGET_NOT_FOUND;
                            }
                            msgBox.Show();


                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the shown list from the cached data on every key release. Matching ignores
        /// case, surrounding whitespace and every space character, so "mine craft" matches
        /// "Minecraft". Null or empty text shows every non-Steambox entry.
        /// </summary>
        private void Search_KeyUp(object sender, KeyEventArgs e)
        {
            ImmutableList<GameItem> renderList = datas.FindAll(item => item.IsSteambox == false);

            var inputText = Search.Text;
            if (inputText != null && inputText != String.Empty)
            {
                renderList = renderList.FindAll(item =>
                {
                    return item.Name.ToLower().Trim().Replace(" ", "").Contains(inputText.ToLower().Trim().Replace(" ", ""));
                });
            }

            // The same dispatcher hand-off and sort keys as RenderToList keep the search results
            // in the same order as the full list.
            List.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                List.ItemsSource = renderList;
                CollectionView cv = (CollectionView)CollectionViewSource.GetDefaultView(List.ItemsSource);
                cv.SortDescriptions.Clear();
                cv.SortDescriptions.Add(new SortDescription("State", ListSortDirection.Ascending));
                cv.SortDescriptions.Add(new SortDescription("Path", ListSortDirection.Ascending));
            }));
        }

        /// <summary>
        /// Opens a GameViewer for the clicked row's game. It is owned by this control's window and
        /// shown without blocking.
        /// </summary>
        private void InfoBtn_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                GameItem data = button.DataContext as GameItem;
                if (data != null)
                {
                    var viewer = new GameViewer(data);
                    viewer.Owner = Window.GetWindow(this);
                    viewer.Show();
                }
            }
        }


        /// <summary>
        /// Adds each selected file to App.CustomGamePath. An .exe is not copied. Instead it gets a
        /// .lnk shortcut named after it, so C:\Games\Foo.exe becomes Foo.lnk, targeting that exe
        /// with its folder as the working directory. Any other file is copied under its own name.
        /// When the name already exists, the user confirms an overwrite, and No skips that file.
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {

            using (var fileDialog = new FileDialog())
            {
                // With links not dereferenced, picking a shortcut returns the .lnk path itself, so
                // it is copied rather than turned into a new shortcut.
                fileDialog.DereferenceLinks = false;
                fileDialog.Multiselect = true;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    foreach (var fileName in fileDialog.FileNames)
                    {
                        var selectedFile = new FileInfo(fileName);
                        var extension = Path.GetExtension(selectedFile.FullName).ToLower();
                        string shortcutName;

                        if (extension == ".exe")
                            shortcutName = $"{Path.GetFileNameWithoutExtension(selectedFile.Name)}.lnk";
                        else
                            shortcutName = selectedFile.Name;

                        var destPath = Path.Combine(App.CustomGamePath.FullName, shortcutName);

                        if (File.Exists(destPath))
                        {
                            if (Helper.ShowMsg($"{Path.GetFileNameWithoutExtension(selectedFile.Name)}(와)과 같은 이름을 가진 게임이 존재합니다. 덮어쓰시겠습니까?",
                                                "알림", MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                File.Delete(destPath);
                            }
                            else
                                continue;
                        }

                        if (extension == ".exe")
                        {
                            IWshRuntimeLibrary.WshShell wsh = new IWshRuntimeLibrary.WshShell();
                            IWshRuntimeLibrary.IWshShortcut shortcut = wsh.CreateShortcut(destPath) as IWshRuntimeLibrary.IWshShortcut;
                            if (shortcut != null)
                            {
                                shortcut.TargetPath = Path.GetFullPath(selectedFile.FullName);
                                shortcut.WorkingDirectory = Path.GetDirectoryName(selectedFile.FullName);
                                shortcut.Save();
                                // The store entry is built from the shortcut file just saved, not
                                // from the exe.
                                App.Store.Dispatch(GameAction.AddGameData(JsonUtil.CustomGameGenerator(new FileInfo(destPath), "", "exe")));
                            }
                        }
                        else
                        {
                            // CopyTo does not overwrite, so an overwrite only works because of the
                            // earlier delete. The target here is the same as destPath, since
                            // shortcutName is the file name.
                            selectedFile.CopyTo(Path.Combine(App.CustomGamePath.FullName, selectedFile.Name));
                            App.Store.Dispatch(GameAction.AddGameData(JsonUtil.CustomGameGenerator(new FileInfo(destPath), "", "exe")));
                        }
                    }
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                    // Shown once after the loop, even when every file was skipped.
                    System.Windows.Forms.MessageBox.Show("사용자 설정 게임 추가 이후 게임 리스트에 보이지 않는다면, 게임의 설정 변경에 들어가셔서 플랫폼, 장르 등을 설정해 보세요.");
                }
            }
        }

        /// <summary>
        /// Deletes the row's Target file from the custom game folder and then from App.TempDir.
        /// Each deletion that finds a file dispatches a removal, so a game with no file in either
        /// place stays in the store.
        /// </summary>
        private void DeleteBtn_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                GameItem data = button.DataContext as GameItem;
                if (data != null)
                {
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    var deletePath = Path.Combine(App.CustomGamePath.FullName, data.Target);
                    if (File.Exists(deletePath))
                    {
                        File.Delete(deletePath);
                        App.Store.Dispatch(GameAction.RemoveGameData(data));
                    }
                    deletePath = Path.Combine(App.TempDir, data.Target);
                    if (File.Exists(deletePath))
                    {
                        File.Delete(deletePath);
                        App.Store.Dispatch(GameAction.RemoveGameData(data));
                    }

                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                }
            }
        }

        private void CustomList_DragEnter(object sender, DragEventArgs e)
        {

        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {

        }

        private void Grid_DragEnter(object sender, DragEventArgs e)
        {

        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
        }

        private void Grid_DragOver(object sender, DragEventArgs e)
        {

        }

        private void DeleteBtn_Click_1(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// After confirmation, every entry whose Type is "custom" goes through the same two-folder
        /// delete-and-dispatch steps as DeleteBtn_Click.
        /// </summary>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.Forms.MessageBox.Show("정말 초기화 하시겠습니까?", "사용자 설정 게임 초기화", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            try
            {
                // Only entries whose Type is "custom" are reset. An exception, for example a locked
                // file, stops the reset partway and is reported.
                var customGames = App.Store.GetState().Game.Data.FindAll(data => "custom".Equals(data.Type));

                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                foreach (var customGame in customGames)
                {
                    var deletePath = Path.Combine(App.CustomGamePath.FullName, customGame.Target);
                    if (File.Exists(deletePath))
                    {
                        File.Delete(deletePath);
                        App.Store.Dispatch(GameAction.RemoveGameData(customGame));
                    }
                    deletePath = Path.Combine(App.TempDir, customGame.Target);
                    if (File.Exists(deletePath))
                    {
                        File.Delete(deletePath);
                        App.Store.Dispatch(GameAction.RemoveGameData(customGame));
                    }
                }
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }catch
            {
                // The cursor is restored here because the reset in the try block is skipped when
                // an exception escapes the loop.
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                System.Windows.Forms.MessageBox.Show("사용자 설정 게임 초기화에 실패하였습니다.");
            }
        }
    }
}
