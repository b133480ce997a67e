/*
 * Lets the user pick one local file through the ".rich" filter and loads its whole content into
 * the editor as a byte array through Editor.SetZipBytes. If the dialog is cancelled or no file is
 * returned, the editor is left unchanged.
 */
using Beetle.Sl.EditorControl.Core;
using System.Windows.Controls;

namespace Beetle.Sl.EditorControl.Commands
{
    [Command]
    public class OpenLocalFileDocCommand : DocCommand
    {
        public override string CommandText
        {
            get { return "OpenLocalFile"; }
        }

        public override void Excute(object parameter)
        {
            var fileDialog = new OpenFileDialog();

            // The text before the bar is the description shown in the dialog and the pattern after
            // it limits the listing; with Multiselect off, File holds the single chosen file.
            fileDialog.Filter = @"Rich xaml Files | *.rich";

            fileDialog.Multiselect = false;

            //使用ShowDialog显示对话框，同时判定返回值是否为Ture  
            if (fileDialog.ShowDialog() == true && fileDialog.File != null)
            {
                //建立FileStream对象，FileMode属性值为FileMode.Open  
                var fileStr = fileDialog.File.OpenRead();
                // The buffer is sized from the stream length and filled with a single Read call,
                // and the stream is closed before the bytes go to the editor.
                byte[] byteR = new byte[fileStr.Length];
                fileStr.Read(byteR, 0, byteR.Length);
                fileStr.Close();

                Editor.SetZipBytes(byteR);
            }
        }
    }
}
