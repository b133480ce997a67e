/*
 * Toolbar toggle for italic text: a click flips its selected state and sends the shared
 * SetFontStyle command with the font style property and Italic or Normal, while UpdateVisual syncs
 * the toggle with the current selection.
 */
using System;
using Beetle.Sl.EditorControl.Core;
using System.Windows.Documents;
using System.Windows;

namespace Beetle.Sl.EditorControl.ToolBars.SetFontItalic
{
    [ToolBarItem]
    public class SetFontItalicToolBar : ToolBarItem
    {
        public const string COMMANDTEXT = "SetFontStyle";

        public override string Name
        {
            get { return "SetFontItalic"; }
        }
        public SetFontItalicToolBar()
        {
            ImageButtonUri = new Uri("/Beetle.Sl.EditorControl;component/ToolBars/SetFontItalic/Italic.png", UriKind.Relative);
        }
        
        public override void OnCommand(object arg)
        {
            // Flipping before sending makes the value match the new state: clicking an unselected
            // button sends Italic.
            IsSelected = !IsSelected;
            Editor.ExcuteCommand(COMMANDTEXT, Inline.FontStyleProperty, IsSelected ? FontStyles.Italic : FontStyles.Normal);
        }

        public override void UpdateVisual()
        {
            if (Editor.RichTextBoxInst.IsReadOnly)
            {
                this.IsSelected = false;
                this.IsEnabled = false;
                return;
            }
            IsEnabled = true;

            // The type check guards the cast when the selection reports no single FontStyle, in
            // which case the button shows unselected.
            if (Editor.RichTextBoxInst.Selection.GetPropertyValue(Inline.FontStyleProperty) is FontStyle
                && (FontStyle)Editor.RichTextBoxInst.Selection.GetPropertyValue(Inline.FontStyleProperty) == FontStyles.Italic)
            {
                IsSelected = true;
            }
            else
            {
                IsSelected = false;
            }
        }
    }
}
