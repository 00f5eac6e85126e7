/*
 * A menu entry for data binding. Each setter stores its value and raises PropertyChanged with the
 * property's name, so bound views refresh. The parser fills only Type and Color for dividers and
 * adds Name for categories. Other entries also get enName, Price, the two flags and, outside
 * layout 1, Explain.
 */
using System.ComponentModel;

namespace MenuPanel.Collection
{
    public class MenuItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void Notify(string name)
        {
            // The null check lets setters run when nothing is bound.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        string _type;
        public string Type
        {
            get { return _type; }
            // Notifies even when the new value equals the old one.
            set { _type = value; Notify("Type"); }
        }

        string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; Notify("Name"); }
        }

        string _enName;
        public string enName
        {
            get { return _enName; }
            // The notified name must match the property's exact spelling, lower-case first letter
            // included, or bindings to enName will not refresh.
            set { _enName = value; Notify("enName"); }
        }

        string _color;
        public string Color
        {
            get { return _color; }
            set { _color = value; Notify("Color"); }
        }

        string _price;
        public string Price
        {
            get { return _price; }
            // Holds text already formatted by the parser, for example 4500 becomes "4.5".
            set { _price = value; Notify("Price"); }
        }

        bool _isRecommend;
        public bool IsRecommend
        {
            get { return _isRecommend; }
            set { _isRecommend = value; Notify("IsRecommend"); }
        }

        bool _isHot;
        public bool IsHot
        {
            get { return _isHot; }
            set { _isHot = value; Notify("IsHot"); }
        }

        string _explain;
        public string Explain
        {
            get { return _explain; }
            set { _explain = value; Notify("Explain"); }
        }

        // The panel that holds this item.
        public MenuListItem Parent { get; set; }

        /// <summary>
        /// Copies other's values into this item.
        /// </summary>
        public void Clone(MenuItem other)
        {
            Type = other.Type;
            Name = other.Name;
            enName = other.enName;
            Color = other.Color;
            Price = other.Price;
            IsRecommend = other.IsRecommend;
            IsHot = other.IsHot;
            Explain = other.Explain;
            // Copied by reference, so both items point at the same panel. Parent has no
            // notification, unlike the fields above.
            Parent = other.Parent;
        }
    }
}
