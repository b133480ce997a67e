/*
 * Toolbar item named TextAlignmentLeft that differs from TextAlignmentToolBar only by returning
 * TextAlignment.Left from its TextAlignment override.
 */
using Beetle.Sl.EditorControl.Core;
using System.Windows;

namespace Beetle.Sl.EditorControl.ToolBars.TextAlignmentLeft
{
    [ToolBarItem]
    public class TextAlignmentLeftToolBar : TextAlignmentToolBar
    {

        public override string Name
        {
            get { return "TextAlignmentLeft"; }
        }

        public override TextAlignment TextAlignment
        {
            get
            {
                return System.Windows.TextAlignment.Left;
            }
        }
      
    }
}
