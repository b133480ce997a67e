/*
 * Toolbar button that forwards EditorStatus to the editor on click, and whose picture and selected
 * look follow whether the rich text box is read-only.
 */
using System;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.ToolBars.ReadOnly
{
    [ToolBarItem]
    public class EditorStatusToolBar
        : ToolBarItem
    {
        private const string COMMANDTEXT = "EditorStatus";

        public override string Name
        {
            get { return COMMANDTEXT; }
        }

        public override void OnCommand(object arg)
        {
            this.Editor.ExcuteCommand(COMMANDTEXT, arg);
        }

        private Uri isReadOnlyUri = new Uri("/Beetle.Sl.EditorControl;component/ToolBars/EditorStatus/Designer.png", UriKind.Relative);

        private Uri canEditUri = new Uri("/Beetle.Sl.EditorControl;component/ToolBars/EditorStatus/Edit.png", UriKind.Relative);

        /// <summary>
        /// The picture is set only here, so Content stays null until the first UpdateVisual; this
        /// class does not change IsEnabled.
        /// </summary>
        public override void UpdateVisual()
        {
            // Read-only shows canEditUri with the selected look; editable shows isReadOnlyUri, not
            // selected.
            if (Editor.RichTextBoxInst.IsReadOnly)
            {
                this.ImageButtonUri = canEditUri;
                this.IsSelected = true;
            }
            else
            {
                this.ImageButtonUri = isReadOnlyUri;
                this.IsSelected = false;
            }
        }
    }
}
