/*
 * Lets the user pick one JPEG or PNG file, reads its bytes into a new DocImage under a fresh GUID
 * resource id, and inserts that image at the current rich text selection inside an
 * InlineUIContainer.
 */
using System;
using Beetle.Sl.EditorControl.Core;
using System.Windows.Documents;
using System.IO;
using Beetle.Sl.EditorControl.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Beetle.Sl.EditorControl.Commands
{
    [Command]
    public class InsertImageDocCommand : DocCommand
    {
        public override string CommandText
        {
            get { return "InsertImage"; }
        }

        public override void Excute(object parameter)
        {
            
            InlineUIContainer imagecon = new InlineUIContainer();

            var fileDialog = new OpenFileDialog();
            fileDialog.Multiselect = false;
            fileDialog.Filter = "图片文件 (*.jpg)|*.jpg|图片文件 (*.jpeg)|*.jpeg|图片文件 (*.png)|*.png";

            // Cancelling the dialog, or getting no file, leaves the document untouched.
            if (fileDialog.ShowDialog() == true && fileDialog.File != null)
            {
                FileStream stream = fileDialog.File.OpenRead();

                imagecon.Child = CreateImageFromStream(stream);

                Editor.RichTextBoxInst.Selection.Insert(imagecon);
            }
        }

        private DocImage CreateImageFromStream(Stream stream)
        {
            byte[] imagebytes = new byte[stream.Length];
            stream.Read(imagebytes, 0, imagebytes.Length);
            stream.Close();
            DocImage image = new DocImage();
            // The editor is attached before the bytes are set, so the new image already follows
            // editor status changes.
            image.ResourceLoaded(this.Editor);
            image.SetBytes(Guid.NewGuid().ToString(), imagebytes);
            return image;
        }
    }
}
