/*
 * Holds a list of FontFamilyInfo entries and reports which one was picked. Running
 * SelectFontFamilyNameCommand with an entry stores it in Value and then raises SelectedValue, so
 * handlers read the new Value from the sender. Both dependency properties are registered without
 * change callbacks, so setting Value directly raises no event.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.Controls
{
    /// <summary>
    /// 字体号选择器
    /// </summary>
    public class FontFamilySelectPanel
        : Control
    {
        public static readonly DependencyProperty FontFamilyNamesProperty = DependencyProperty.Register("FontFamilyNames", typeof(ObservableCollection<FontFamilyInfo>), typeof(FontFamilySelectPanel), new PropertyMetadata(null, null));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(FontFamilyInfo), typeof(FontFamilySelectPanel), new PropertyMetadata(null, null));

        /// <summary>
        /// 当值发生更改时 触发事件
        /// </summary>
        public event EventHandler SelectedValue;
        private ICommand _selectFontFamilyNameCommand;

        /// <summary>
        /// 获取选择的NAME集合
        /// </summary>
        public ObservableCollection<FontFamilyInfo> FontFamilyNames
        {
            get
            {
                return (ObservableCollection<FontFamilyInfo>)GetValue(FontFamilyNamesProperty);
            }
            set
            {
                SetValue(FontFamilyNamesProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置 选择的字体
        /// </summary>
        public FontFamilyInfo Value
        {
            get
            {
                return (FontFamilyInfo)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        public ICommand SelectFontFamilyNameCommand
        {
            get
            {
                // Built once on first read so bindings share one instance; with no CanExecute
                // delegate it can always run.
                if (_selectFontFamilyNameCommand == null)
                {
                    _selectFontFamilyNameCommand = new DelegateCommand(OnSelectFontFamilyNameCommand);
                }
                return _selectFontFamilyNameCommand;
            }
        }

        public FontFamilySelectPanel()
        {
            // Points the control at the default style keyed by its own type, which supplies its
            // template.
            this.DefaultStyleKey = typeof(FontFamilySelectPanel);
        }

        private void OnSelectFontFamilyNameCommand(object arg)
        {
            // The as cast turns an argument of any other type into null, which clears Value and
            // still raises the event.
            FontFamilyInfo fontNameInfo = arg as FontFamilyInfo;
            // Value is set before the event so handlers see the new selection.
            this.Value = fontNameInfo;
            this.RaiseSelectedValue();
        }

        /// <summary>
        /// 触发选择事件
        /// </summary>
        private void RaiseSelectedValue()
        {
            if (SelectedValue != null)
            {
                // Passes null rather than EventArgs.Empty, so handlers must not read e.
                SelectedValue(this, null);
            }
        }
    }
}
