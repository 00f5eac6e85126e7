/*
 * Tests of JsonUtil: saving and loading JSON in its stored file layout, key checks on JObjects,
 * and building custom game entries from Steam data, exe files, .url files and .lnk shortcuts. Each
 * instance works in its own temporary folder, which Dispose deletes. The .lnk case writes its
 * shortcut through WshShell, so it checks JsonUtil together with that shortcut writer.
 */
using System;
using System.IO;
using IWshRuntimeLibrary;
using Launcher.src.utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Launcher
{
    public class JsonUtilTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.dir, true);
        }

        /// <summary>
        /// Writes the text into the temporary folder and returns a FileInfo, the form
        /// CustomGameGenerator takes.
        /// </summary>
        private FileInfo Write(string name, string text)
        {
            var path = Path.Combine(this.dir, name);
            File.WriteAllText(path, text);
            return new FileInfo(path);
        }

        [Fact]
        public void LoadFromJsonRestoresWhatSaveFromJsonStored()
        {
            var obj = JObject.Parse("{\"data\": [{\"name\": \"게임\", \"n\": 1}]}");
            var path = Path.Combine(this.dir, "game.xs");
            JsonUtil.SaveFromJSON(path, obj);
            // DeepEquals compares structure and values, so the Korean string and the number must
            // both survive the stored layout.
            Assert.True(JToken.DeepEquals(obj, JsonUtil.LoadFromJSON(path)));
        }

        [Fact]
        public void LoadFromJsonGivesNullForFileNotInStoredLayout()
        {
            // Plain JSON text is not in the stored layout, and LoadFromJSON gives null for it
            // instead of throwing.
            Assert.Null(JsonUtil.LoadFromJSON(this.Write("plain.json", "{\"data\": []}").FullName));
            // Right header, but the record after it is not a string.
            var other = Path.Combine(this.dir, "other.xs");
            File.WriteAllBytes(other, new byte[18]);
            Assert.Null(JsonUtil.LoadFromJSON(other));
        }

        [Fact]
        public void HasKeyNeedsContentWhileHasKeyWithoutContentDoesNot()
        {
            var obj = JObject.Parse("{\"empty\": \"\"}");
            Assert.False(JsonUtil.HasKey(obj, "missing"));
            Assert.False(JsonUtil.HasKeyWithoutContent(obj, "missing"));
            // An empty string value counts as absent for HasKey but as present for
            // HasKeyWithoutContent; a missing key is false for both.
            Assert.False(JsonUtil.HasKey(obj, "empty"));
            Assert.True(JsonUtil.HasKeyWithoutContent(obj, "empty"));
        }

        [Fact]
        public void HasKeysAreFalseForATokenThatIsNotAnObject()
        {
            // The as-cast turns the array into null, so both methods receive a null JObject and
            // must return false.
            var notObject = JToken.Parse("[1]") as JObject;
            Assert.False(JsonUtil.HasKey(notObject, "0"));
            Assert.False(JsonUtil.HasKeyWithoutContent(notObject, "0"));
        }

        [Fact]
        public void CustomSteamGeneratorBuildsASteamEntry()
        {
            // The target and path are copied as given and the name is set from the first argument,
            // while runType, platform, type, publisher and the single category take fixed values.
            var obj = JsonUtil.CustomSteamGenerator("Dota", "|steam://rungameid/570", "C:\\games|C:\\dota.ico");
            Assert.True(JToken.DeepEquals(JObject.Parse(
                "{\"runType\": \"mix\", \"target\": \"|steam://rungameid/570\", \"name\": \"Dota\", \"categories\": [{\"name\": \"기타\"}]," +
                " \"publisher\": \"\", \"platform\": \"스팀\", \"type\": \"custom\", \"path\": \"C:\\\\games|C:\\\\dota.ico\"}"), obj));
        }

        [Fact]
        public void CustomGameGeneratorKeepsAnExePath()
        {
            var file = this.Write("game.exe", "");
            var obj = JsonUtil.CustomGameGenerator(file, "origin");
            Assert.Equal("game.exe", (string)obj["target"]);
            Assert.Equal("game", (string)obj["name"]);
            Assert.Equal("origin", (string)obj["platform"]);
            Assert.Equal("exe", (string)obj["runType"]);
            // path is the file's folder and its full path joined by "|", target is only the file
            // name, and the second argument becomes platform.
            Assert.Equal(this.dir + "|" + file.FullName, (string)obj["path"]);
        }

        [Fact]
        public void CustomGameGeneratorTakesTheIconFileOfAUrl()
        {
            var file = this.Write("web.url", "[InternetShortcut]\r\nURL=https://example.com/\r\nIconFile=C:\\icons\\web.ico\r\n");
            // For a .url file, the part after "|" is the IconFile entry, not the path of the .url
            // itself.
            Assert.Equal(this.dir + "|C:\\icons\\web.ico", (string)JsonUtil.CustomGameGenerator(file)["path"]);
        }

        [Fact]
        public void CustomGameGeneratorResolvesTheTargetOfALnk()
        {
            var path = Path.Combine(this.dir, "game.lnk");
            var target = Path.Combine(this.dir, "bin", "game.exe");
            // CreateShortcut returns object, so the result is cast to WshShortcut before its
            // properties are set.
            var shortcut = new WshShell().CreateShortcut(path) as WshShortcut;
            shortcut.TargetPath = target;
            shortcut.WorkingDirectory = Path.Combine(this.dir, "bin");
            shortcut.Save();

            // The part after "|" is the TargetPath read back from the .lnk, even though
            // bin\game.exe is never created.
            Assert.Equal(this.dir + "|" + target, (string)JsonUtil.CustomGameGenerator(new FileInfo(path))["path"]);
        }
    }
}
