/*
 * Alignment button for centered text; the base class builds its icon path and command from
 * TextAlignment.Center.
 */
using System.Windows;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.ToolBars.TextAlignmentCenter
{
    [ToolBarItem]
    public class TextAlignmentCenterToolBar
        : TextAlignmentToolBar
    {
        public override string Name
        {
            get { return "TextAlignmentCenter"; }
        }

        public override TextAlignment TextAlignment
        {
            get { return TextAlignment.Center; }
        }
    }
}
