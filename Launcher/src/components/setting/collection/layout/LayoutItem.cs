/*
 * Layout entry pairing a Name string with a Key string.
 */
namespace Launcher.src.components.setting.collection.layout
{
    public class LayoutItem
    {
        public string Name { get; set; }
        public string Key { get; set; }
    }
}
