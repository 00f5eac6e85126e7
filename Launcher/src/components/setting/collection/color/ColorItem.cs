/*
 * Bindable color entry in which only Name raises PropertyChanged on assignment; FileName, Key and
 * Text changes made after binding do not reach the view.
 */
using System.ComponentModel;

namespace Launcher.src.components.setting.collection.color
{
    public class ColorItem : INotifyPropertyChanged
    {
        private string _name;
        public string Name {
            get { return _name; }
            set {
                _name = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Name"));
            }
        }

        public string FileName { get; set; }

        public string Key { get; set; }

        public string Text { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
