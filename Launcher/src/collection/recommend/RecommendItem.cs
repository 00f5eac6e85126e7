/*
 * Extends a game record with its own display size, link and launch fields, and can fill itself
 * from an existing GameItem.
 */
using Launcher.src.redux.state.game;

namespace Launcher.src.collection.recommend
{
    public class RecommendItem : GameItem
    {
        /// <summary>
        /// Type, RunType and Target share names with the GameItem members read below, so these
        /// declarations hide them; code that holds a GameItem reference sees the base values, not
        /// these.
        /// </summary>
        public string Type { get; set; }
        public string RunType { get; set; }
        public string Target { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Copies twenty members one by one; Width, Height and Url keep whatever values they
        /// already had.
        /// </summary>
        public void CopyFromGameItem(GameItem item)
        {
            this.Args = item.Args;
            this.Category = item.Category;
            this.Color = item.Color;
            this.Exe = item.Exe;
            this.HColor = item.HColor;
            this.Id = item.Id;
            this.IsHidden = item.IsHidden;
            this.IsSelected = item.IsSelected;
            this.IsSteambox = item.IsSteambox;
            this.IsTemp = item.IsTemp;
            this.Name = item.Name;
            this.Path = item.Path;
            this.Platform = item.Platform;
            this.Publisher =item.Publisher;
            this.RCColor = item.RCColor;
            this.RunType =item.RunType;
            this.Src = item.Src;
            this.State = item.State;
            this.Target = item.Target;
            this.Type = item.Type;
        }
    }
}
