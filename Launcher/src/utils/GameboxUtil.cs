/*
 * Locates the Gamebox drive by scanning drives for a gamebox.ini file, reads the Steam install
 * path from the registry, and merges the Gamebox server's installed-game list into caller-supplied
 * game JSON. LoadGamebox depends on App state (IsGameboxExists and the list server address) and
 * edits gameData["data"] in place, either adding entries or filling fields of an entry whose name
 * matches.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using System.Windows.Forms;

namespace Launcher.src.utils
{
    public static class GameboxUtil
    {
        public static string FindGameboxDrive()
        {
            string gdrive = string.Empty;
            int retryCnt = 0;
            // The wait cursor stays up while the loop below sleeps one second per pass on the
            // calling thread.
            Cursor.Current = Cursors.WaitCursor;
            // Scanning goes on while fewer than 30 passes have run with no drive found, or while
            // App.IsGbClientExited is false. So it stops only after the client has exited and
            // either a drive was found or 30 passes are done.
            while ((retryCnt < 30 && (gdrive == null || gdrive == string.Empty)) || !App.IsGbClientExited)
            {
                App.WriteLog("게임 박스 드라이브 탐색 진행");
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    if (drive.IsReady)
                    {
                        // Every ready drive is checked on each pass. When several roots hold
                        // gamebox.ini, the last one listed wins, and a later pass can replace an
                        // earlier result.
                        if (new FileInfo(Path.Combine(drive.RootDirectory.FullName, "gamebox.ini")).Exists)
                        {
                            gdrive = drive.RootDirectory.FullName;
                            App.WriteLog(string.Format("게임 박스 드라이브 탐색 완료: {0}", gdrive));
                        }
                    }
                }
                Thread.Sleep(1000);
                retryCnt++;
            }
            Cursor.Current = Cursors.Default;
            // This is a drive root path, or an empty string when no drive was found.
            return gdrive;
        }

        /// <summary>
        /// 스팀 디렉토리를 탐색하는 함수
        /// </summary>
        /// <returns></returns>
        public static string GetSteamPath()
        {
            // Reads the Steam key under the 32-bit registry view (Wow6432Node). A missing key
            // returns null directly. A missing InstallPath value makes GetValue return null and
            // ToString throw, and that error is swallowed like any other registry error, so the
            // method returns null.
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Valve\\Steam"))
                {
                    if (key != null)
                        return key.GetValue("InstallPath").ToString();
                }
            }
            catch { }

            return null;
        }

        public static void LoadGamebox(JObject gameData)
        {
            // Does nothing unless App.IsGameboxExists. A failed request, a non-200 status or an
            // empty body also leaves gameData untouched.
            if (App.IsGameboxExists)
            {
                App.WriteLog(String.Format("{0} -> {1}", App.GameboxListServerIp, App.AccountServerIp));
                var client = new RestClient(string.Format("http://{0}:8283", App.GameboxListServerIp));
                var request = new RestRequest("/ajax/installed_list", Method.GET);
                // The timeout is in milliseconds, so the list request gives up after 5 seconds.
                request.Timeout = 5000;
                var response = client.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    if (response.Content != null && response.Content != string.Empty)
                    {
                        try
                        {
                            var games = JsonConvert.DeserializeObject<JArray>(response.Content);

                            if (games.Count > 0)
                            {
                                // Each element must be an object with gameName, gameInstallDir and
                                // gameID. A missing field or a non-object element throws outside
                                // the inner try and lands in the outer catch. That ends the rest
                                // of the list, while merges already made stay in gameData.
                                foreach(JObject game in games)
                                {
                                    // 기어박스 목록.json에 있는 개임목록을 파싱
                                    var iGameName = game["gameName"].ToString();
                                    var iGameDir = game["gameInstallDir"].ToString();
                                    var iGameIconPath = string.Format("http://{0}:8283/static/images/icons/{1}", App.GameboxListServerIp, game["gameID"].ToString());
                                    // For gameName "Foo", gameInstallDir "D:\Games\Foo" and gameID
                                    // "12", shortcut is "|D:\Games\Foo\Foo.url" and description is
                                    // "D:\Games\Foo|" followed by the icon URL ending in
                                    // /icons/12.
                                    string shortcut = string.Format("|{0}", Path.Combine(iGameDir, string.Format("{0}.url", iGameName)));
                                    var description = string.Format("{0}|{1}", iGameDir, iGameIconPath);

                                    // 기어박스 목록.json에 있는 개임목록을 game.json 형태로 컨버팅
                                    var converted = JsonUtil.CustomSteamGenerator(iGameName,shortcut, description);
                                    converted.Add("isGamebox", true);

                                    try
                                    {
                                        // Both names are trimmed and lower-cased before comparing.
                                        // Single throws InvalidOperationException when no entry or
                                        // more than one entry matches, and the catch below then
                                        // appends converted, so names that are already duplicated
                                        // gain a further entry. Any other failure, such as an
                                        // entry without a name, is swallowed and this game is
                                        // skipped.
                                        var existing = gameData["data"].Single(data => data["name"].ToString().Trim().ToLower().Equals(converted["name"].ToString().Trim().ToLower())) as JObject;

                                        if (existing != null)
                                        {
                                            // 중복 데이터가 있으면 내려 받은 json 파일 data 값들 바꾸기 (설치 폴더나, 이미지)
                                            foreach (KeyValuePair<String, JToken> entry in converted)
                                            {
                                                // Null or empty values from converted never
                                                // overwrite or add fields, so the downloaded data
                                                // keeps those fields.
                                                if (entry.Value != null && entry.Value.ToString() != string.Empty)
                                                {
                                                    try
                                                    {
                                                        // 기어박스 목록.json에 있는 카테고리는 덮어쓰지 않음
                                                        if (JsonUtil.HasKeyWithoutContent(existing, entry.Key) && !entry.Key.Equals("categories"))
                                                        {
                                                            // Replaces a field only when
                                                            // JsonUtil.HasKeyWithoutContent returns true and the
                                                            // key is not categories, so categories that are
                                                            // already present are never replaced.
                                                            existing[entry.Key] = entry.Value;
                                                        }
                                                        else
                                                        {
                                                            // Add throws when existing already holds the key. The
                                                            // catch swallows it, so that field keeps its old
                                                            // value.
                                                            existing.Add(entry.Key, entry.Value);
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        // NOTE: 19.09.05 뭔 오류가 날 수도 있는지 모르지만 기존 로직에서 신경 안썼다는 것으로 예외처리 해봄
                                                    }
                                                }
                                            }
                                        
                                        }
                                        else
                                        {
                                            // 중복 데이터가 없으면 콘솔 객체 추가
                                            (gameData["data"] as JArray).Add(converted);
                                        }
                                    }
                                    catch (InvalidOperationException)
                                    {
                                        // NOTE: 19.09.05 예외처리 추가
                                        (gameData["data"] as JArray).Add(converted);
                                    }
                                    catch
                                    {
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logs the full exception text and does not rethrow, so the caller
                            // gets gameData with whatever was merged before the error.
                            App.WriteLog("gamebox load fail");
                            App.WriteLog(ex.ToString());
                        }
                    }
                }
            }
        }
    }
}
