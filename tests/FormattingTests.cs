/*
 * Checks that the formatting toolbar items change the RichTextBox selection and that their
 * selected state follows the selection. Each test starts a fresh editor holding one paragraph of
 * two runs, with the first run selected. Commands act on whatever is selected when they run, so
 * the tests move the selection with Select before each command or check. Popup panels are reached
 * through PopupContent; for the family and size items, Content is read first and its value
 * dropped.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Beetle.Sl.EditorControl.Controls;
using Beetle.Sl.EditorControl.Core;
using Xunit;

namespace Beetle.Sl.EditorControl.Tests
{
    public class FormattingTests
    {
        private readonly Editor editor = EditorHost.Start();
        private readonly Run first = new Run { Text = "one" };
        private readonly Run second = new Run { Text = "two" };

        public FormattingTests()
        {
            editor.RichTextBoxInst.Blocks.Add(new Paragraph { Inlines = { first, second } });
            Select(first);
        }

        /// <summary>
        /// Selects the whole content of one element; selection changes are what drive the items'
        /// IsSelected.
        /// </summary>
        private void Select(TextElement element)
        {
            editor.RichTextBoxInst.Selection.Select(element.ContentStart, element.ContentEnd);
        }

        /// <summary>
        /// Reads the text shown on an item's button, expecting Content to be a Border that wraps a
        /// TextBlock; any other layout makes the cast throw.
        /// </summary>
        private string Label(string name)
        {
            return ((TextBlock)((Border)editor.Item(name).Content).Child).Text;
        }

        [Fact]
        public void BoldItalicUnderlineToggleTheSelectionAndShowItsState()
        {
            ToolBarItem bold = editor.Item("SetFontBold"), italic = editor.Item("SetFontItalic"), underline = editor.Item("SetFontUnderline");

            bold.Command.Execute(null);
            italic.Command.Execute(null);
            underline.Command.Execute(null);
            Assert.Equal(FontWeights.Bold, first.FontWeight);
            Assert.Equal(FontStyles.Italic, first.FontStyle);
            Assert.Same(TextDecorations.Underline, first.TextDecorations);
            // The second run stays normal because the commands touch only the selection.
            Assert.Equal(FontWeights.Normal, second.FontWeight);
            Assert.True(bold.IsSelected && italic.IsSelected && underline.IsSelected);

            // Moving to the unformatted run clears all three marks, and moving back restores them,
            // so the marks are read from the selection rather than kept on the items.
            Select(second);
            Assert.False(bold.IsSelected || italic.IsSelected || underline.IsSelected);

            Select(first);
            Assert.True(bold.IsSelected && italic.IsSelected && underline.IsSelected);
            // A second press toggles the format off; removing the underline leaves TextDecorations
            // null.
            bold.Command.Execute(null);
            underline.Command.Execute(null);
            Assert.Equal(FontWeights.Normal, first.FontWeight);
            Assert.Null(first.TextDecorations);
            Assert.False(bold.IsSelected || underline.IsSelected);
        }

        [Fact]
        public void ColourPickSetsTheForegroundAndClosesThePopup()
        {
            ToolBarItem color = editor.Item("SetFontColor");
            var panel = (ColorSelectPanel)color.PopupContent;

            // Opening the popup first lets the test check that a pick closes it.
            color.PopupCommand.Execute(null);
            Assert.True(color.IsOpenPopup);
            // The picked shade is applied to the first run only, and afterwards the item is
            // neither open nor marked.
            panel.SelectColorCommand.Execute(panel.ThemeColors[3].SubColors[2]);

            Assert.Equal("#FF548DD4", ((SolidColorBrush)first.Foreground).Color.ToString());
            // The untouched run reports opaque black.
            Assert.Equal("#FF000000", ((SolidColorBrush)second.Foreground).Color.ToString());
            Assert.False(color.IsOpenPopup || color.IsSelected);
        }

        [Fact]
        public void FontFamilyPickSetsTheFontAndLabelAndTheButtonReappliesIt()
        {
            ToolBarItem family = editor.Item("SetFontFamily");
            _ = family.Content;
            var panel = (FontFamilySelectPanel)((Border)family.PopupContent).Child;
            // The panel lists the configured families in the order they are given in
            // FontFamilyNames.
            Assert.Equal(new[] { "SimSun", "Arial" }, panel.FontFamilyNames.Select(f => f.Name));

            // Passing a FontFamilyInfo sets both the run's family and the button label to its
            // Name.
            panel.SelectFontFamilyNameCommand.Execute(editor.FontFamilyNames[1]);
            Assert.Equal("Arial", first.FontFamily.Source);
            Assert.Equal("Arial", Label("SetFontFamily"));

            // Pressing the main button afterwards applies the last picked family to the new
            // selection without opening the panel.
            Select(second);
            family.Command.Execute(null);
            Assert.Equal("Arial", second.FontFamily.Source);
        }

        [Fact]
        public void FontSizePickSetsTheSizeAndLabelAndTheButtonReappliesIt()
        {
            ToolBarItem size = editor.Item("SetFontSize");
            _ = size.Content;
            var panel = (FontSizeSelectPanel)((Border)size.PopupContent).Child;
            // Before any pick, the main button leaves the size unchanged because there is no size
            // to reapply yet.
            double unpicked = first.FontSize;
            size.Command.Execute(null);
            Assert.Equal(unpicked, first.FontSize);

            size.PopupCommand.Execute(null);
            // FontSizeLib index 5 gives 14, the label shows it with no decimals, and the pick
            // closes the popup.
            panel.SelectSizeCommand.Execute(panel.FontSizeLib[5]);
            Assert.Equal(14.0, first.FontSize);
            Assert.Equal("14", Label("SetFontSize"));
            Assert.False(size.IsOpenPopup);

            // A second list, FontSizes, goes through SelectFontSizeCommand; index 15 gives 72.
            panel.SelectFontSizeCommand.Execute(panel.FontSizes[15]);
            Assert.Equal(72.0, first.FontSize);

            // The main button reapplies the last picked size, 72, to the new selection.
            Select(second);
            size.Command.Execute(null);
            Assert.Equal(72.0, second.FontSize);
        }

        [Fact]
        public void AlignmentsApplyToTheSelectedParagraphsAndMarkTheirButton()
        {
            // A second paragraph gives a block outside the first one, which shows that alignment
            // stays within the selection.
            var other = new Paragraph { Inlines = { new Run { Text = "three" } } };
            editor.RichTextBoxInst.Blocks.Add(other);
            string[] names = { "TextAlignmentLeft", "TextAlignmentCenter", "TextAlignmentRight", "TextAlignmentJustify" };
            TextAlignment[] alignments = { TextAlignment.Left, TextAlignment.Center, TextAlignment.Right, TextAlignment.Justify };

            Select(other);
            // Presses the four alignments from Justify down to Left; after each press, only the
            // pressed item is marked, compared against a bool list that is true only at i.
            for (int i = names.Length - 1; i >= 0; i--)
            {
                editor.Item(names[i]).Command.Execute(null);
                Assert.Equal(alignments[i], other.TextAlignment);
                Assert.Equal(names.Select((n, j) => j == i), names.Select(n => editor.Item(n).IsSelected));
            }
            // The loop ends on Left, and pressing Right now changes only the selected paragraph,
            // so the first paragraph stays Left.
            editor.Item("TextAlignmentRight").Command.Execute(null);
            Assert.Equal(TextAlignment.Left, ((Paragraph)editor.RichTextBoxInst.Blocks[0]).TextAlignment);

            // Selecting in the first paragraph marks Left and unmarks Right, so the alignment
            // marks track the block under the selection.
            Select(first);
            Assert.True(editor.Item("TextAlignmentLeft").IsSelected);
            Assert.False(editor.Item("TextAlignmentRight").IsSelected);
        }

        [Fact]
        public void MixedSelectionShowsAsNotSelected()
        {
            ToolBarItem bold = editor.Item("SetFontBold"), right = editor.Item("TextAlignmentRight");
            bold.Command.Execute(null);
            right.Command.Execute(null);
            editor.RichTextBoxInst.Blocks.Add(new Paragraph { Inlines = { new Run { Text = "three" } } });

            // Across a bold run and a normal run the weight is mixed, so Bold shows unmarked; both
            // runs share one right-aligned paragraph, so Right stays marked.
            editor.RichTextBoxInst.Selection.Select(first.ContentStart, second.ContentEnd);
            Assert.False(bold.IsSelected);
            Assert.True(right.IsSelected);

            // Select-all spans the right-aligned paragraph and the new one, so the selection
            // reports UnsetValue for alignment and no alignment item, Left included, is marked.
            editor.RichTextBoxInst.SelectAll();
            Assert.Same(DependencyProperty.UnsetValue, editor.RichTextBoxInst.Selection.GetPropertyValue(Block.TextAlignmentProperty));
            Assert.False(editor.Item("TextAlignmentLeft").IsSelected);
        }

        [Fact]
        public void PickThatIsNotAFontFamilyInfoClearsTheLabelAndAppliesNothing()
        {
            ToolBarItem family = editor.Item("SetFontFamily");
            _ = family.Content;
            var panel = (FontFamilySelectPanel)((Border)family.PopupContent).Child;
            // A valid pick first sets SimSun on the first run.
            panel.SelectFontFamilyNameCommand.Execute(editor.FontFamilyNames[0]);

            // A plain string in place of a FontFamilyInfo clears the label and leaves the run's
            // family as it was.
            panel.SelectFontFamilyNameCommand.Execute("Arial");
            Assert.Equal("", Label("SetFontFamily"));
            Assert.Equal("SimSun", first.FontFamily.Source);

            // The button then has no stored family to apply; the second run reports Portable User
            // Interface, which the test expects when none is applied.
            Select(second);
            family.Command.Execute(null);
            Assert.Equal("Portable User Interface", second.FontFamily.Source);
        }

        [Fact]
        public void ColourPanelMarksOnlyTheLastPick()
        {
            var panel = (ColorSelectPanel)editor.Item("SetFontColor").PopupContent;
            // Picks one colour, then a later colour twice: only the last pick's marker is visible,
            // Value holds its string, and repeating a pick does not toggle its marker off.
            ColorInfo earlier = panel.ThemeColors[0].SubColors[0], later = panel.StandardColors[1];

            panel.SelectColorCommand.Execute(earlier);
            panel.SelectColorCommand.Execute(later);
            panel.SelectColorCommand.Execute(later);

            Assert.Equal(Visibility.Collapsed, earlier.Visibility);
            Assert.Equal(Visibility.Visible, later.Visibility);
            Assert.Equal(later.ColorString, panel.Value);
            Assert.Equal(later.ColorString, ((SolidColorBrush)first.Foreground).Color.ToString());
        }
    }
}
