/*
 * Checks the editor's status modes and what depends on them: the read-only text box, enabled and
 * marked toolbar items, CanExecute notifications, the status item's icon, the image drag handle
 * and the toolbar converters. Status changes either through the status item's command or by
 * setting EditorStatus directly, and EditorStatusChanged fires once for each change of value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Beetle.Sl.EditorControl.Controls;
using Beetle.Sl.EditorControl.Converters;
using Beetle.Sl.EditorControl.Core;
using Beetle.Sl.EditorControl.Effects;
using Xunit;

namespace Beetle.Sl.EditorControl.Tests
{
    public class StatusTests
    {
        private readonly Editor editor = EditorHost.Start();

        [Fact]
        public void StatusButtonTogglesDesignerAndTheHostSetsView()
        {
            var run = new Run { Text = "one" };
            editor.RichTextBoxInst.Blocks.Add(new Paragraph { Inlines = { run } });
            editor.RichTextBoxInst.SelectAll();
            ToolBarItem status = editor.Item("EditorStatus"), bold = editor.Item("SetFontBold");
            // All items except the status item; these are expected to be disabled whenever the
            // editor is not in Edit.
            List<ToolBarItem> editing = editor.ToolBarGroups.SelectMany(g => g.Items).Cast<ToolBarItem>().Where(i => i != status).ToList();
            var changes = new List<EditorStatusEnum>();
            editor.EditorStatusChanged += (sender, e) => changes.Add(((Editor)sender).EditorStatus);
            var gates = new List<bool>();
            // Records CanExecute at each CanExecuteChanged, for both a plain command and a popup
            // command.
            System.EventHandler gate = (sender, e) => gates.Add(((ICommand)sender).CanExecute(null));
            bold.Command.CanExecuteChanged += gate;
            editor.Item("SetFontColor").PopupCommand.CanExecuteChanged += gate;
            bold.Command.Execute(null);
            // Bold is applied and the log cleared, so only notifications raised by status changes
            // are checked.
            gates.Clear();

            status.Command.Execute(null);
            // Entering Designer raises notifications that all report false, disables and unmarks
            // the editing items, and shows the Edit icon, the mode a further press returns to.
            Assert.Equal(new[] { false }, gates.Distinct());
            Assert.True(editor.RichTextBoxInst.IsReadOnly);
            Assert.All(editing, i => Assert.False(i.IsEnabled || i.IsSelected, i.Name));
            Assert.False(bold.Command.CanExecute(null));
            Assert.True(status.IsSelected);
            Assert.EndsWith("EditorStatus/Edit.png", status.ImageButtonUri.OriginalString);

            gates.Clear();
            // Back in Edit, the notifications report true, the items are enabled again, and Bold
            // is marked again from the still-bold selection.
            status.Command.Execute(null);
            Assert.Equal(new[] { true }, gates.Distinct());
            Assert.False(editor.RichTextBoxInst.IsReadOnly);
            Assert.All(editing, i => Assert.True(i.IsEnabled, i.Name));
            Assert.True(bold.IsSelected);
            Assert.False(status.IsSelected);
            Assert.EndsWith("EditorStatus/Designer.png", status.ImageButtonUri.OriginalString);

            // Setting View twice raises the change event only once, so the log holds three
            // entries.
            editor.EditorStatus = EditorStatusEnum.View;
            editor.EditorStatus = EditorStatusEnum.View;
            Assert.True(editor.RichTextBoxInst.IsReadOnly);
            Assert.All(editing, i => Assert.False(i.IsEnabled, i.Name));
            Assert.Equal(new[] { EditorStatusEnum.Designer, EditorStatusEnum.Edit, EditorStatusEnum.View }, changes);

            // From View, the status button goes to Designer.
            status.Command.Execute(null);
            Assert.Equal(EditorStatusEnum.Designer, editor.EditorStatus);

            // An editor started in View is read-only and has disabled items, and its status item
            // is marked.
            var viewer = EditorHost.Start(status: EditorStatusEnum.View);
            Assert.True(viewer.RichTextBoxInst.IsReadOnly);
            Assert.False(viewer.Item("SetFontBold").IsEnabled);
            Assert.True(viewer.Item("EditorStatus").IsSelected);
        }

        [Fact]
        public void DraggingTheHandleInDesignerResizesTheImage()
        {
            editor.RunPicking("InsertImage", EditorHost.WriteImage(new byte[] { 1, 2, 3 }));
            // The image is expected as the first inline of the first block.
            var image = (DocImage)((InlineUIContainer)((Paragraph)editor.RichTextBoxInst.Blocks[0]).Inlines[0]).Child;
            image.Width = 40;
            image.Height = 30;
            // The drag handle is hidden in Edit and shown once the editor is in Designer.
            Assert.Equal(Visibility.Collapsed, image.dragEllipse.Visibility);

            editor.Item("EditorStatus").Command.Execute(null);
            Assert.Equal(Visibility.Visible, image.dragEllipse.Visibility);

            // Pressing on the handle at (40,30) and moving to (50,35) resizes only the frame, to a
            // width of 50, and shows the image unstretched; releasing at (60,40) sets the size
            // from that point, restores Uniform and hides the frame.
            MouseDevice.LeftButtonDown(image.dragEllipse, new Point(40, 30));
            MouseDevice.Move(image.LayoutRoot, new Point(50, 35));
            Assert.Equal(50, image.frameEllipse.Width);
            Assert.Equal(Stretch.None, image.mainImage.Stretch);
            MouseDevice.LeftButtonUp(image.LayoutRoot, new Point(60, 40));
            Assert.Equal(60, image.Width);
            Assert.Equal(40, image.Height);
            Assert.Equal(Stretch.Uniform, image.mainImage.Stretch);
            Assert.Equal(Visibility.Collapsed, image.frameEllipse.Visibility);

            // With no press on the handle, moving and releasing change nothing.
            MouseDevice.Move(image.dragEllipse, new Point(90, 90));
            MouseDevice.LeftButtonUp(image.dragEllipse, new Point(90, 90));
            Assert.Equal(60, image.Width);
            Assert.Equal(40, image.Height);

            editor.Item("EditorStatus").Command.Execute(null);
            Assert.Equal(Visibility.Collapsed, image.dragEllipse.Visibility);
        }

        [Fact]
        public void ConvertersGiveTheToolbarItsLook()
        {
            // Gives a GrayEffect only for a false bool; true and non-bool values give null.
            var gray = new BooleanToGrayEffectConverter();
            Assert.IsType<GrayEffect>(gray.Convert(false, null, null, null));
            Assert.Null(gray.Convert(true, null, null, null));
            Assert.Null(gray.Convert("false", null, null, null));

            var opacity = new BooleanToOpacityConverter();
            // The parameter holds the true and false opacities separated by '-'; a null value with
            // no parameter gives 0.
            Assert.Equal(1.0, opacity.Convert(true, null, "1-0.5", null));
            Assert.Equal(0.5, opacity.Convert(false, null, "1-0.5", null));
            Assert.Equal(0.0, opacity.Convert(null, null, null, null));

            // A parameter of "invert" swaps the result, and null gives Collapsed.
            var visibility = new BooleanToVisibilityConverter();
            Assert.Equal(Visibility.Visible, visibility.Convert(true, null, null, null));
            Assert.Equal(Visibility.Collapsed, visibility.Convert(null, null, null, null));
            Assert.Equal(Visibility.Collapsed, visibility.Convert(true, null, "invert", null));
            Assert.Equal(Visibility.Visible, visibility.Convert(false, null, "invert", null));

            // In these cases only Button gives Visible; DropDownButton and null give Collapsed.
            var visualType = new ToolBarItemVisualTypeToVisibilityConverter();
            Assert.Equal(Visibility.Collapsed, visualType.Convert(ToolBarItemVisualTypeEnum.DropDownButton, null, null, null));
            Assert.Equal(Visibility.Visible, visualType.Convert(ToolBarItemVisualTypeEnum.Button, null, null, null));
            Assert.Equal(Visibility.Collapsed, visualType.Convert(null, null, null, null));
        }
    }
}
