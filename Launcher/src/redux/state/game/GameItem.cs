/*
 * Holds one game's display and launch data as a flat set of properties. Every setter stores the
 * value and then calls OnPropertyChange with the property name as a string literal, so renaming a
 * property means updating that string too. Changing a property mutates the item in place and does
 * not produce a new store State.
 */
using Launcher.src.components.setting.collection;
using System.Collections.Immutable;
using System.Windows.Media;

namespace Launcher.src.redux.state.game
{
    /// <summary>
    /// One game of the list, as Helper.GameGenerator builds it.
    /// </summary>
    public class GameItem : INotifyEntity
    {
        /// <summary>
        /// Values of State; ApplyPrefix and GameGenerator also give 3 for a found registry path.
        /// </summary>
        public enum GameState
        {
            /// <summary>
            /// Zero, so State holds this value until something else is assigned.
            /// </summary>
            GAME_TARGET_NOT_FOUND = 0,
            READY = 2
        }

        /// <summary>
        /// Backing fields hold the values; only the setters make the change calls, so writing a
        /// field directly skips OnPropertyChange.
        /// </summary>
        private string args;
        public string Args { get { return this.args; } set { this.args = value; this.OnPropertyChange("Args"); } }
        /// <summary>
        /// Starts as an empty list, so Category is not null unless a setter assigns null.
        /// </summary>
        private ImmutableList<CategoryItem> category = ImmutableList<CategoryItem>.Empty;
        public ImmutableList<CategoryItem> Category { get { return this.category; } set { this.category = value; this.OnPropertyChange("Category"); } }
        private string color;
        public string Color { get { return this.color; } set { this.color = value; this.OnPropertyChange("Color"); } }
        private string exe;
        public string Exe { get { return this.exe; } set { this.exe = value; this.OnPropertyChange("Exe"); } }
        private string hColor;
        public string HColor { get { return this.hColor; } set { this.hColor = value; this.OnPropertyChange("HColor"); } }
        private int id;
        public int Id { get { return this.id; } set { this.id = value; this.OnPropertyChange("Id"); } }
        private bool isHidden;
        public bool IsHidden { get { return this.isHidden; } set { this.isHidden = value; this.OnPropertyChange("IsHidden"); } }
        private bool isSelected;
        public bool IsSelected { get { return this.isSelected; } set { this.isSelected = value; this.OnPropertyChange("IsSelected"); } }
        private bool isSteambox;
        public bool IsSteambox { get { return this.isSteambox; } set { this.isSteambox = value; this.OnPropertyChange("IsSteambox"); } }
        private bool isTemp;
        public bool IsTemp { get { return this.isTemp; } set { this.isTemp = value; this.OnPropertyChange("IsTemp"); } }
        private string name;
        public string Name { get { return this.name; } set { this.name = value; this.OnPropertyChange("Name"); } }
        private string path;
        public string Path { get { return this.path; } set { this.path = value; this.OnPropertyChange("Path"); } }
        private string platform;
        public string Platform { get { return this.platform; } set { this.platform = value; this.OnPropertyChange("Platform"); } }
        private string publisher;
        public string Publisher { get { return this.publisher; } set { this.publisher = value; this.OnPropertyChange("Publisher"); } }
        private string rcColor;
        public string RCColor { get { return this.rcColor; } set { this.rcColor = value; this.OnPropertyChange("RCColor"); } }
        private string runType;
        public string RunType { get { return this.runType; } set { this.runType = value; this.OnPropertyChange("RunType"); } }
        private ImageSource src;
        public ImageSource Src { get { return this.src; } set { this.src = value; this.OnPropertyChange("Src"); } }
        private int state;
        /// <summary>
        /// A plain int rather than the enum, so it can hold values the enum does not name.
        /// </summary>
        public int State { get { return this.state; } set { this.state = value; this.OnPropertyChange("State"); } }
        private string target;
        public string Target { get { return this.target; } set { this.target = value; this.OnPropertyChange("Target"); } }
        private string type;
        public string Type { get { return this.type; } set { this.type = value; this.OnPropertyChange("Type"); } }
    }
}
