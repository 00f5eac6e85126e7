/*
 * Bindable model for one menu list: its index, layout number, logo, title and three color strings,
 * plus its MenuItem entries and the selected entry. Every property except Items raises
 * PropertyChanged with its own name on each assignment, even when the value does not change. The
 * title and colors start from defaults, so a new instance has displayable values before any data
 * is assigned.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Launcher.src.components.setting.collection.menu
{
    public class ListItem : INotifyPropertyChanged
    {
        private int _index;
        private int _layout;
        private string _logo;
        private string _title = "이름";
        /// <summary>
        /// The three colors default to "#000", a hex string that a brush binding can convert.
        /// </summary>
        private string _mainColor = "#000";
        private string _fontColor = "#000";
        private string _enColor = "#000";
        private MenuItem _select;
        /// <summary>
        /// Items starts as an empty ObservableCollection, so adding and removing entries notifies
        /// the view; replacing the whole collection through this setter raises no PropertyChanged.
        /// </summary>
        public ObservableCollection<MenuItem> Items { get; set; } = new ObservableCollection<MenuItem>();

        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Index"));
            }
        }

        public int Layout
        {
            get { return _layout; }
            set
            {
                _layout = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Layout"));
            }
        }

        public string Logo
        {
            get { return _logo; }
            set
            {
                _logo = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Logo"));
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Title"));
            }
        }

        public string MainColor
        {
            get { return _mainColor;  }
            set
            {
                _mainColor = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("MainColor"));
            }
        }

        public string FontColor
        {
            get { return _fontColor; }
            set
            {
                _fontColor = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("FontColor"));
            }
        }

        public string EnColor
        {
            get { return _enColor; }
            set
            {
                _enColor = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("EnColor"));
            }
        }

        /// <summary>
        /// The selection is stored as given; nothing checks that it belongs to Items, and null is
        /// accepted.
        /// </summary>
        public MenuItem SelectMenuItem
        {
            get { return _select; }
            set
            {
                _select = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("SelectMenuItem"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
