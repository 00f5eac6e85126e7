/*
 * Tests of the launcher's Helper: reversible encoding, contrasting colors, file MD5, zip
 * extraction, theme parsing, HTTP downloads and the Steam game list. Each test instance gets its
 * own temporary folder, which Dispose deletes recursively. Serve runs a short-lived HttpListener
 * on a free local port, so the download methods are checked against fixed statuses and bodies
 * without a real server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using Launcher.src.utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Launcher
{
    public class HelperTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance per test, so each test gets a fresh GUID-named folder and
        /// shares no files with other tests.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.dir, true);
        }

        /// <summary>
        /// Runs call with the address of a listener on 127.0.0.1 that answers every request with
        /// status and body.
        /// </summary>
        private static T Serve<T>(int status, string body, Func<string, T> call)
        {
            // A TcpListener bound to port 0 gets a free port from the system; the port is read and
            // the probe released so HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                // The loop answers every request until the listener is disposed at the end of the
                // using block; GetContext then throws, and the catch ends the task.
                Task.Run(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var response = listener.GetContext().Response;
                            // The body is sent as UTF-8 with an exact Content-Length, so non-ASCII
                            // text such as Korean reaches the client unchanged.
                            var bytes = Encoding.UTF8.GetBytes(body);
                            response.StatusCode = status;
                            response.ContentLength64 = bytes.Length;
                            response.OutputStream.Write(bytes, 0, bytes.Length);
                            response.Close();
                        }
                    }
                    catch (Exception)
                    {
                        // The listener was closed.
                    }
                });
                // call runs while the listener is open, and its result is returned before disposal
                // stops the loop.
                return call(url);
            }
        }

        [Fact]
        public void DecodeWithRDRestoresEncodeWithRD()
        {
            Assert.Equal("id=admin&pw=1234", Helper.DecodeWithRD(Helper.EncodeWithRD("id=admin&pw=1234")));
        }

        [Theory]
        [InlineData("#F0F0F0", "#000000")]
        [InlineData("#404040", "#FFFFFF")]
        public void ContrastingColorIsBlackOnLightAndWhiteOnDark(string color, string expected)
        {
            // HexConverter turns the returned Color back into #RRGGBB text, so the check compares
            // strings, not Color values.
            Assert.Equal(expected, Helper.HexConverter(Helper.BlackOrWhiteContrastingColor(color)));
        }

        [Fact]
        public void ContrastingColorDoublesTheDigitsOfAThreeDigitColor()
        {
            // "00F" is 0000FF, pure blue, which is dark.
            Assert.Equal(Color.White, Helper.BlackOrWhiteContrastingColor("#00F"));
        }

        [Fact]
        public void GetMD5HashGivesLowerHexOfAFileAndNullForAMissingOne()
        {
            var path = Path.Combine(this.dir, "a.txt");
            File.WriteAllText(path, "abc");
            // The expected value is the MD5 of the three bytes of "abc" in lowercase hex; a
            // missing file gives null instead of an exception.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Helper.GetMD5Hash(path));
            Assert.Null(Helper.GetMD5Hash(Path.Combine(this.dir, "missing.txt")));
        }

        [Fact]
        public void DecompressExtractsFilesWithTheirFolders()
        {
            var zip = Path.Combine(this.dir, "a.zip");
            using (var stream = new ZipOutputStream(File.Create(zip)))
            {
                // Each entry holds its own name as content, so every extracted file can be matched
                // to its path, and the sub/ prefix makes Decompress create that folder.
                foreach (var name in new[] { "top.txt", "sub/inner.txt" })
                {
                    stream.PutNextEntry(new ZipEntry(name));
                    var bytes = Encoding.UTF8.GetBytes(name);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            var dest = Path.Combine(this.dir, "out");

            Helper.Decompress(zip, dest);

            Assert.Equal("top.txt", File.ReadAllText(Path.Combine(dest, "top.txt")));
            Assert.Equal("sub/inner.txt", File.ReadAllText(Path.Combine(dest, "sub", "inner.txt")));
        }

        [Fact]
        public void DecompressRefusesAnEntryOutsideTheFolder()
        {
            var zip = Path.Combine(this.dir, "a.zip");
            using (var stream = new ZipOutputStream(File.Create(zip)))
            {
                // Unless refused, an entry named ../up.txt would land in this.dir, beside out; the
                // test expects an IOException and no such file.
                stream.PutNextEntry(new ZipEntry("../up.txt"));
            }

            Assert.Throws<IOException>(() => Helper.Decompress(zip, Path.Combine(this.dir, "out")));
            Assert.False(File.Exists(Path.Combine(this.dir, "up.txt")));
        }

        [Fact]
        public void ParseThemeReadsOnlyTheTypesAThemeHolds()
        {
            var path = Path.Combine(this.dir, "theme.xs");
            Action<object> write = value =>
            {
                using (var ms = new MemoryStream())
                {
                    // A theme is a BinaryFormatter dictionary passed through CryptoUtil.Encode; a
                    // byte array value is accepted, while an ArrayList is rejected with
                    // SerializationException, so ParseTheme limits the types it will deserialize.
                    new BinaryFormatter().Serialize(ms, new Dictionary<string, object> { { "json:color", "{}" }, { "image:a", value } });
                    File.WriteAllBytes(path, CryptoUtil.Encode(ms.ToArray()));
                }
            };

            write(new byte[] { 1, 2 });
            Assert.Equal(new byte[] { 1, 2 }, Helper.ParseTheme(path)["image:a"]);
            write(new ArrayList { 1 });
            Assert.Throws<SerializationException>(() => Helper.ParseTheme(path));
        }

        [Fact]
        public void DownloadStringGivesTheBodyEmptyOrNullOnAFailedStatus()
        {
            // A 200 gives the body as text, an empty 200 body gives an empty string, and a 500
            // gives null instead of throwing.
            Assert.Equal("게임", Serve(200, "게임", Helper.DownloadString));
            Assert.Equal("", Serve(200, "", Helper.DownloadString));
            Assert.Null(Serve(500, "error", Helper.DownloadString));
        }

        [Fact]
        public void DownloadFileWritesTheBodyOrGivesFalseOnAFailedStatus()
        {
            var output = Path.Combine(this.dir, "file.txt");
            Assert.True(Serve(200, "data", url => Helper.DownloadFile(url, output)));
            Assert.Equal("data", File.ReadAllText(output));
            // On a 404 the result is false; the file written by the first call is not checked
            // again.
            Assert.False(Serve(404, "", url => Helper.DownloadFile(url, output)));
        }

        [Fact]
        public void GetSteamGameListGivesTheAppIds()
        {
            // The appid values arrive as JSON numbers and come back as a JArray that converts to
            // the strings "10" and "570".
            var list = Serve(200, "{\"status\": \"success\", \"data\": {\"games\": [{\"appid\": 10}, {\"appid\": 570}]}}",
                url => Helper.GetSteamGameList(url, "user", "pass", "all"));
            Assert.Equal(new[] { "10", "570" }, ((JArray)list).ToObject<string[]>());
        }

        [Fact]
        public void GetSteamGameListGivesNullForAnEmptyAnswerOrAFailedStatus()
        {
            // An empty 200 body gives null, and so does a status other than success, even when
            // games are listed.
            Assert.Null(Serve(200, "", url => Helper.GetSteamGameList(url, "user", "pass", "all")));
            Assert.Null(Serve(200, "{\"status\": \"fail\", \"data\": {\"games\": [{\"appid\": 10}]}}", url => Helper.GetSteamGameList(url, "user", "pass", "all")));
        }
    }
}
