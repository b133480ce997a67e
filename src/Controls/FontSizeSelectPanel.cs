/*
 * Templated control offering a fixed list of font sizes and reporting the one the user picks.
 * SelectSizeCommand takes a SizeInfo, moves the single visible mark to that entry, stores its size
 * in the Value dependency property and raises SelectedValue so the owner can then read Value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.Controls
{
    public partial class FontSizeSelectPanel : Control
    {
        private SizeInfo[] _fontSizeLib;
        public SizeInfo[] FontSizeLib
        {
            // Built once on first read: 16 sizes from 8 to 72, each starting Collapsed, so no size
            // shows as picked until one is chosen.
            get {
                if (_fontSizeLib == null)
                {
                    int[] sizes = new int[]{8,9,10,11,12,14,16,18,20,22,24,26,28,36,48,72};
                    _fontSizeLib = new SizeInfo[sizes.Length];
                    for (int i = 0; i < sizes.Length; i++)
                    {
                        _fontSizeLib[i] = new SizeInfo()
                        {
                            Size=sizes[i]
                        };
                        _fontSizeLib[i].Visibility = Visibility.Collapsed;
                    }
                }
                return _fontSizeLib;
            }
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Value.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(FontSizeSelectPanel), new PropertyMetadata(8,OnValuePropertyChanged));

        /// <summary>
        /// Empty callback, so setting Value from code neither moves the visible mark nor raises
        /// SelectedValue.
        /// </summary>
        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private ICommand _selectSizeCommand;

        public ICommand SelectSizeCommand
        {
            get
            {
                if (_selectSizeCommand == null)
                {
                    _selectSizeCommand = new DelegateCommand(OnSelectSizeCommand);
                }
                return _selectSizeCommand;
            }
        }
        private SizeInfo selectSizeTemp;
        /// <summary>
        /// Only the last picked entry is Visible: picking a different one collapses the previous
        /// first. Picking the same entry again still reassigns Value and raises SelectedValue.
        /// </summary>
        private void OnSelectSizeCommand(object arg)
        {
            if (selectSizeTemp != null)
            {
                if (selectSizeTemp != arg)
                {
                    selectSizeTemp.Visibility = Visibility.Collapsed;
                    selectSizeTemp = (SizeInfo)arg;
                    selectSizeTemp.Visibility = Visibility.Visible;
                }
            }
            else
            {
                selectSizeTemp = (SizeInfo)arg;
                selectSizeTemp.Visibility = Visibility.Visible;
            }
            Value = selectSizeTemp.Size;
            RaiseSelectedValue();
        }

        public event EventHandler SelectedValue;

        private void RaiseSelectedValue()
        {
            if (SelectedValue != null)
            {
                // Listeners get null event args and read the picked size from Value.
                SelectedValue(this, null);
            }
        }         
     
        public FontSizeSelectPanel()
        {
            // Makes the control look up its default style by this type.
            this.DefaultStyleKey = typeof(FontSizeSelectPanel);
        }
      
    }
}
