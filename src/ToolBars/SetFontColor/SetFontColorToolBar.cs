/*
 * Drop-down toolbar button for text color. Clicking it opens a ColorSelectPanel popup; when the
 * panel reports a value, the hex color string becomes a SolidColorBrush that is sent to the editor
 * under SetFontStyle with the foreground property, and the popup closes.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Beetle.Sl.EditorControl.Controls;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.ToolBars.SetFontColor
{
    [ToolBarItem]
    public class SetFontColorToolBar
        : ToolBarItem
    {
        /// <summary>
        /// Shares SetFontStyle with the font family and alignment items; the item's Name is
        /// SetFontColor, not this text.
        /// </summary>
        public const string COMMANDTEXT = "SetFontStyle";

        private UIElement _popupContent;

        public override string Name
        {
            get { return "SetFontColor"; }
        }

        public SetFontColorToolBar()
        {
            this.ImageButtonUri = new Uri("/Beetle.Sl.EditorControl;component/ToolBars/SetFontColor/FontColor.png", UriKind.Relative);
        }

        public override ToolBarItemVisualTypeEnum ToolBarItemVisualType
        {
            get { return ToolBarItemVisualTypeEnum.DropDownButton; }
        }

        public override UIElement PopupContent
        {
            get
            {
                // The panel is built and subscribed once, so reading PopupContent again adds no
                // further handlers.
                if (_popupContent == null)
                {
                    var colorSelectPanel = new ColorSelectPanel();
                    colorSelectPanel.SelectedValue += colorSelectPanel_OnSelectedValue;
                    _popupContent = colorSelectPanel;
                }
                return this._popupContent;
            }
        }

        public override void OnCommand(object arg)
        {
            // The main button opens the popup too, with the same toggle as OnPopupCommand, rather
            // than applying a color.
            this.IsSelected = !this.IsSelected;
            this.IsOpenPopup = !this.IsOpenPopup;
        }

        private void colorSelectPanel_OnSelectedValue(object sender, EventArgs e)
        {
            ColorSelectPanel colorSelectPanel = sender as ColorSelectPanel;
            // Assumes Value is #AARRGGBB, which needs 8 hex digits. For example #FFFF0000
            // gives A=255 R=255 G=0 B=0. A shorter string throws here.
            string colorStr = colorSelectPanel.Value.TrimStart('#');
            SolidColorBrush color = new SolidColorBrush(Color.FromArgb(
                byte.Parse(colorStr.Substring(0, 2), NumberStyles.HexNumber),
                byte.Parse(colorStr.Substring(2, 2), NumberStyles.HexNumber),
                byte.Parse(colorStr.Substring(4, 2), NumberStyles.HexNumber),
                byte.Parse(colorStr.Substring(6, 2), NumberStyles.HexNumber)));
            // Passes the foreground property and the brush as the two arguments after the command
            // text.
            this.Editor.ExcuteCommand(COMMANDTEXT, Inline.ForegroundProperty, color);
            // Both flags are cleared rather than toggled, so the popup ends closed whatever its
            // state was.
            this.IsSelected = false;
            this.IsOpenPopup = false;
        }

        public override void UpdateVisual()
        {
            // Disabled while read-only; IsSelected is left as it is.
            this.IsEnabled = !Editor.RichTextBoxInst.IsReadOnly;
        }

    }

}
