// Stand-in for the Silverlight 5 runtime (System.Windows.Documents and RichTextBox): paragraphs of
// inlines, and a selection over whole inlines. No text layout or caret.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Documents
{
    public abstract class TextElement : DependencyObject
    {
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(TextElement), new PropertyMetadata(11.0));
        public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register("FontFamily", typeof(FontFamily), typeof(TextElement), new PropertyMetadata(new FontFamily("Portable User Interface")));
        public static readonly DependencyProperty FontWeightProperty = DependencyProperty.Register("FontWeight", typeof(FontWeight), typeof(TextElement), new PropertyMetadata(FontWeights.Normal));
        public static readonly DependencyProperty FontStyleProperty = DependencyProperty.Register("FontStyle", typeof(FontStyle), typeof(TextElement), new PropertyMetadata(FontStyles.Normal));
        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush), typeof(TextElement), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }
        public FontFamily FontFamily { get { return (FontFamily)GetValue(FontFamilyProperty); } set { SetValue(FontFamilyProperty, value); } }
        public FontWeight FontWeight { get { return (FontWeight)GetValue(FontWeightProperty); } set { SetValue(FontWeightProperty, value); } }
        public FontStyle FontStyle { get { return (FontStyle)GetValue(FontStyleProperty); } set { SetValue(FontStyleProperty, value); } }
        public Brush Foreground { get { return (Brush)GetValue(ForegroundProperty); } set { SetValue(ForegroundProperty, value); } }

        public TextPointer ContentStart { get { return new TextPointer(this, false); } }
        public TextPointer ContentEnd { get { return new TextPointer(this, true); } }
    }

    public abstract class Inline : TextElement
    {
        public static readonly DependencyProperty TextDecorationsProperty = DependencyProperty.Register("TextDecorations", typeof(TextDecorationCollection), typeof(Inline), null);

        public TextDecorationCollection TextDecorations { get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); } set { SetValue(TextDecorationsProperty, value); } }
    }

    public abstract class Block : TextElement
    {
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(Block), new PropertyMetadata(TextAlignment.Left));

        public TextAlignment TextAlignment { get { return (TextAlignment)GetValue(TextAlignmentProperty); } set { SetValue(TextAlignmentProperty, value); } }
    }

    public sealed class InlineCollection : Collection<Inline> { }
    public sealed class BlockCollection : Collection<Block> { }

    [ContentProperty("Inlines")]
    public sealed class Paragraph : Block
    {
        public InlineCollection Inlines { get; } = new InlineCollection();
    }

    [ContentProperty("Text")]
    public sealed class Run : Inline
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(Run), new PropertyMetadata(string.Empty));

        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
    }

    [ContentProperty("Child")]
    public sealed class InlineUIContainer : Inline
    {
        public UIElement Child { get; set; }
    }

    /// <summary>The start or the end of an element's content; no element means the whole document.</summary>
    public sealed class TextPointer
    {
        internal readonly TextElement Element;
        internal readonly bool AtEnd;
        internal TextPointer(TextElement element, bool atEnd) { Element = element; AtEnd = atEnd; }
    }

    /// <summary>A range between two positions, each an inline's index within a paragraph; it always
    /// holds whole inlines. Block properties go to the paragraphs it touches, others to its inlines.</summary>
    public sealed class TextSelection
    {
        private readonly RichTextBox box;
        private TextPointer anchor, moving;

        internal TextSelection(RichTextBox box) { this.box = box; }

        public void Select(TextPointer anchorPosition, TextPointer movingPosition)
        {
            anchor = anchorPosition;
            moving = movingPosition;
            box.RaiseSelectionChanged();
        }

        public void ApplyPropertyValue(DependencyProperty formattingProperty, object value)
        {
            // The whole inline is changed, so formatting a few characters of a long Run restyles
            // all of its text. Silverlight splits the Run at the selection ends instead.
            foreach (TextElement element in Selected(formattingProperty).ToList())
                element.SetValue(formattingProperty, value);
        }

        /// <summary>The value the selected elements share, UnsetValue where they differ.</summary>
        public object GetPropertyValue(DependencyProperty formattingProperty)
        {
            List<object> values = Selected(formattingProperty).Select(e => e.GetValue(formattingProperty)).Distinct().ToList();
            // An empty selection gives the property's registered default here. Silverlight reports
            // the formatting in effect at the caret.
            if (values.Count == 0) return formattingProperty.DefaultValue;
            return values.Count == 1 ? values[0] : DependencyProperty.UnsetValue;
        }

        /// <summary>Puts the inline in place of the selected inlines, then selects the place after it.</summary>
        public void Insert(TextElement element)
        {
            int sp, si, ep, ei;
            Range(out sp, out si, out ep, out ei);
            foreach (Tuple<Paragraph, Inline> selected in SelectedInlines().ToList())
                selected.Item1.Inlines.Remove(selected.Item2);
            if (Paragraphs().Count == 0) box.Blocks.Add(new Paragraph());
            InlineCollection inlines = Paragraphs()[sp].Inlines;
            inlines.Insert(Math.Min(si, inlines.Count), (Inline)element);
            Select(element.ContentEnd, element.ContentEnd);
        }

        private List<Paragraph> Paragraphs() { return box.Blocks.OfType<Paragraph>().ToList(); }

        private IEnumerable<TextElement> Selected(DependencyProperty property)
        {
            if (!typeof(Block).IsAssignableFrom(property.OwnerType))
                return SelectedInlines().Select(s => (TextElement)s.Item2);
            int sp, si, ep, ei;
            Range(out sp, out si, out ep, out ei);
            return Paragraphs().Skip(sp).Take(ep - sp + 1).Cast<TextElement>();
        }

        private IEnumerable<Tuple<Paragraph, Inline>> SelectedInlines()
        {
            int sp, si, ep, ei;
            Range(out sp, out si, out ep, out ei);
            List<Paragraph> paragraphs = Paragraphs();
            for (int p = sp; p <= ep && p < paragraphs.Count; p++)
            {
                InlineCollection inlines = paragraphs[p].Inlines;
                for (int i = p == sp ? si : 0; i < (p == ep ? ei : inlines.Count); i++)
                    yield return Tuple.Create(paragraphs[p], inlines[i]);
            }
        }

        private void Range(out int sp, out int si, out int ep, out int ei)
        {
            List<Paragraph> paragraphs = Paragraphs();
            Locate(anchor, paragraphs, out sp, out si);
            Locate(moving, paragraphs, out ep, out ei);
            if (ep < sp || (ep == sp && ei < si))
            {
                int p = sp, i = si;
                sp = ep; si = ei; ep = p; ei = i;
            }
        }

        /// <summary>A position whose element is not in the document is taken as its start.</summary>
        private static void Locate(TextPointer position, List<Paragraph> paragraphs, out int paragraph, out int inline)
        {
            paragraph = 0;
            inline = 0;
            if (position == null || paragraphs.Count == 0) return;
            for (int p = 0; p < paragraphs.Count; p++)
            {
                int at = paragraphs[p].Inlines.IndexOf(position.Element as Inline);
                if (position.Element == null ? position.AtEnd && p == paragraphs.Count - 1 : paragraphs[p] == position.Element || at >= 0)
                {
                    paragraph = p;
                    inline = at >= 0 ? at + (position.AtEnd ? 1 : 0) : position.AtEnd ? paragraphs[p].Inlines.Count : 0;
                    return;
                }
            }
        }
    }
}

namespace System.Windows.Controls
{
    using System.Windows.Documents;

    [ContentProperty("Blocks")]
    public class RichTextBox : Control
    {
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(RichTextBox), null);

        public RichTextBox() { Selection = new TextSelection(this); }

        public bool IsReadOnly { get { return (bool)GetValue(IsReadOnlyProperty); } set { SetValue(IsReadOnlyProperty, value); } }
        public BlockCollection Blocks { get; } = new BlockCollection();
        public TextSelection Selection { get; }
        public TextPointer ContentStart { get { return new TextPointer(null, false); } }
        public TextPointer ContentEnd { get { return new TextPointer(null, true); } }

        public event RoutedEventHandler SelectionChanged;

        public void SelectAll() { Selection.Select(ContentStart, ContentEnd); }

        internal void RaiseSelectionChanged()
        {
            if (SelectionChanged != null) SelectionChanged(this, new RoutedEventArgs());
        }
    }
}
