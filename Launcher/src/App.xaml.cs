/*
 * Starts the launcher. OnStartup sets the install paths and reads settings and server addresses
 * from two HKLM keys. It then probes the counter and account servers and loads the Steam ids and
 * the encoded config files. Last, it builds the Redux store and only then opens the main window.
 * The static properties it fills are shared app-wide, so code reading Store, BaseUrl or SteamIds
 * must run after OnStartup has set them. The store starts from a State built from registry values.
 * A SetTheme dispatch then loads the theme, and on a first start a SetColor dispatch saves the
 * theme's colours to color.xs.
 */
using Launcher.src.components.setting.collection.steam;
using Launcher.src.redux.action.common;
using Launcher.src.redux.reducer;
using Launcher.src.redux.state;
using Launcher.src.redux.state.common;
using Launcher.src.redux.state.game;
using Launcher.src.redux.state.header;
using Launcher.src.utils;
using Launcher.src.viewers;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Redux;
using Redux.util;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Launcher
{
    /// <summary>
    /// App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Null until OnStartup creates it, which happens before MainWindow is built.
        /// </summary>
        public static Redux<State> Store { get; private set; }
        public static string StartupPath { get; private set; }
        /// <summary>
        /// The install folder; the menu panel writes its custom_menu.json under it too.
        /// </summary>
        public const string CustomPath = "C:\\Candy Launcher";
        /// <summary>
        /// The custom folder under CustomPath; GameAction.LoadGameList creates it if absent and
        /// turns each file in it into a game.
        /// </summary>
        public static DirectoryInfo CustomGamePath { get; private set; }
        public static string TempDir { get; private set; }
        public static string AuthKey { get; private set; }
        /// <summary>
        /// Read when asked: the Theme tab may have changed it since the start.
        /// </summary>
        public static string AdminPw => Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher").GetValue("adminPw") as string;
        public static string BaseUrl { get; private set; }
        public static bool HasCounterServer { get; private set; }
        /// <summary>
        /// Asked when the counter server gives no search terms.
        /// </summary>
        public const string ServerUrl = "http://api.launcher-search.example:8081";
        public static string AccountServerIp { get; private set; }
        public static string GameboxListServerIp { get; private set; }
        public static bool IsGameboxExists { get; private set; }
        /// <summary>
        /// Starts true and is set from outside this class.
        /// </summary>
        public static bool IsGbClientExited { get; set; } = true;
        /// <summary>
        /// Stays empty unless the account server reports itself as a gamebox server at startup.
        /// </summary>
        public static string GameBoxRoot { get; private set; } = "";
        /// <summary>
        /// Starts as an empty list, so it is not null before LoadSteamResource runs; that method
        /// assigns a new list rather than clearing this one.
        /// </summary>
        public static List<string> SteamIds { get; private set; } = new List<string>();
        public static string UDPGame { get; set; }
        public static string UDPGamePath { get; set; }
        public static int Timer { get; set; }
        public static Window CurrentWindow { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The application's base directory, where the shipped resources and launcher.log are
            // read and written; LoadConfig and the theme lookup use it.
            StartupPath = AppDomain.CurrentDomain.BaseDirectory;
            CustomGamePath = new DirectoryInfo(Path.Combine(CustomPath, "custom"));
            TempDir = Path.Combine(CustomPath, "temp");

            // CreateSubKey opens each key or creates it when absent, so on a first start the
            // GetValue calls below return their defaults instead of failing on a null key.
            RegistryKey settings = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher");
            RegistryKey server = Registry.LocalMachine.CreateSubKey("SOFTWARE\\cl_server");
            // Both run before the gamebox check and the store is built, filling AuthKey, BaseUrl
            // and HasCounterServer.
            LoadAuthKey();
            ParseBaseIp();
            AccountServerIp = server.GetValue("accountServerIp") as string ?? "";
            GameboxListServerIp = server.GetValue("gameboxListServerIp") as string ?? "";
            // The && skips the network probe when no account server is set; otherwise the account
            // server is asked on port 8181 what kind of server it is, and only a Gamebox answer
            // counts.
            IsGameboxExists = AccountServerIp != "" && Helper.GetServerType($"http://{AccountServerIp}:8181") == Helper.ServerType.Gamebox;
            if (IsGameboxExists)
            {
                GameBoxRoot = GameboxUtil.FindGameboxDrive();
            }
            LoadSteamResource();

            // Registry values seed the state: Left and Top are -1 when never saved, PopupType
            // falls back to "None", and FilterType is CATEGORY only for the exact string
            // "category", so a missing or other value gives ALL.
            State state = new State()
            {
                Common = new CommonState()
                {
                    Config = LoadConfig(),
                    Left = Convert.ToInt32(settings.GetValue("left", -1)),
                    Top = Convert.ToInt32(settings.GetValue("top", -1)),
                    PopupType = settings.GetValue("popupType") as string ?? "None"
                },
                Game = new GameState()
                {
                    FilterType = settings.GetValue("filterType") as string == "category" ? FilterType.CATEGORY : FilterType.ALL
                },
                Header = new HeaderState()
            };
            // CommonReducer is listed before HeaderReducer; HeaderReducer's SetTheme branch builds
            // header images from the theme data that CommonReducer's SetTheme puts into ThemeFile.
            Store = ReduxUtil<State>.CreateStore(state, CommonReducer.Reduce, GameReducer.Reduce, HeaderReducer.Reduce);

            // The initial State has no theme loaded, so this dispatch fills Layout, Theme,
            // ThemeFile and the header images, with Graphic, Icon and Color at 0; it must come
            // before the colour step, which reads ThemeFile.
            Store.Dispatch(CommonAction.SetTheme(settings.GetValue("layout") as string ?? "full", settings.GetValue("theme") as string ?? "기본", 0,
                settings.GetValue("graphic") as string ?? "기본", 0, 0));
            // CommonReducer writes color.xs when it handles SetColor, so this branch runs only on
            // a first start or after that file is deleted; later starts take the saved colours
            // from LoadConfig.
            if (!File.Exists(Path.Combine(CustomPath, @"resources\color.xs")))
            {
                Store.Dispatch(CommonAction.SetColor(Helper.GetJSONFromState(Store.GetState(), "json:color")));
            }
            string logo = settings.GetValue("logo") as string;
            // A saved logo path whose file is gone is ignored, leaving Logo null.
            if (logo != null && File.Exists(logo))
            {
                Store.Dispatch(CommonAction.ChangeLogo(new BitmapImage(new Uri(logo))));
            }

            // The window is built only after the store and its first dispatches, so it reads a
            // complete state.
            CurrentWindow = new MainWindow();
            CurrentWindow.Show();
        }

        /// <summary>
        /// The shipped config.xs, copied into CustomPath at the first start, with notice.xs,
        /// color.xs and custom_game.xs in place of their sections where they exist.
        /// </summary>
        private static ImmutableDictionary<string, JObject> LoadConfig()
        {
            // CreateDirectory does nothing when the folder exists, so this can run on every start.
            string resources = Path.Combine(CustomPath, "resources");
            Directory.CreateDirectory(resources);
            string configPath = Path.Combine(resources, "config.xs");
            if (!File.Exists(configPath))
            {
                // Only the first start copies the shipped file; afterwards the copy under
                // CustomPath is the one read, so later changes to the shipped file no longer take
                // effect.
                File.Copy(Path.Combine(StartupPath, @"resources\config.xs"), configPath);
            }

            JObject config = JsonConvert.DeserializeObject<JObject>(CryptoUtil.Decode(File.ReadAllText(configPath)));
            // Each optional file replaces its whole section rather than merging into it.
            foreach (string section in new[] { "notice", "color" })
            {
                string path = Path.Combine(resources, section + ".xs");
                if (File.Exists(path))
                {
                    config[section] = JsonConvert.DeserializeObject<JObject>(CryptoUtil.Decode(File.ReadAllText(path)));
                }
            }
            string customGamePath = Path.Combine(resources, "custom_game.xs");
            if (File.Exists(customGamePath))
            {
                // GameAction.LoadGameList later uses these entries, keyed by game name, to
                // override each game's type and path.
                config["customGame"] = JsonUtil.LoadFromJSON(customGamePath);
            }

            var sections = ImmutableDictionary.CreateBuilder<string, JObject>();
            foreach (KeyValuePair<string, JToken> section in config)
            {
                // Each top-level value is cast to JObject, so a section that is an array or a
                // plain value makes the cast throw and startup fails.
                sections.Add(section.Key, (JObject)section.Value);
            }
            return sections.ToImmutable();
        }

        public static void LoadAuthKey()
        {
            // An absent value gives an empty string rather than null; the method is public so
            // callers can reload the key after it changes.
            AuthKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\xslauncher").GetValue("authKey") as string ?? "";
        }

        /// <summary>
        /// The counter server's address from the registry (this machine when none is set), and
        /// whether it answers.
        /// </summary>
        public static void ParseBaseIp()
        {
            BaseUrl = $"http://{Registry.LocalMachine.CreateSubKey("SOFTWARE\\cl_server").GetValue("ip", "localhost")}:8181";
            HasCounterServer = Helper.HasCounterServer();
        }

        /// <summary>
        /// The app ids of the Steam accounts in use that resources\steam.xs lists.
        /// </summary>
        public static void LoadSteamResource()
        {
            // A new list is assigned on each call, so a reload drops old ids while holders of the
            // previous list keep it. A missing file leaves the list empty. Ids from several used
            // accounts are appended in order, duplicates included.
            SteamIds = new List<string>();
            string path = Path.Combine(CustomPath, @"resources\steam.xs");
            if (File.Exists(path))
            {
                foreach (SteamItem item in JsonConvert.DeserializeObject<List<SteamItem>>(CryptoUtil.Decode(File.ReadAllText(path))))
                {
                    if (item.IsUse)
                    {
                        SteamIds.AddRange(item.Games);
                    }
                }
            }
        }

        public static void WriteLog(string message, bool withTime = true)
        {
            // withTime prefixes the local time as [yyyy-MM-dd HH:mm:ss]; each call opens
            // launcher.log in StartupPath, appends one line and closes it.
            string line = withTime ? $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] {message}" : message;
            File.AppendAllText(Path.Combine(StartupPath, "launcher.log"), line + Environment.NewLine);
        }
    }
}
