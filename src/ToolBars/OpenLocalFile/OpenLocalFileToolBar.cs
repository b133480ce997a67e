/*
 * Toolbar button that runs the editor's OpenLocalFile command with the click argument and is
 * enabled only while the rich text box is not read-only.
 */
using System;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.ToolBars.OpenLocalFile
{
    [ToolBarItem]
    public class OpenLocalFileToolBar : ToolBarItem
    {
        /// <summary>
        /// Serves as both the item name and the command key.
        /// </summary>
        private const string COMMANDTEXT = "OpenLocalFile";

        public override string Name
        {
            get { return COMMANDTEXT; }
        }

        public OpenLocalFileToolBar()
        {
            ImageButtonUri = new Uri("/Beetle.Sl.EditorControl;component/ToolBars/OpenLocalFile/folder.png",UriKind.Relative);
        }
        public override void OnCommand(object arg)
        {
            Editor.ExcuteCommand(COMMANDTEXT, arg);
        }

        public override void UpdateVisual()
        {
            IsEnabled = !Editor.RichTextBoxInst.IsReadOnly;
        }
    }
}
