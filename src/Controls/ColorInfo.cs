/*
 * Bindable color entry holding a color string and a visibility; each setter raises PropertyChanged
 * with its own property name so bound views refresh.
 */
using Beetle.Sl.EditorControl.Core;
using System.Windows;

namespace Beetle.Sl.EditorControl.Controls
{
    public class ColorInfo:ViewModel
    {

        private string _colorString;

        public string ColorString
        {
            get { return _colorString; }
            set { _colorString = value;
            RaisePropertyChanged("ColorString");}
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
