/*
 * Alignment button for justified text; the base class builds its icon path and command from
 * TextAlignment.Justify.
 */
using System.Windows;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.ToolBars.TextAlignmentJustify
{
    [ToolBarItem]
    public class TextAlignmentJustifyToolBar
        : TextAlignmentToolBar
    {
        public override string Name
        {
            get { return "TextAlignmentJustify"; }
        }

        public override TextAlignment TextAlignment
        {
            get { return TextAlignment.Justify; }
        }
    }
}
