/*
 * Exercises the editor's file commands end to end: inserting a picked image, saving a formatted
 * document and opening it in a second editor, and loading a zip archive that has no main XAML
 * entry. Each test gets a fresh editor, made the root visual, whose first block is a paragraph of
 * two runs. File dialogs are answered through standard input by RunPicking, so each command reads
 * the line queued just before it runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Beetle.Sl.EditorControl.Controls;
using Beetle.Sl.EditorControl.Core;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Beetle.Sl.EditorControl.Tests
{
    public class FileTests
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the editor exists and is the root
        /// visual before the paragraph is added to it.
        /// </summary>
        private readonly Editor editor = EditorHost.Start();
        private readonly Run first = new Run { Text = "one" };
        private readonly Paragraph paragraph;

        public FileTests()
        {
            paragraph = new Paragraph { Inlines = { first, new Run { Text = "two" } } };
            editor.RichTextBoxInst.Blocks.Add(paragraph);
        }

        [Fact]
        public void InsertImagePutsThePickedPictureAtTheSelectionAndACancelInsertsNothing()
        {
            var bytes = new byte[] { 137, 80, 78, 71 };
            editor.RichTextBoxInst.Selection.Select(first.ContentEnd, first.ContentEnd);

            editor.RunPicking("InsertImage", EditorHost.WriteImage(bytes));
            // The image is expected at index 1, between the two runs, because the caret was put at
            // the end of the first run; the casts fail the test if anything else sits there.
            var image = (DocImage)((InlineUIContainer)paragraph.Inlines[1]).Child;
            Assert.Equal(bytes, image.GetBytes());
            // Each inserted image is expected to get a ResId that parses as a Guid.
            Assert.True(Guid.TryParse(image.ResId, out _));
            Assert.IsType<BitmapImage>(image.mainImage.Source);

            // An empty answer stands for a cancelled dialog; the count stays at three (two runs
            // plus the image), so nothing more was inserted.
            editor.RunPicking("InsertImage", "");
            Assert.Equal(3, paragraph.Inlines.Count);
        }

        [Fact]
        public void SavedDocumentOpensTheSameInAnotherEditor()
        {
            var bytes = new byte[] { 255, 216, 255, 224 };
            editor.RichTextBoxInst.Selection.Select(first.ContentStart, first.ContentEnd);
            // Makes the first run bold and the paragraph right-aligned, gives the run the first
            // standard colour, and gives it the seventh listed size, which the later checks expect
            // to be 16.
            editor.Item("SetFontBold").Command.Execute(null);
            editor.Item("TextAlignmentRight").Command.Execute(null);
            var colors = (ColorSelectPanel)editor.Item("SetFontColor").PopupContent;
            colors.SelectColorCommand.Execute(colors.StandardColors[0]);
            // Content is read and discarded before PopupContent is cast, as the size and family
            // tests also do.
            _ = editor.Item("SetFontSize").Content;
            var sizes = (FontSizeSelectPanel)((System.Windows.Controls.Border)editor.Item("SetFontSize").PopupContent).Child;
            sizes.SelectSizeCommand.Execute(sizes.FontSizeLib[6]);
            // With the caret at the paragraph end, the image lands at index 2, after both runs.
            editor.RichTextBoxInst.Selection.Select(paragraph.ContentEnd, paragraph.ContentEnd);
            editor.RunPicking("InsertImage", EditorHost.WriteImage(bytes));
            var image = (DocImage)((InlineUIContainer)paragraph.Inlines[2]).Child;
            // An explicit size lets the reload be checked for restored width and height.
            image.Width = 64;
            image.Height = 48;
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            // The save is answered with a path that has no extension, and the file is opened from
            // that path plus ".rich", so saving is expected to add that extension.
            editor.RunPicking("SaveAsLocalFile", path);
            var other = EditorHost.Start();
            other.RunPicking("OpenLocalFile", path + ".rich");

            // Single requires the reopened document to hold exactly one paragraph.
            var opened = (Paragraph)other.RichTextBoxInst.Blocks.Single();
            Assert.Equal(TextAlignment.Right, opened.TextAlignment);
            var runs = opened.Inlines.OfType<Run>().ToList();
            Assert.Equal(new[] { "one", "two" }, runs.Select(r => r.Text));
            Assert.Equal(FontWeights.Bold, runs[0].FontWeight);
            Assert.Equal(16.0, runs[0].FontSize);
            // The colour is compared as text: the ColorInfo string against Color.ToString(), which
            // gives the #AARRGGBB form.
            Assert.Equal(colors.StandardColors[0].ColorString, ((SolidColorBrush)runs[0].Foreground).Color.ToString());
            Assert.Equal(FontWeights.Normal, runs[1].FontWeight);
            var openedImage = (DocImage)((InlineUIContainer)opened.Inlines[2]).Child;
            Assert.Equal(bytes, openedImage.GetBytes());
            Assert.Equal(image.ResId, openedImage.ResId);
            Assert.Equal(new[] { 64.0, 48.0 }, new[] { openedImage.Width, openedImage.Height });
            Assert.Equal(Stretch.Uniform, openedImage.mainImage.Stretch);

            // Switching the reopened editor to Designer must show the reopened image's drag
            // handle, so loaded images follow status changes like inserted ones.
            other.Item("EditorStatus").Command.Execute(null);
            Assert.Equal(Visibility.Visible, openedImage.dragEllipse.Visibility);
        }

        [Fact]
        public void DocumentWithNoMainXamlLeavesTheBlocks()
        {
            // Builds, in memory, an archive that holds only a resource entry; disposing the
            // ZipOutputStream finishes it, and ToArray still works on a closed MemoryStream.
            var zipped = new MemoryStream();
            using (var zip = new ZipOutputStream(zipped))
            {
                zip.PutNextEntry(new ZipEntry("Res/picture.dat"));
                zip.Write(new byte[] { 1 }, 0, 1);
            }

            editor.SetZipBytes(zipped.ToArray());

            // Loading this archive must leave the same paragraph object in place, with both its
            // runs.
            Assert.Same(paragraph, editor.RichTextBoxInst.Blocks.Single());
            Assert.Equal(2, paragraph.Inlines.Count);
        }
    }
}
