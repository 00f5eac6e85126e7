/*
 * Holds one selectable "Utility" filter entry for data binding. Changing IsSelected sends a filter
 * action with this item's Text to the app store, then raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Launcher.src.redux.action.game;

namespace Launcher.src.collection.utility
{ 
    public class UtilityItem : INotifyPropertyChanged
    {
        public UtilityItem()
        {
        }

        public String Text { get; set; }
        public String Color { get; set; }

        public ImageSource Src { get; set; }
        public ImageSource SelectedSrc { get; set; }

        private Boolean isSelected;
        public Boolean IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // Only a real change acts, so setting true twice dispatches and notifies once.
                if (isSelected != value)
                {
                    isSelected = value;
                    // Runs before listeners are notified and sends the current Text.
                    App.Store.Dispatch(GameAction.FilterEvent("Utility", Text, isSelected, false));
                    // The local copy keeps the null check and the call on the same handler.
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("IsSelected"));
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
