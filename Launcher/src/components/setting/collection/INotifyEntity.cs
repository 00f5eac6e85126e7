/*
 * Base class that lets derived types raise PropertyChanged by property name; the call does nothing
 * while no handler is attached.
 */
using System.ComponentModel;

namespace Launcher.src.components.setting.collection
{
    public class INotifyEntity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChange(string name)
        {
            if(PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
