/*
 * Base for text alignment buttons: each subclass names one TextAlignment, which a click sends to
 * the editor under SetFontStyle with the block alignment property, and the button shows as
 * selected when the selection already has that alignment.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.ToolBars
{
    public abstract class TextAlignmentToolBar
        : ToolBarItem
    {
        public abstract TextAlignment TextAlignment
        {
            get;
        }

        protected string CommandText
        {
            get { return "SetFontStyle"; }
        }

        public TextAlignmentToolBar()
        {
            // Reads the abstract property from the base constructor, so overrides must return a
            // constant; for Center the path ends TextAlignmentCenter/Center.png.
            this.ImageButtonUri = new Uri(string.Format("/Beetle.Sl.EditorControl;component/ToolBars/TextAlignment{0}/{0}.png", this.TextAlignment), UriKind.Relative);
        }

        public override void OnCommand(object arg)
        {
            // Skips the call when disabled, even if OnCommand is invoked directly.
            if (this.IsEnabled)
            {
                Editor.ExcuteCommand(CommandText, Block.TextAlignmentProperty, TextAlignment);
            }
        }

        public override void UpdateVisual()
        {
            this.IsEnabled = !Editor.RichTextBoxInst.IsReadOnly;
            if (this.IsEnabled)
            {
                // A mixed selection returns a value that is not a TextAlignment, so it shows as
                // not selected.
                object align = Editor.RichTextBoxInst.Selection.GetPropertyValue(Block.TextAlignmentProperty);
                IsSelected = align is TextAlignment && ((TextAlignment)align) == TextAlignment;
            }
            else
            {
                IsSelected = false;
            }
        }
    }
}
