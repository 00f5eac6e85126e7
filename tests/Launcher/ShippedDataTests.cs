/*
 * Validates the config and theme files in the Launcher resources folder against the keys the views
 * read. The first test checks the colour strings and non-empty data arrays in the decoded config.
 * The theory builds image keys from fixed names plus platform logos, category icons and quick-menu
 * files found in the config. It then loads each layout's theme with Helper.ParseTheme and checks
 * the images, the normal/pressed differences and the theme's colour JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Launcher.src.utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Launcher
{
    public class ShippedDataTests
    {
        /// <summary>
        /// These colour keys must be non-empty strings both in the config's color section and in
        /// every theme's color JSON.
        /// </summary>
        private static readonly string[] Colors =
        {
            "cfColor", "ctColor", "gColor", "rcColor", "tColor", "sColor", "ncColor", "nfColor",
            "nnColor", "scColor", "sfColor", "sbColor", "ycColor", "scroll", "volumeF", "volumeB"
        };

        // Image keys the views and the header ask the theme for, whatever the config holds.
        private static readonly string[] ViewImages =
        {
            "Setting", "MINIMIZE", "CLOSE", "RATIO", "check_normal", "check_orange", "check_blue",
            "steam", "steam_pre", "mobile", "mobile_pre", "right_ic_noti", "right_ic_search", "loading",
            "btn_message", "btn_message_pre", "btn_paper", "btn_paper_pre", "btn_tv", "btn_tv_pre",
            "catagories", "catagories_btn", "catagories_btn2", "img_01", "img_02", "img_03", "img_04",
            "img_05", "img_06", "img_07", "img_08", "img_09", "img_10"
        };

        /// <summary>
        /// Walks up from the test output folder until a Launcher/resources directory appears. If no
        /// folder up to the root has one, Parent becomes null and the next lookup throws.
        /// </summary>
        private static string Resources()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "Launcher", "resources")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "Launcher", "resources");
        }

        private static JObject Config()
        {
            // Read as the App reads it: CryptoUtil text encoding of the JSON.
            return JsonConvert.DeserializeObject<JObject>(CryptoUtil.Decode(File.ReadAllText(Path.Combine(Resources(), "config.xs"))));
        }

        [Fact]
        public void ConfigHoldsTheSectionsAndColoursTheViewsRead()
        {
            var config = Config();
            foreach (var key in Colors)
            {
                Assert.False(string.IsNullOrEmpty((string)config["color"][key]), key);
            }
            foreach (var section in new[] { "category", "platform", "publisher", "notice", "quickMenu" })
            {
                Assert.NotEmpty((JArray)config[section]["data"]);
            }
            Assert.NotEmpty((JArray)config["theme"]["full"]["data"]);
            Assert.NotEmpty((JArray)config["theme"]["bottom"]["data"]);
            Assert.IsType<JObject>(config["customGame"]);
        }

        [Theory]
        [InlineData("full")]
        [InlineData("bottom")]
        public void ThemeHoldsEveryImageAndTheColours(string layout)
        {
            var config = Config();
            var keys = new List<string>(ViewImages);
            // Each platform adds its logo and a _pre variant, so the pair check below covers
            // platform logos too.
            foreach (var p in config["platform"]["data"])
            {
                keys.Add((string)p["logo"]);
                keys.Add((string)p["logo"] + "_pre");
            }
            // Only categories with an icon contribute, and each of those must then also have an
            // iconPress image.
            foreach (var c in config["category"]["data"].Where(c => c["icon"] != null))
            {
                keys.Add((string)c["icon"]);
                keys.Add((string)c["iconPress"]);
            }
            foreach (var q in config["quickMenu"]["data"])
            {
                // Only the part before the first dot is kept, so a src of "menu.png" yields the
                // key "menu".
                keys.Add(q["src"].ToString().Split('.')[0]);
            }

            var theme = Helper.ParseTheme(Path.Combine(Resources(), "theme", layout, "기본.xs"));
            foreach (var key in keys)
            {
                // Theme entries carry an "image:" prefix and must hold raw bytes, not some other
                // value type.
                Assert.True(theme.ContainsKey("image:" + key) && theme["image:" + key] is byte[], key);
            }
            // A pressed or selected image differs from its normal one, so a selection shows.
            var pairs = new List<string[]> { new[] { "check_normal", "check_orange" }, new[] { "check_normal", "check_blue" },
                new[] { "catagories_btn", "catagories_btn2" } };
            // Each _pre key is paired with its name minus the four-character suffix, for example
            // steam_pre with steam.
            pairs.AddRange(keys.Where(k => k.EndsWith("_pre")).Select(k => new[] { k.Substring(0, k.Length - 4), k }));
            pairs.AddRange(config["category"]["data"].Where(c => c["icon"] != null).Select(c => new[] { (string)c["icon"], (string)c["iconPress"] }));
            foreach (var pair in pairs)
            {
                Assert.False(((byte[])theme["image:" + pair[0]]).SequenceEqual((byte[])theme["image:" + pair[1]]), pair[1]);
            }
            // The theme stores its colours as JSON text under "json:color", so that text is parsed
            // again here.
            var color = JsonConvert.DeserializeObject<JObject>((string)theme["json:color"]);
            foreach (var key in Colors)
            {
                Assert.False(string.IsNullOrEmpty((string)color[key]), key);
            }
            // Besides the shared colour keys, the colour JSON must also hold a non-empty theme
            // object.
            Assert.NotEmpty((JObject)color["theme"]);
        }
    }
}
