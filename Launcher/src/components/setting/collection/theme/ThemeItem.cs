/*
 * Theme entry identified only by its Name string.
 */
namespace Launcher.src.components.setting.collection.theme
{
    public class ThemeItem
    {
        public string Name { get; set; }

    }
}
