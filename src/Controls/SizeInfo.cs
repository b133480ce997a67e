/*
 * Bindable font-size entry: an integer Size that defaults to 8, and a Visibility that the
 * font-size panel uses as its selection marker.
 */
using System.Windows;
using System.Windows.Controls;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.Controls
{
    public class SizeInfo : ViewModel
    {
        private int _size = 8;

        public int Size
        {
            get { return _size; }
            set
            {
                _size = value;
                // Raised on every set, even when the value is unchanged. The string literal must
                // match the property name.
                RaisePropertyChanged("Size");
            }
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
