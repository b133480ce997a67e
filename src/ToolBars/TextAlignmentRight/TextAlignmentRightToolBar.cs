/*
 * Toolbar item named TextAlignmentRight that differs from TextAlignmentToolBar only by returning
 * TextAlignment.Right from its TextAlignment override.
 */
using Beetle.Sl.EditorControl.Core;
using System.Windows;

namespace Beetle.Sl.EditorControl.ToolBars.TextAlignmentRight
{
    [ToolBarItem]
    public class TextAlignmentRightToolBar : TextAlignmentToolBar
    {

        public override string Name
        {
            get { return "TextAlignmentRight"; }
        }

        public override TextAlignment TextAlignment
        {
            get
            {
                return System.Windows.TextAlignment.Right;
            }
        }
      
    }
}
