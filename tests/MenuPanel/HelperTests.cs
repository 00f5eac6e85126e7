/*
 * Pins down MenuPanel.Util.Helper. HasKey counts a key only when its value prints as non-empty
 * text, IsImage depends on the file existing and on its extension, and GetRelationPath resolves a
 * path against a base folder. Temporary files get random names and are deleted in finally blocks.
 */
using System.IO;
using MenuPanel.Util;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.MenuPanel
{
    public class HelperTests
    {
        [Fact]
        public void HasKeyIsFalseForMissingKey()
        {
            Assert.False(Helper.HasKey(JObject.Parse("{\"menu\": []}"), "preset"));
        }

        [Theory]
        [InlineData("{\"menu\": \"\"}")]
        [InlineData("{\"menu\": null}")]
        public void HasKeyIsFalseForValueWithEmptyText(string json)
        {
            Assert.False(Helper.HasKey(JObject.Parse(json), "menu"));
        }

        [Fact]
        public void HasKeyIsTrueForEmptyArrayValue()
        {
            // An empty array prints as "[]", so it counts as present.
            Assert.True(Helper.HasKey(JObject.Parse("{\"menu\": []}"), "menu"));
        }

        [Fact]
        public void HasKeyIsFalseWhenTokenIsNotAnObject()
        {
            // A JArray cast to JObject is null; the failing lookup counts as absent.
            Assert.False(Helper.HasKey(JToken.Parse("[1]") as JObject, "menu"));
        }

        [Fact]
        public void IsImageIsFalseForMissingFile()
        {
            // The name ends in .png but no file exists, so a missing file alone makes the result
            // false.
            Assert.False(Helper.IsImage(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png")));
        }

        [Theory]
        [InlineData(".png", true)]
        [InlineData(".PNG", true)]
        [InlineData(".txt", false)]
        public void IsImageIgnoresExtensionCase(string extension, bool expected)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);
            // An empty file still counts as an image with a .png extension, so these cases turn
            // only on the extension.
            File.WriteAllText(path, "");
            try
            {
                Assert.Equal(expected, Helper.IsImage(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void GetRelationPathReturnsAbsolutePathAsIs()
        {
            // Building the paths from the temp folder's root keeps them rooted on whatever drive
            // layout the tests run on.
            string root = Path.GetPathRoot(Path.GetTempPath());
            string path = Path.Combine(root, "img", "a.png");
            // A rooted second argument comes back unchanged and the base is ignored.
            Assert.Equal(path, Helper.GetRelationPath(Path.Combine(root, "base"), path));
        }

        [Fact]
        public void GetRelationPathResolvesParentSegments()
        {
            string root = Path.GetPathRoot(Path.GetTempPath());
            // With the base root/a/b, the path ../c.png climbs from b to a, giving root/a/c.png.
            Assert.Equal(Path.Combine(root, "a", "c.png"),
                Helper.GetRelationPath(Path.Combine(root, "a", "b"), Path.Combine("..", "c.png")));
        }
    }
}
