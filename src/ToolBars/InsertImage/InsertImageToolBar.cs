/*
 * Toolbar button with a picture icon that forwards its click to the editor as the InsertImage
 * command, and is disabled while the rich text box is read-only.
 */
using System;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.ToolBars.InsertImage
{
    [ToolBarItem]
    public class InsertImageToolBar
        : ToolBarItem
    {
        private const string COMMANDTEXT = "InsertImage";

        public override string Name
        {
            get { return COMMANDTEXT; }
        }

        public InsertImageToolBar()
        {
            this.ImageButtonUri = new Uri("/Beetle.Sl.EditorControl;component/ToolBars/InsertImage/picture.png", UriKind.Relative);
        }

        public override void OnCommand(object arg)
        {
            // The command argument is passed through unchanged.
            this.Editor.ExcuteCommand(COMMANDTEXT, arg);
        }

        public override void UpdateVisual()
        {
            IsEnabled = !Editor.RichTextBoxInst.IsReadOnly;
        }

    }
}
