/*
 * Toolbar toggle for bold text: a click flips its selected state and sends the shared SetFontStyle
 * command with the font weight property and Bold or Normal, while UpdateVisual syncs the toggle
 * with the current selection.
 */
using System;
using Beetle.Sl.EditorControl.Core;
using System.Windows.Documents;
using System.Windows;

namespace Beetle.Sl.EditorControl.ToolBars.SetFontBold
{
    [ToolBarItem]
    public class SetFontBoldToolBar : ToolBarItem
    {
        public const string COMMANDTEXT = "SetFontStyle";

        public override string Name
        {
            get { return "SetFontBold"; }
        }
        public SetFontBoldToolBar()
        {
            ImageButtonUri = new Uri("/Beetle.Sl.EditorControl;component/ToolBars/SetFontBold/Bold.png", UriKind.Relative);
        }
        
        public override void OnCommand(object arg)
        {
            // The flip happens first so the value sent matches the new state: clicking an
            // unselected button sends Bold.
            IsSelected = !IsSelected;
            Editor.ExcuteCommand(COMMANDTEXT, Inline.FontWeightProperty, IsSelected ? FontWeights.Bold : FontWeights.Normal);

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

            // The type check guards the cast when the selection reports no single FontWeight, in
            // which case the button shows unselected.
            if (Editor.RichTextBoxInst.Selection.GetPropertyValue(Inline.FontWeightProperty) is FontWeight && (FontWeight)Editor.RichTextBoxInst.Selection.GetPropertyValue(Inline.FontWeightProperty) == FontWeights.Bold)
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
