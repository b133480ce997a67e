/*
 * Base for objects that tell bindings about changes; the name passed to RaisePropertyChanged must
 * match the property's name for a binding to refresh.
 */
using System.ComponentModel;

namespace Beetle.Sl.EditorControl.Core
{
    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
