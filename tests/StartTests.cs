/*
 * Checks what starting an editor from XAML produces, and how the font-family list converts to and
 * from its "Name:Description" text.
 */
using System.Linq;
using System.Windows;
using Beetle.Sl.EditorControl.Controls;
using Beetle.Sl.EditorControl.Core;
using Xunit;

namespace Beetle.Sl.EditorControl.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartBuildsTheTemplateCommandsAndConfiguredGroups()
        {
            // The unknown name is dropped, so the groups, split at semicolons, hold only the known
            // items in their configured order.
            var editor = EditorHost.Start("SetFontBold,NoSuchItem,SetFontItalic;EditorStatus");

            Assert.NotNull(editor.RichTextBoxInst);
            Assert.Equal(new[] { "SetFontBold,SetFontItalic", "EditorStatus" },
                editor.ToolBarGroups.Select(g => string.Join(",", g.Items.Select(i => i.Name))));
            Assert.Equal(new[] { "宋体", "Arial" }, editor.FontFamilyNames.Select(f => f.Description));

            // The status item starts in Edit; one press moves the editor to Designer and makes the
            // text box read-only.
            editor.ToolBarGroups[1].Items[0].Command.Execute(null);
            Assert.Equal(EditorStatusEnum.Designer, editor.EditorStatus);
            Assert.True(editor.RichTextBoxInst.IsReadOnly);
        }

        [Fact]
        public void FontFamilyNamesConvertFromAndToText()
        {
            var converter = new FontFamilyInfosTypeConverter();

            // The entry without a colon is skipped, and the others become FontFamilyInfo items
            // that start collapsed.
            var fonts = (FontFamilyInfo[])converter.ConvertFrom("SimSun:宋体,NoColon,Arial:Arial");
            Assert.Equal(new[] { "SimSun", "Arial" }, fonts.Select(f => f.Name));
            Assert.Equal(new[] { "宋体", "Arial" }, fonts.Select(f => f.Description));
            Assert.All(fonts, f => Assert.Equal(Visibility.Collapsed, f.Visibility));

            // Converting back joins only the kept entries; empty text gives null, and an array is
            // returned as the same instance.
            Assert.Equal("SimSun:宋体,Arial:Arial", converter.ConvertTo(fonts, typeof(string)));
            Assert.Null(converter.ConvertFrom(""));
            Assert.Same(fonts, converter.ConvertFrom(fonts));
        }
    }
}
