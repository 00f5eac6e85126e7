/*
 * Builds, reads and writes the JSON game lists under the resources folder, and turns shortcut and
 * internet-shortcut files into custom game entries. Stored lists go through WriteStoredString,
 * which wraps the JSON text in a small binary frame, and then CryptoUtil.Encode. ParseXS and
 * LoadFromJSON undo those steps in reverse order with CryptoUtil.Decode and ReadStoredString. The
 * generator methods produce objects with the same keys that Save writes for each GameItem, and
 * HasKey and HasKeyWithoutContent check fields on such objects.
 */
using IWshRuntimeLibrary;
using Launcher.src.redux.state.game;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Launcher.src.utils
{
    public static class JsonUtil
    {
        public static JObject ParseJSON(string fileName)
        {
            // Reads plain, unencoded JSON relative to App.StartupPath; compare ParseXS, which
            // expects the encoded, framed form.
            return JsonConvert.DeserializeObject<JObject>(File.ReadAllText(Path.Combine(App.StartupPath, string.Format("resources\\{0}", fileName))));
        }

        public static JObject ParseXS(string fileName)
        {
            byte[] bytes = CryptoUtil.Decode(File.ReadAllBytes(Path.Combine(App.StartupPath, "resources\\" + fileName)));
            string restored = ReadStoredString(bytes);
            // A null from ReadStoredString means the header bytes did not match, so the caller
            // gets null instead of an exception.
            if (restored != null) return JsonConvert.DeserializeObject<JObject>(restored);
            return null;
        }
        /// <summary>
        /// Only ".url" files are handled; any other extension returns null before an object is
        /// built.
        /// </summary>
        public static JObject CustomSteamGenerator(FileInfo file)
        {
            string target = "";
            string icon = "";
            switch (file.Extension)
            {
                case ".url":
                    string content = File.ReadAllText(file.FullName, Encoding.Default);
                    Regex iconRegex = new Regex("IconFile=.*");

                    // The leading "\n" makes this skip a "URL=" that starts the file, and
                    // Split('=')[1] keeps only the text between the first and second '='; with no
                    // matching line the index throws.
                    Regex urlRegex = new Regex("\\nURL=.*");
                    // The target gets a leading "|"; for a line "URL=abc\r" the result is "|abc".
                    target = $"|{Regex.Replace(urlRegex.Match(content).Value.Split('=')[1], @"(\r|\n)", "")}";

                    // Every "D:" in the icon path is swapped for App.GameBoxRoot, so
                    // "IconFile=D:\g\a.ico" becomes GameBoxRoot + "\g\a.ico" with line breaks
                    // stripped.
                    icon = Regex.Replace(Regex.Replace(iconRegex.Match(content).Value.Split('=')[1], "D:", App.GameBoxRoot), @"(\r|\n)", "");
                    break;

                default:
                    return null;
            }

            // Fixed runType "mix", plus one fixed category and platform label, mark these as the
            // same kind of entry that the string overload builds.
            JObject obj = new JObject() { { "runType", "mix" }, { "target", target }, { "name", Path.GetFileNameWithoutExtension(file.Name) } };

            JObject category = new JObject();
            category.Add("name", "기타");
            JArray arr = new JArray();
            arr.Add(category);

            obj.Add("categories", arr);
            obj.Add("publisher", "");
            obj.Add("platform", "스팀");
            obj.Add("type", "custom");
            // The path field packs two values as "directory|icon".
            obj.Add("path", file.DirectoryName + "|" + icon);

            return obj;
        }
        /// <summary>
        /// Same shape as the file overload, but the caller supplies the already composed target and
        /// path strings.
        /// </summary>
        public static JObject CustomSteamGenerator(string name, string target, string path)
        {
            JObject obj = new JObject() { { "runType", "mix" }, { "target", target }, { "name", name } };

            JObject category = new JObject();
            category.Add("name", "기타");
            JArray arr = new JArray();
            arr.Add(category);

            obj.Add("categories", arr);
            obj.Add("publisher", "");
            obj.Add("platform", "스팀");
            obj.Add("type", "custom");
            obj.Add("path", path);

            return obj;
        }
        /// <summary>
        /// The resolved launch target goes into the "path" field after "|", while "target" holds
        /// only the file name.
        /// </summary>
        public static JObject CustomGameGenerator(FileInfo file, string platform = "", string runType = "exe")
        {
            string target = "";
            switch (file.Extension)
            {
                case ".lnk":
                    WshShell shell = new WshShell();
                    // Shortcut resolution goes through the Windows Script Host COM object, so a
                    // ".lnk" file needs that COM library to be present.
                    target = ((IWshShortcut)shell.CreateShortcut(file.FullName)).TargetPath;
                    break;
                case ".url":
                    string content = File.ReadAllText(file.FullName, Encoding.Default);
                    Regex iconRegex = new Regex("IconFile=.*");
                    // For ".url" files the stored target is the IconFile value, not the URL line;
                    // a missing IconFile line makes the index below throw.
                    content = iconRegex.Match(content).Value;
                    target = content.Split('=')[1].TrimEnd('\r');
                    break;
                default:
                    target = file.FullName;
                    break;
            }

            JObject obj = new JObject() { { "runType", runType }, { "target", file.Name }, { "name", Path.GetFileNameWithoutExtension(file.Name) } };

            // Categories start empty here, unlike the Steam generators, which add one default
            // category.
            JArray arr = new JArray();
            obj.Add("categories", arr);
            obj.Add("publisher", "");
            obj.Add("platform", platform);
            obj.Add("type", "custom");
            obj.Add("path", file.DirectoryName + "|" + target);

            return obj;
        }
        public static JObject LoadFromJSON(string fileName)
        {
            // Reads from the path exactly as given, with no resources prefix, and is the inverse
            // of SaveFromJSON.
            byte[] bytes = CryptoUtil.Decode(File.ReadAllBytes(fileName));
            string restored = ReadStoredString(bytes);
            if (restored != null) return JsonConvert.DeserializeObject<JObject>(restored);
            return null;
        }
        public static void SaveFromJSON(string fileName, JObject obj)
        {
            // Frame first, then encode; the loaders decode first and then unframe, so this order
            // has to match.
            File.WriteAllBytes(fileName, CryptoUtil.Encode(WriteStoredString(obj.ToString())));
        }
        /// <summary>
        /// Writes under App.CustomPath, while ParseXS reads from App.StartupPath, so the two agree
        /// only when those paths are the same.
        /// </summary>
        public static void Save(string fileName, System.Collections.Immutable.ImmutableList<GameItem> games)
        {
            var json = new JObject();
            var data = new JArray();

            // Each GameItem becomes one object in the "data" array, with its categories reduced to
            // objects holding only a name.
            for (int i = 0; i < games.Count; i++)
            {
                var gameitem = games[i];
                JArray cats = new JArray();
                for (int j = 0; j < gameitem.Category.Count; j++)
                {
                    JObject category = new JObject();
                    category.Add("name", gameitem.Category[j].Name);
                    cats.Add(category);
                }

                var subJson = new JObject();
                subJson.Add("name", gameitem.Name);
                subJson.Add("type", gameitem.Type);
                subJson.Add("path", gameitem.Path);
                subJson.Add("runType", gameitem.RunType);
                subJson.Add("target", gameitem.Target);
                subJson.Add("categories", cats);
                subJson.Add("publisher", gameitem.Publisher);
                subJson.Add("platform", gameitem.Platform);
                data.Add(subJson);
            }

            json.Add("data", data);

            File.WriteAllBytes(Path.Combine(App.CustomPath, string.Format("resources\\{0}", fileName)), CryptoUtil.Encode(WriteStoredString(json.ToString())));
        }

        /// <summary>
        /// Reads a single string stored in the binary serialization layout without running a general deserializer.
        /// </summary>
        private static string ReadStoredString(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8))
            {
                // Expects marker 0, then 16 skipped bytes (the four Int32 values written by
                // WriteStoredString), then marker 6 and one Int32, so any other header yields
                // null.
                if (reader.ReadByte() != 0) return null;
                reader.ReadBytes(16);
                if (reader.ReadByte() != 6) return null;
                reader.ReadInt32();
                // ReadString reads the 7-bit length prefix that BinaryWriter.Write(string)
                // produces; the trailing byte 11 is never checked.
                return reader.ReadString();
            }
        }

        /// <summary>
        /// Writes a single string in the binary serialization layout used by the stored files.
        /// </summary>
        private static byte[] WriteStoredString(string value)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
            {
                writer.Write((byte)0);
                writer.Write(1);
                writer.Write(-1);
                writer.Write(1);
                writer.Write(0);
                // Marker 6 and the following Int32 must stay in step with the checks and skips in
                // ReadStoredString.
                writer.Write((byte)6);
                writer.Write(1);
                writer.Write(value);
                writer.Write((byte)11);
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Json 객체에 키가 존재하는지와 값이 비어있지 않는지 확인합니다.
        /// </summary>
        /// <param name="obj">검색할 Json 객체입니다.</param>
        /// <param name="key">검색할 키입니다.</param>
        /// <returns>키가 존재하는지, 값이 비워지지 않았는지 여부를 반환합니다.</returns>
        public static bool HasKey(JObject obj, string key)
        {
            try
            {
                JToken value = obj[key];
                if (value == null)
                {
                    return false;
                }
                else
                {
                    // An empty string value counts as missing, but an empty array or object
                    // renders as "[]" or "{}" and counts as present.
                    if (value.ToString() == string.Empty)
                    {
                        return false;
                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Checks only whether the key exists, so a present empty string returns true here but
        /// false from HasKey.
        /// </summary>
        public static bool HasKeyWithoutContent(JObject obj, string key)
        {
            try
            {
                JToken value = obj[key];
                if (value == null)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
