/*
 * Supplies FontSizeSelectPanel's list of selectable font sizes and the command that picks one. A
 * pick works like the colour panel: the previous pick is collapsed and the new one shown. The new
 * entry's Size is then copied into Value and RaiseSelectedValue is called. A listener such as
 * SetFontSizeToolBar reads Value from the sender once the event arrives.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.Controls
{
    public partial class FontSizeSelectPanel : Control
    {
        private ObservableCollection<SizeInfo> _FontSizes;

        /// <summary>
        /// Created on first read, in ascending order. All entries start Collapsed, as in the colour
        /// panel, and Visibility marks the single selected size.
        /// </summary>
        public ObservableCollection<SizeInfo> FontSizes
        {
            get
            {
                if (_FontSizes == null)
                {
                    // Sixteen sizes from 8 to 72. The list is built only once, so changes callers
                    // make to the collection last for the life of the panel.
                    _FontSizes = new ObservableCollection<SizeInfo>
                                     {
                                         new SizeInfo {Size = 8, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 9, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 10, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 11, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 12, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 14, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 16, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 18, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 20, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 22, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 24, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 26, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 28, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 36, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 48, Visibility = Visibility.Collapsed},
                                         new SizeInfo {Size = 72, Visibility = Visibility.Collapsed}
                                     };
                }
                return _FontSizes;
            }
        }

        private ICommand _selectFontSizeCommand;

        public ICommand SelectFontSizeCommand
        {
            get
            {
                // This uses the same double-checked pattern as the colour panel. The outer test
                // skips the lock once the command exists. The inner test stops a thread that
                // waited on the lock from replacing a command that is already built.
                if (_selectFontSizeCommand == null)
                {
                    lock (selectFontSizeCommandLock)
                    {
                        if (_selectFontSizeCommand == null)
                        {
                            _selectFontSizeCommand = new DelegateCommand(OnSelectFontSizeCommand);
                        }
                    }
                }
                return _selectFontSizeCommand;
            }
        }
        /// <summary>
        /// Created with the instance, before any constructor body runs, so it exists before the
        /// getter can lock on it.
        /// </summary>
        private object selectFontSizeCommandLock = new object();


        /// <summary>
        /// Holds the last picked SizeInfo.
        /// </summary>
        private SizeInfo selectFontSizeTemp = null;

        /// <summary>
        /// Example: pick 12, then 14. The 12 entry goes Collapsed, 14 turns Visible and Value
        /// becomes 14. Picking 14 again changes no visibility but still sets Value and raises the
        /// event. arg must be a non-null SizeInfo.
        /// </summary>
        private void OnSelectFontSizeCommand(object arg)
        {
            if (selectFontSizeTemp != null)
            {
                if (selectFontSizeTemp != (SizeInfo)arg)
                {
                    // The old entry must be collapsed before the field is overwritten, or the new
                    // entry would be collapsed instead.
                    selectFontSizeTemp.Visibility = Visibility.Collapsed;
                    selectFontSizeTemp = (SizeInfo)arg;
                    selectFontSizeTemp.Visibility = Visibility.Visible;
                }
            }
            else
            {
                selectFontSizeTemp = (SizeInfo)arg;
                selectFontSizeTemp.Visibility = Visibility.Visible;
            }
            // Runs on every path, so Value matches the remembered entry before listeners are
            // notified.
            this.Value = selectFontSizeTemp.Size;
            RaiseSelectedValue();
        }

    }
}
