/*
 * Applies one dependency-property value to the editor's current rich-text selection. The parameter
 * is an object array holding the property first and the value second.
 */
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.Commands
{
    [Command]
    public class SetFontStyleDocCommand : DocCommand
    {
        public override string CommandText
        {
            get { return "SetFontStyle"; }
        }

        public override void Excute(object parameter)
        {
            // Any other parameter shape fails the cast or the indexing. SetFontSizeToolBar sends {
            // Inline.FontSizeProperty, size as double }.
            var parameters = (object[])parameter;
            System.Windows.DependencyProperty fontStyleProperty = (System.Windows.DependencyProperty)parameters[0];
            Editor.RichTextBoxInst.Selection.ApplyPropertyValue(fontStyleProperty, parameters[1]);
        }
    }
}
