/*
 * Bindable model of one menu slot. Each setter stores its value and raises PropertyChanged with
 * the property's name, so bound controls refresh. It holds the slot's colors, two thumbnails,
 * title, layout number, item collection and the flags for creating and editing.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace MenuPanel.Collection
{
    public class MenuListItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every name passed here must match its property name exactly, including the lowercase
        /// enFontColor, or bindings to that property do not refresh.
        /// </summary>
        private void Notify(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        int _index;
        public int Index
        {
            get { return _index; }
            // Setters notify even when the value is unchanged, so assigning the same value still
            // refreshes bindings.
            set { _index = value; Notify("Index"); }
        }

        string _indexColor;
        public string IndexColor
        {
            get { return _indexColor; }
            set { _indexColor = value; Notify("IndexColor"); }
        }

        string _fontColor;
        public string FontColor
        {
            get { return _fontColor; }
            set { _fontColor = value; Notify("FontColor"); }
        }

        string _enFontColor;
        public string enFontColor
        {
            get { return _enFontColor; }
            set { _enFontColor = value; Notify("enFontColor"); }
        }

        string _explainColor;
        public string ExplainColor
        {
            get { return _explainColor; }
            set { _explainColor = value; Notify("ExplainColor"); }
        }

        /// <summary>
        /// Thumbnail and BThumbnail are separate image sources; nothing here links or converts one
        /// to the other.
        /// </summary>
        ImageSource _thumbnail;
        public ImageSource Thumbnail
        {
            get { return _thumbnail; }
            set { _thumbnail = value; Notify("Thumbnail"); }
        }

        ImageSource _bThumbnail;
        public ImageSource BThumbnail
        {
            get { return _bThumbnail; }
            set { _bThumbnail = value; Notify("BThumbnail"); }
        }

        string _title;
        public string Title
        {
            get { return _title; }
            set { _title = value; Notify("Title"); }
        }

        int _layout;
        public int Layout
        {
            get { return _layout; }
            set { _layout = value; Notify("Layout"); }
        }

        ObservableCollection<MenuItem> _items;
        public ObservableCollection<MenuItem> Items
        {
            get { return _items; }
            // Only replacing the collection raises this notification; adding or removing items is
            // reported by the collection's own events.
            set { _items = value; Notify("Items"); }
        }

        // A new slot is empty, so it shows its "+" until a layout is chosen.
        bool _isCreateable = true;
        public bool IsCreateable
        {
            get { return _isCreateable; }
            set { _isCreateable = value; Notify("IsCreateable"); }
        }

        /// <summary>
        /// IsEdit and IsTitleEdit start false, so a new slot begins outside both edit modes.
        /// </summary>
        bool _isEdit;
        public bool IsEdit
        {
            get { return _isEdit; }
            set { _isEdit = value; Notify("IsEdit"); }
        }

        bool _isTitleEdit;
        public bool IsTitleEdit
        {
            get { return _isTitleEdit; }
            set { _isTitleEdit = value; Notify("IsTitleEdit"); }
        }
    }
}
