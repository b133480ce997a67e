// Stand-in for the Silverlight 5 runtime (System.Windows.Controls, .Primitives, .Shapes): the
// controls the project and its XAML use, templates from themes/Generic.xaml, and the file
// dialogs, which take the user's pick as one line of standard input. Nothing is drawn.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class Control : FrameworkElement
    {
        private static readonly Dictionary<Assembly, ResourceDictionary> themes = new Dictionary<Assembly, ResourceDictionary>();

        public static readonly DependencyProperty TemplateProperty = DependencyProperty.Register("Template", typeof(ControlTemplate), typeof(Control), null);

        public ControlTemplate Template { get { return (ControlTemplate)GetValue(TemplateProperty); } set { SetValue(TemplateProperty, value); } }

        protected object DefaultStyleKey { get; set; }

        private UIElement templateRoot;
        private Dictionary<string, object> templateNames;

        internal override IEnumerable<UIElement> VisualChildren
        {
            get { return templateRoot == null ? Enumerable.Empty<UIElement>() : new[] { templateRoot }; }
        }

        /// <summary>Takes the Template from the Style for DefaultStyleKey in themes/Generic.xaml of that
        /// type's assembly, unless one is set, builds it and calls OnApplyTemplate.</summary>
        public bool ApplyTemplate()
        {
            if (templateRoot != null) return false;
            Type key = DefaultStyleKey as Type;
            if (Template == null && key != null)
            {
                Style style = Theme(key.Assembly).TryGetValue(key, out object found) ? found as Style : null;
                if (style != null) style.Apply(this);
            }
            if (Template == null) return false;
            XamlBuilder builder = new XamlBuilder(Template.Local);
            templateRoot = (UIElement)builder.Build(Template.Body, null);
            templateRoot.VisualParent = this;
            templateNames = builder.Names;
            OnApplyTemplate();
            return true;
        }

        private static ResourceDictionary Theme(Assembly assembly)
        {
            lock (themes)
            {
                ResourceDictionary theme;
                if (!themes.TryGetValue(assembly, out theme))
                {
                    Stream stream = assembly.GetManifestResourceStream("themes/Generic.xaml");
                    theme = stream == null ? new ResourceDictionary()
                        : (ResourceDictionary)new XamlBuilder(assembly).Build(Xml.Linq.XElement.Load(stream), null);
                    themes.Add(assembly, theme);
                }
                return theme;
            }
        }

        public virtual void OnApplyTemplate() { }

        protected DependencyObject GetTemplateChild(string childName)
        {
            object found = null;
            if (templateNames != null) templateNames.TryGetValue(childName, out found);
            return found as DependencyObject;
        }
    }

    public sealed class ControlTemplate : FrameworkTemplate { }
    public sealed class ItemsPanelTemplate : FrameworkTemplate { }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(ContentControl),
            new PropertyMetadata(null, (d, e) => Adopt((UIElement)d, e.NewValue)));

        public object Content { get { return GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }

        internal override IEnumerable<UIElement> VisualChildren
        {
            get { return base.VisualChildren.Concat(Content is UIElement ? new[] { (UIElement)Content } : new UIElement[0]); }
        }
    }

    public class ScrollViewer : ContentControl { }

    [ContentProperty("Content")]
    public class UserControl : Control
    {
        private UIElement content;

        protected UIElement Content
        {
            get { return content; }
            set { content = value; Adopt(this, value); }
        }

        internal override IEnumerable<UIElement> VisualChildren
        {
            get { return content == null ? Enumerable.Empty<UIElement>() : new[] { content }; }
        }
    }

    public sealed class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement owner;
        internal UIElementCollection(UIElement owner) { this.owner = owner; }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            UIElement.Adopt(owner, item);
        }
    }

    [ContentProperty("Children")]
    public abstract class Panel : FrameworkElement
    {
        protected Panel() { Children = new UIElementCollection(this); }

        public UIElementCollection Children { get; }

        internal override IEnumerable<UIElement> VisualChildren { get { return Children; } }
    }

    public class StackPanel : Panel
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(StackPanel), null);

        public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = DependencyProperty.Register("Row", typeof(int), typeof(Grid), null);

        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();

        public static int GetRow(FrameworkElement element) { return (int)element.GetValue(RowProperty); }
        public static void SetRow(FrameworkElement element, int value) { element.SetValue(RowProperty, value); }
    }

    public sealed class RowDefinition : DependencyObject
    {
        public static readonly DependencyProperty HeightProperty = DependencyProperty.Register("Height", typeof(GridLength), typeof(RowDefinition),
            new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public GridLength Height { get { return (GridLength)GetValue(HeightProperty); } set { SetValue(HeightProperty, value); } }
    }

    [ContentProperty("Child")]
    public class Border : FrameworkElement
    {
        public static readonly DependencyProperty ChildProperty = DependencyProperty.Register("Child", typeof(UIElement), typeof(Border),
            new PropertyMetadata(null, (d, e) => Adopt((UIElement)d, e.NewValue)));
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background", typeof(Brush), typeof(Border), null);
        public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(Border), null);
        public static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register("BorderThickness", typeof(Thickness), typeof(Border), null);

        public UIElement Child { get { return (UIElement)GetValue(ChildProperty); } set { SetValue(ChildProperty, value); } }
        public Brush Background { get { return (Brush)GetValue(BackgroundProperty); } set { SetValue(BackgroundProperty, value); } }
        public Brush BorderBrush { get { return (Brush)GetValue(BorderBrushProperty); } set { SetValue(BorderBrushProperty, value); } }
        public Thickness BorderThickness { get { return (Thickness)GetValue(BorderThicknessProperty); } set { SetValue(BorderThicknessProperty, value); } }

        internal override IEnumerable<UIElement> VisualChildren
        {
            get { return Child == null ? Enumerable.Empty<UIElement>() : new[] { Child }; }
        }
    }

    public sealed class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(TextBlock), new PropertyMetadata(11.0));
        public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register("FontFamily", typeof(FontFamily), typeof(TextBlock), null);

        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }
        public FontFamily FontFamily { get { return (FontFamily)GetValue(FontFamilyProperty); } set { SetValue(FontFamilyProperty, value); } }
    }

    public sealed class Image : FrameworkElement
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(Image), null);
        public static readonly DependencyProperty StretchProperty = DependencyProperty.Register("Stretch", typeof(Stretch), typeof(Image), new PropertyMetadata(Stretch.Uniform));

        public ImageSource Source { get { return (ImageSource)GetValue(SourceProperty); } set { SetValue(SourceProperty, value); } }
        public Stretch Stretch { get { return (Stretch)GetValue(StretchProperty); } set { SetValue(StretchProperty, value); } }
    }

    /// <summary>Items come from ItemsSource through the binding engine, which is not stood in.</summary>
    public class ItemsControl : Control
    {
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(ItemsControl), null);

        public DataTemplate ItemTemplate { get { return (DataTemplate)GetValue(ItemTemplateProperty); } set { SetValue(ItemTemplateProperty, value); } }
    }

    /// <summary>The user's pick is one path read from standard input; an empty line cancels.</summary>
    public sealed class OpenFileDialog
    {
        /// <summary>
        /// Not applied to the path read here. In Silverlight the filter limits which files the
        /// dialog offers.
        /// </summary>
        public string Filter { get; set; }
        /// <summary>
        /// This stub ignores it. ShowDialog reads one path, so at most one file is picked, whereas
        /// Silverlight lets the user pick several and lists them in Files.
        /// </summary>
        public bool Multiselect { get; set; }
        public FileInfo File { get; private set; }

        /// <summary>
        /// This stub has no user-initiation check. Silverlight throws a SecurityException when the
        /// dialog is not shown from a user-initiated event handler.
        /// </summary>
        public bool? ShowDialog()
        {
            string path = Console.In.ReadLine();
            // Any non-empty line becomes a FileInfo, even when no such file exists. The
            // Silverlight dialog only returns files the user could choose.
            File = string.IsNullOrEmpty(path) ? null : new FileInfo(path);
            return File != null;
        }
    }

    /// <summary>The user's pick is one path read from standard input; an empty line cancels.</summary>
    public sealed class SaveFileDialog
    {
        private string path;

        /// <summary>
        /// Not applied to the path read here, unlike Silverlight, where it sets the file types the
        /// dialog offers.
        /// </summary>
        public string Filter { get; set; }
        public string DefaultExt { get; set; }

        public bool? ShowDialog()
        {
            path = Console.In.ReadLine();
            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// This stub does not check that ShowDialog returned true first. Silverlight throws an
        /// InvalidOperationException when no file was chosen.
        /// </summary>
        public Stream OpenFile()
        {
            return System.IO.File.Create(Path.HasExtension(path) ? path : path + "." + DefaultExt);
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    [ContentProperty("Child")]
    public sealed class Popup : FrameworkElement
    {
        /// <summary>
        /// Setting this shows nothing in this stub. Silverlight displays Child above the page while
        /// it is true.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(Popup), null);
        public static readonly DependencyProperty ChildProperty = DependencyProperty.Register("Child", typeof(UIElement), typeof(Popup),
            new PropertyMetadata(null, (d, e) => Adopt((UIElement)d, e.NewValue)));

        public bool IsOpen { get { return (bool)GetValue(IsOpenProperty); } set { SetValue(IsOpenProperty, value); } }
        public UIElement Child { get { return (UIElement)GetValue(ChildProperty); } set { SetValue(ChildProperty, value); } }
    }
}

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(Shape), null);
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(Shape), null);
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(Shape), new PropertyMetadata(1.0));
        public static readonly DependencyProperty StrokeDashArrayProperty = DependencyProperty.Register("StrokeDashArray", typeof(DoubleCollection), typeof(Shape), null);

        public Brush Fill { get { return (Brush)GetValue(FillProperty); } set { SetValue(FillProperty, value); } }
        public Brush Stroke { get { return (Brush)GetValue(StrokeProperty); } set { SetValue(StrokeProperty, value); } }
        public double StrokeThickness { get { return (double)GetValue(StrokeThicknessProperty); } set { SetValue(StrokeThicknessProperty, value); } }
        public DoubleCollection StrokeDashArray { get { return (DoubleCollection)GetValue(StrokeDashArrayProperty); } set { SetValue(StrokeDashArrayProperty, value); } }
    }

    public sealed class Rectangle : Shape { }
}
