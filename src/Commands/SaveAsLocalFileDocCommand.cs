/*
 * Asks for a save location with a .rich filter and writes the editor's zipped document bytes to
 * the chosen file in a single write.
 */
using Beetle.Sl.EditorControl.Core;
using System.Windows.Controls;
using System.IO;

namespace Beetle.Sl.EditorControl.Commands
{
    [Command]
    public class SaveAsLocalFileDocCommand : DocCommand
    {
        public override string CommandText
        {
            get { return "SaveAsLocalFile"; }
        }

        public override void Excute(object parameter)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Rich xaml Files | *.rich";
            dialog.DefaultExt = "rich";
           

            // If the dialog is cancelled, nothing is written and no stream is opened.
            if (dialog.ShowDialog() == true)
            {

                Stream stream = dialog.OpenFile();
                byte[] saveBytes = this.Editor.GetZipBytes();
                stream.Write(saveBytes, 0, saveBytes.Length);
                stream.Close();
            }
           
        }
    }
}
