/*
 * Font-size drop-down for the editor toolbar. Its Content is a white-bordered label showing the
 * last chosen size, and its popup hosts a FontSizeSelectPanel. A pick closes the popup, shows the
 * size, remembers it and sends it through the editor command named by COMMANDTEXT. Clicking the
 * button later reapplies the remembered size. UpdateVisual disables the item while the editor's
 * rich text box is read-only.
 */
using System;
using Beetle.Sl.EditorControl.Controls;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Documents;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.ToolBars.SetFontSize
{
    [ToolBarItem]
    public class SetFontSizeToolBar : ToolBarItem
    {
        /// <summary>
        /// Equals SetFontStyleDocCommand's CommandText. That command's Excute expects a { property,
        /// value } array, which is the shape built in this class.
        /// </summary>
        public const string COMMANDTEXT = "SetFontStyle";

        private UIElement _content;
        private UIElement _popupContent;

        public override string Name
        {
            get { return "SetFontSize"; }
        }

        public override ToolBarItemVisualTypeEnum ToolBarItemVisualType
        {
            get { return ToolBarItemVisualTypeEnum.DropDownButton; }
        }

        public override System.Windows.UIElement Content
        {
            get
            {
                if (_content == null)
                {

                    Border border = new Border();
                    border.Margin = new Thickness(1);
                    border.Background = new SolidColorBrush(Colors.White);
                    txtFontSize = new TextBlock();
                    txtFontSize.Width = 40;
                    txtFontSize.VerticalAlignment = VerticalAlignment.Center;
                    txtFontSize.Margin = new Thickness(8, 0, 0, 0);

                    border.Child = txtFontSize;

                    _content = border;
                }
                return _content;
            }
        }
        /// <summary>
        /// Created only inside the Content getter, so Content must be read before a pick arrives;
        /// otherwise the handler has no label to write to.
        /// </summary>
        TextBlock txtFontSize = null;

        public override System.Windows.UIElement PopupContent
        {
            get
            {
                // Built only once, so the SelectedValue handler is attached a single time and the
                // same panel keeps its marked size between openings.
                if (_popupContent == null)
                {
                    FontSizeSelectPanel selectPanel = new FontSizeSelectPanel();
                    selectPanel.SelectedValue += fontSizeSelectPanel_OnSelectedValue;
                    Border border = new Border();
                    border.MaxHeight = 200;
                    border.MinWidth = 140;
                    border.Child = selectPanel;
                    _popupContent = border;
                }
                return _popupContent;
            }
        }

        private void fontSizeSelectPanel_OnSelectedValue(object sender, EventArgs e)
        {
            // Closes the popup and clears the selected state before the size is applied.
            IsOpenPopup = false; IsSelected = false;
            FontSizeSelectPanel fontSizeSelect = sender as FontSizeSelectPanel;
            txtFontSize.Text = fontSizeSelect.Value.ToString();
            fontSizeTemp = fontSizeSelect.Value;
            // FontSize holds a double, so the pick is boxed as a double. For example, a pick of 14
            // sends { Inline.FontSizeProperty, 14.0 }.
            Editor.ExcuteCommand(COMMANDTEXT, new object[] { Inline.FontSizeProperty, (double)fontSizeSelect.Value });
        }

        /// <summary>
        /// Starts at 0, meaning no size was chosen yet; the button does nothing until then.
        /// </summary>
        double fontSizeTemp = 0;
        /// <summary>
        /// Reapplies fontSizeTemp to the current selection through the same command that a popup
        /// pick uses.
        /// </summary>
        public override void OnCommand(object arg)
        {
            if (fontSizeTemp > 0)
            {
                Editor.ExcuteCommand(COMMANDTEXT, new object[] { Inline.FontSizeProperty, fontSizeTemp });
            }
        }

        /// <summary>
        /// When the editor is read-only, the item is deselected and disabled, and the early return
        /// keeps IsEnabled from being set back to true. Otherwise the item is enabled.
        /// </summary>
        public override void UpdateVisual()
        {
            if (Editor.RichTextBoxInst.IsReadOnly)
            {
                IsSelected = false; IsEnabled = false;
                return;
            }
            IsEnabled = true;
        }
    }
}
