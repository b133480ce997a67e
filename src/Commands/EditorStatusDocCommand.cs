/*
 * Toggles the editor's status between Designer and Edit each time it runs; its command text is the
 * same string EditorStatusToolBar passes to Editor.ExcuteCommand.
 */
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.Commands
{
    [Command]
    public class EditorStatusDocCommand
        : DocCommand
    {
        public override string CommandText
        {
            get { return "EditorStatus"; }
        }

        public override void Excute(object parameter)
        {
            // Any status other than Designer, not only Edit, switches to Designer.
            if (this.Editor.EditorStatus == EditorStatusEnum.Designer)
            {
                this.Editor.EditorStatus = EditorStatusEnum.Edit;
            }
            else
            {
                this.Editor.EditorStatus = EditorStatusEnum.Designer;
            }
        }

    }
}
