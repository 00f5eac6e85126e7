/*
 * Account entry with an id, password, use flag, memo and game list; only IsUse and Memo report
 * changes through OnPropertyChange.
 */
using System.Collections.Generic;

namespace Launcher.src.components.setting.collection.steam
{
    public class SteamItem : INotifyEntity
    {
        public string Id { get; set; }
        public string Password { get; set; }

        private bool isUse;
        public bool IsUse { get { return isUse; } set { this.isUse = value; this.OnPropertyChange("IsUse"); } }
        private string _memo = "";
        public string Memo { get { return this._memo; } set { this._memo = value; this.OnPropertyChange("Memo"); } }

        /// <summary>
        /// Starts empty, so Games is never null unless it is reassigned.
        /// </summary>
        public List<string> Games { get; set; } = new List<string>();

    }
}
