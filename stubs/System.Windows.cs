// Stand-in for the Silverlight 5 runtime (System.Windows): dependency properties, elements,
// styles and the host's start. No drawing, layout or binding engine.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    /// <summary>
    /// Carries no OriginalSource, unlike Silverlight's RoutedEventArgs, so handlers here cannot
    /// tell which element first raised the event.
    /// </summary>
    public class RoutedEventArgs : EventArgs { }

    public sealed class DependencyPropertyChangedEventArgs
    {
        internal DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            Property = property; OldValue = oldValue; NewValue = newValue;
        }
        public DependencyProperty Property { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) : this(defaultValue, null) { }
        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback) : this(null, propertyChangedCallback) { }
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue; PropertyChangedCallback = propertyChangedCallback;
        }
        public object DefaultValue { get; }
        public PropertyChangedCallback PropertyChangedCallback { get; }
    }

    public sealed class DependencyProperty
    {
        public static readonly object UnsetValue = new object();
        internal string Name;
        internal Type PropertyType, OwnerType;
        internal PropertyMetadata Metadata;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty { Name = name, PropertyType = propertyType, OwnerType = ownerType, Metadata = typeMetadata };
        }

        internal object DefaultValue
        {
            get
            {
                object value = Metadata == null ? null : Metadata.DefaultValue;
                return value == null && PropertyType.IsValueType ? Activator.CreateInstance(PropertyType) : value;
            }
        }
    }

    public class DependencyObject
    {
        internal readonly Dictionary<DependencyProperty, object> LocalValues = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return LocalValues.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            bool fits = value == null
                ? !dp.PropertyType.IsValueType || Nullable.GetUnderlyingType(dp.PropertyType) != null
                : dp.PropertyType.IsInstanceOfType(value);
            if (!fits)
                throw new ArgumentException(string.Format("{0} is not a valid value for {1} ({2})", value, dp.Name, dp.PropertyType.Name));
            object old = GetValue(dp);
            LocalValues[dp] = value;
            if (!Equals(old, value) && dp.Metadata != null && dp.Metadata.PropertyChangedCallback != null)
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(dp, old, value));
        }
    }

    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextAlignment { Center, Left, Right, Justify }
    public enum GridUnitType { Auto, Pixel, Star }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public static GridLength Auto { get { return new GridLength(1, GridUnitType.Auto); } }
    }

    public readonly record struct FontWeight
    {
        internal int Weight { get; init; }
        public override string ToString() { return XamlValues.NameIn(typeof(FontWeights), this); }
    }

    public static class FontWeights
    {
        public static FontWeight Normal { get { return new FontWeight { Weight = 400 }; } }
        public static FontWeight Bold { get { return new FontWeight { Weight = 700 }; } }
    }

    public readonly record struct FontStyle
    {
        internal int Style { get; init; }
        public override string ToString() { return XamlValues.NameIn(typeof(FontStyles), this); }
    }

    public static class FontStyles
    {
        public static FontStyle Normal { get { return new FontStyle { Style = 0 }; } }
        public static FontStyle Italic { get { return new FontStyle { Style = 2 }; } }
    }

    /// <summary>A set of text decorations; TextDecorations hands out one instance per kind.</summary>
    public sealed class TextDecorationCollection
    {
        private readonly string name;
        internal TextDecorationCollection(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public static class TextDecorations
    {
        private static readonly TextDecorationCollection underline = new TextDecorationCollection("Underline");
        public static TextDecorationCollection Underline { get { return underline; } }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplatePartAttribute : Attribute
    {
        public string Name { get; set; }
        public Type Type { get; set; }
    }

    public class UIElement : DependencyObject
    {
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), null);

        public Visibility Visibility { get { return (Visibility)GetValue(VisibilityProperty); } set { SetValue(VisibilityProperty, value); } }

        /// <summary>The element that holds this one: a panel, border, content or templated control.</summary>
        internal UIElement VisualParent;

        /// <summary>The elements this one holds, walked by the host's start.</summary>
        internal virtual IEnumerable<UIElement> VisualChildren { get { return Enumerable.Empty<UIElement>(); } }

        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseEventHandler MouseMove;

        internal void RaiseMouse(MouseDevice.Kind kind, MouseButtonEventArgs e)
        {
            switch (kind)
            {
                case MouseDevice.Kind.Down: if (MouseLeftButtonDown != null) MouseLeftButtonDown(this, e); break;
                case MouseDevice.Kind.Up: if (MouseLeftButtonUp != null) MouseLeftButtonUp(this, e); break;
                default: if (MouseMove != null) MouseMove(this, e); break;
            }
        }

        /// <summary>
        /// Always takes the capture and returns true, even when another element already holds it,
        /// whereas Silverlight's CaptureMouse can return false and leave the capture as it was.
        /// </summary>
        public bool CaptureMouse() { MouseDevice.Captured = this; return true; }

        public void ReleaseMouseCapture()
        {
            if (MouseDevice.Captured == this) MouseDevice.Captured = null;
        }

        internal static void Adopt(UIElement parent, object child)
        {
            UIElement element = child as UIElement;
            if (element != null) element.VisualParent = parent;
        }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty HeightProperty = DependencyProperty.Register("Height", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty MaxHeightProperty = DependencyProperty.Register("MaxHeight", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.PositiveInfinity));
        public static readonly DependencyProperty MinWidthProperty = DependencyProperty.Register("MinWidth", typeof(double), typeof(FrameworkElement), null);
        public static readonly DependencyProperty MarginProperty = DependencyProperty.Register("Margin", typeof(Thickness), typeof(FrameworkElement), null);
        public static readonly DependencyProperty HorizontalAlignmentProperty = DependencyProperty.Register("HorizontalAlignment", typeof(HorizontalAlignment), typeof(FrameworkElement), new PropertyMetadata(HorizontalAlignment.Stretch));
        public static readonly DependencyProperty VerticalAlignmentProperty = DependencyProperty.Register("VerticalAlignment", typeof(VerticalAlignment), typeof(FrameworkElement), new PropertyMetadata(VerticalAlignment.Stretch));
        public static readonly DependencyProperty CursorProperty = DependencyProperty.Register("Cursor", typeof(Cursor), typeof(FrameworkElement), null);

        public double Width { get { return (double)GetValue(WidthProperty); } set { SetValue(WidthProperty, value); } }
        public double Height { get { return (double)GetValue(HeightProperty); } set { SetValue(HeightProperty, value); } }
        public double MaxHeight { get { return (double)GetValue(MaxHeightProperty); } set { SetValue(MaxHeightProperty, value); } }
        public double MinWidth { get { return (double)GetValue(MinWidthProperty); } set { SetValue(MinWidthProperty, value); } }
        public Thickness Margin { get { return (Thickness)GetValue(MarginProperty); } set { SetValue(MarginProperty, value); } }
        public HorizontalAlignment HorizontalAlignment { get { return (HorizontalAlignment)GetValue(HorizontalAlignmentProperty); } set { SetValue(HorizontalAlignmentProperty, value); } }
        public VerticalAlignment VerticalAlignment { get { return (VerticalAlignment)GetValue(VerticalAlignmentProperty); } set { SetValue(VerticalAlignmentProperty, value); } }
        public Cursor Cursor { get { return (Cursor)GetValue(CursorProperty); } set { SetValue(CursorProperty, value); } }

        /// <summary>No layout runs here, so the actual size is the size set, else 0.</summary>
        public double ActualWidth { get { return double.IsNaN(Width) ? 0 : Width; } }
        public double ActualHeight { get { return double.IsNaN(Height) ? 0 : Height; } }

        public event RoutedEventHandler Loaded;

        internal void RaiseLoaded()
        {
            if (Loaded != null) Loaded(this, new RoutedEventArgs());
        }

        /// <summary>The x:Name entries of the XAML this element was loaded from, if it is such a root.</summary>
        internal Dictionary<string, object> NameScope;

        public object FindName(string name)
        {
            for (UIElement e = this; e != null; e = e.VisualParent)
            {
                FrameworkElement fe = e as FrameworkElement;
                object found;
                if (fe != null && fe.NameScope != null)
                    return fe.NameScope.TryGetValue(name, out found) ? found : null;
            }
            return null;
        }

        /// <summary>
        /// Does nothing here because no layout runs, whereas in Silverlight this call runs a
        /// measure and arrange pass before it returns.
        /// </summary>
        public void UpdateLayout() { }
    }

    public class Application
    {
        private static Application current;
        private UIElement rootVisual;

        public static Application Current
        {
            get { return current ?? (current = new Application()); }
        }

        /// <summary>Making an element the root visual applies templates and raises Loaded down its tree,
        /// as the plug-in's first layout does.</summary>
        public UIElement RootVisual
        {
            get { return rootVisual; }
            set { rootVisual = value; Start(value); }
        }

        /// <summary>
        /// Loaded is raised within the RootVisual setter's own call, parent before children, after
        /// each Control applies its template. The element list is copied with ToList before the
        /// walk, so a handler or template that changes an element's children does not disturb the
        /// enumeration.
        /// </summary>
        private static void Start(UIElement element)
        {
            Control control = element as Control;
            if (control != null) control.ApplyTemplate();
            FrameworkElement fe = element as FrameworkElement;
            if (fe != null) fe.RaiseLoaded();
            foreach (UIElement child in element.VisualChildren.ToList())
                Start(child);
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Assembly assembly;
            Xml.Linq.XElement root = XamlBuilder.LoadResource(resourceLocator, out assembly);
            XamlBuilder builder = new XamlBuilder(assembly);
            builder.Build(root, component);
            FrameworkElement fe = component as FrameworkElement;
            if (fe != null) fe.NameScope = builder.Names;
        }
    }

    [ContentProperty("Setters")]
    public sealed class Style
    {
        public Type TargetType { get; set; }
        public List<Setter> Setters { get; } = new List<Setter>();

        internal void Apply(FrameworkElement target)
        {
            foreach (Setter setter in Setters)
                XamlBuilder.SetMember(target, setter.Property, setter.Value, null, null);
        }
    }

    /// <summary>A style's setter; Property names a property of the style's target type.</summary>
    public sealed class Setter
    {
        public string Property { get; set; }
        public object Value { get; set; }
    }

    public sealed class ResourceDictionary : Dictionary<object, object>
    {
    }

    /// <summary>Keeps its XAML and builds a fresh tree each time it is applied.</summary>
    public abstract class FrameworkTemplate
    {
        internal Xml.Linq.XElement Body;
        internal Assembly Local;
    }

    public sealed class DataTemplate : FrameworkTemplate { }
}
