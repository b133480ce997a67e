/*
 * Bindable font entry with a name, a description and a visibility; each setter stores the value
 * and raises PropertyChanged with the matching property name, so a bound item updates whenever any
 * of them changes.
 */
using System.Windows;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.Controls
{
    public class FontFamilyInfo:ViewModel
    {
        public FontFamilyInfo()
        {
            
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value;
            RaisePropertyChanged("Description");}
        }


        private Visibility _visibility;

        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                RaisePropertyChanged("Visibility");
            }
        }

    }
}
