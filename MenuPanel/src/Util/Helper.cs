/*
 * Static helpers that check image files, test JSON keys, resolve paths and load images as frozen
 * WPF image sources, plus a message box wrapper. GetImageFromPath resolves its argument against
 * the current directory through GetRelationPath before it loads.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MenuPanel.Util
{
    public static class Helper
    {
        static string[] imgExtensions = { ".jpg", ".jpeg", ".png" };
        public static bool IsImage(string path)
        {
            if (!File.Exists(path))
                return false;

            // The case of the extension does not matter, so "a.JPG" is an image too.
            return imgExtensions.Any((extension) => extension.Equals(Path.GetExtension(path), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The key counts as present only when its token is non-null and its string form is
        /// non-empty; any exception while reading it counts as absent.
        /// </summary>
        public static bool HasKey(JObject obj, string key)
        {
            try
            {
                var token = obj[key];
                if (token == null)
                    return false;

                if (token.ToString() == string.Empty)
                    return false;
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static string GetRelationPath(string basePath, string path)
        {
            // Path.Combine returns path unchanged when it is rooted, so basePath is ignored then;
            // GetFullPath collapses "..", so base C:\app with "..\img\a.png" gives C:\img\a.png.
            return Path.GetFullPath(Path.Combine(basePath, path));
        }

        public static BitmapSource ConvertBitmapSource(Bitmap image)
        {
            using (var memory = new MemoryStream())
            {
                image.Save(memory, ImageFormat.Png);
                memory.Position = 0;
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad decodes everything during EndInit, which lets the using block dispose the
                // stream before the image is used.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                // A frozen image is read-only and can be used from threads other than the one that
                // created it.
                if (bitmapImage.CanFreeze)
                    bitmapImage.Freeze();

                return bitmapImage;
            }
        }

        public static ImageSource GetImageFromPath(string path)
        {
            path = Helper.GetRelationPath(Environment.CurrentDirectory, path);

            if (!File.Exists(path))
                return null;

            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // OnLoad reads the file fully during EndInit, so it is not kept open afterwards.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.UriSource = new System.Uri(path);
            bitmapImage.EndInit();
            if (bitmapImage.CanFreeze)
                bitmapImage.Freeze();

            return bitmapImage;
        }

        public static DialogResult ShowMsg(string message, string caption = "알림", MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return MessageBox.Show(message, caption, buttons);
        }
    }
}
