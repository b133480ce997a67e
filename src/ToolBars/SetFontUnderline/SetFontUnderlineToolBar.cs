/*
 * Toolbar toggle for underlined text: a click flips its selected state and sends the shared
 * SetFontStyle command with the text decorations property and either Underline or null, while
 * UpdateVisual syncs the toggle with the current selection.
 */
using System;
using Beetle.Sl.EditorControl.Core;
using System.Windows.Documents;
using System.Windows;

namespace Beetle.Sl.EditorControl.ToolBars.SetFontUnderline
{
    [ToolBarItem]
    public class SetFontUnderlineToolBar : ToolBarItem
    {
        public const string COMMANDTEXT = "SetFontStyle";

        public override string Name
        {
            get { return "SetFontUnderline"; }
        }
        public SetFontUnderlineToolBar()
        {
            ImageButtonUri = new Uri("/Beetle.Sl.EditorControl;component/ToolBars/SetFontUnderline/Underline.png", UriKind.Relative);
        }

        public override void OnCommand(object arg)
        {
            IsSelected = !IsSelected;
            // Flipping first makes the value match the new state; turning it off sends null
            // instead of a decoration collection.
            Editor.ExcuteCommand(COMMANDTEXT, Inline.TextDecorationsProperty, IsSelected ? TextDecorations.Underline : null);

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

            // Shows selected only when the selection's decorations compare equal to
            // TextDecorations.Underline; any other value, including null, shows unselected.
            if (Editor.RichTextBoxInst.Selection.GetPropertyValue(Inline.TextDecorationsProperty) is TextDecorationCollection 
            && (TextDecorationCollection)Editor.RichTextBoxInst.Selection.GetPropertyValue(Inline.TextDecorationsProperty) 
            == TextDecorations.Underline)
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
