/*
 * Bindable model for one menu entry: its type, Korean and English names, price, color, recommend
 * and hot flags, image and a list of explanation lines. Every setter stores the value and raises
 * PropertyChanged with the property's name. Price is filtered on assignment, so it never keeps
 * Hangul or the letter ranges its pattern removes. New instances start with a "text" type,
 * placeholder names, price "0" and color "#000".
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace Launcher.src.components.setting.collection.menu
{
    public class MenuItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Type defaults to "text"; no other value is checked here, so any string is accepted.
        /// </summary>
        private string _type = "text";
        private string _name = "이름";
        private string _enName = "영문 이름";
        private string _price = "0";
        private string _color = "#000";
        private bool _isRecommend;
        private bool _isHot;
        private ImageSource _img;
        /// <summary>
        /// Explain starts as an empty collection; adding lines notifies through the collection
        /// itself, while the setter notifies only when the whole collection is replaced.
        /// </summary>
        private ObservableCollection<ExplainText> _explain = new ObservableCollection<ExplainText>();

        public string Type
        {
            get { return _type;  }
            set
            {
                _type = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Type"));
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Name"));
            }
        }

        public string EnName
        {
            get { return _enName; }
            set
            {
                _enName = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("EnName"));
            }
        }

        public string Price
        {
            get { return _price; }
            set
            {
                // Strips runs of Hangul syllables, Hangul consonants and A-z letters, leaving
                // digits, commas and spaces: "3,500원" becomes "3,500" and "12 USD" becomes "12 ".
                // A null value makes Regex.Replace throw ArgumentNullException.
                _price = Regex.Replace(value, @"[가-힣]+|[ㄱ-ㅎ]+|[A-z]+", "");
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Price"));
            }
        }

        public bool IsRecommend
        {
            get { return _isRecommend; }
            set
            {
                _isRecommend = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsRecommend"));
            }
        }

        public bool IsHot
        {
            get { return _isHot; }
            set
            {
                _isHot = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsHot"));
            }
        }

        public string Color
        {
            get { return _color; }
            set
            {
                _color = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Color"));
            }
        }

        /// <summary>
        /// Image has no default and stays null until assigned.
        /// </summary>
        public ImageSource Image
        {
            get { return _img; }
            set
            {
                _img = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Image"));
            }
        }

        public ObservableCollection<ExplainText> Explain
        {
            get { return _explain; }
            set
            {
                _explain = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Explain"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
