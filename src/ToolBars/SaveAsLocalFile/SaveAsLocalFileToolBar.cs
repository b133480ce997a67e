/*
 * Toolbar button with a save icon that forwards its click to the editor as SaveAsLocalFile,
 * passing the command argument unchanged.
 */
using System;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.ToolBars.SaveAsLocalFile
{
    [ToolBarItem]
    public class SaveAsLocalFileToolBar
        : ToolBarItem
    {
        private const string COMMANDTEXT = "SaveAsLocalFile";

        public override string Name
        {
            get { return COMMANDTEXT; }
        }

        public SaveAsLocalFileToolBar()
        {
            this.ImageButtonUri = new Uri("/Beetle.Sl.EditorControl;component/ToolBars/SaveAsLocalFile/Save.png", UriKind.Relative);
        }

        public override void OnCommand(object arg)
        {
            this.Editor.ExcuteCommand(COMMANDTEXT, arg);
        }

        public override void UpdateVisual()
        {
            // Disabled while the rich text box is read-only; the IsEnabled setter also refreshes
            // the commands' CanExecute.
            IsEnabled = !Editor.RichTextBoxInst.IsReadOnly;
        }

    }
}
