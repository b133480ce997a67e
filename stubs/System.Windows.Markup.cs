// Stand-in for the Silverlight 5 runtime (System.Windows.Markup, System.Windows.Data): one small
// XAML reader over System.Xml. Attributes set properties converted from text; {...} markup
// extensions are left to the binding engine, which is not stood in.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public static class XamlReader
    {
        public static object Load(string xaml)
        {
            XamlBuilder builder = new XamlBuilder(null);
            object root = builder.Build(XElement.Parse(xaml), null);
            FrameworkElement fe = root as FrameworkElement;
            if (fe != null) fe.NameScope = builder.Names;
            return root;
        }
    }

    /// <summary>Builds objects from XAML elements and records their x:Name entries.</summary>
    internal sealed class XamlBuilder
    {
        internal const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string XamlNs = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        private static readonly Dictionary<string, Type> presentationTypes = typeof(XamlBuilder).Assembly.GetTypes()
            .Where(t => t.IsPublic && t.Namespace.StartsWith("System.Windows")).ToDictionary(t => t.Name);

        /// <summary>The assembly that a clr-namespace without assembly= means.</summary>
        private readonly Assembly local;
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        internal XamlBuilder(Assembly local) { this.local = local; }

        /// <summary>Reads "/Assembly;component/path" from that assembly's resources.</summary>
        internal static XElement LoadResource(Uri uri, out Assembly assembly)
        {
            string[] parts = uri.OriginalString.TrimStart('/').Split(new[] { ";component/" }, 2, StringSplitOptions.None);
            assembly = Assembly.Load(parts[0]);
            using (Stream stream = assembly.GetManifestResourceStream(parts[1]))
            {
                if (stream == null) throw new IOException("no resource " + uri);
                return XElement.Load(stream);
            }
        }

        /// <summary>Builds the element, or fills the given object (an x:Class page) from it.</summary>
        internal object Build(XElement element, object into)
        {
            object target = into ?? Activator.CreateInstance(ResolveType(element.Name));
            FrameworkTemplate template = target as FrameworkTemplate;
            if (template != null)
            {
                template.Body = element.Elements().FirstOrDefault();
                template.Local = local;
                return template;
            }
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == XName.Get("Name", XamlNs)) Names[attribute.Value] = target;
                else if (attribute.Name.Namespace != XamlNs) SetMember(target, attribute.Name.LocalName, attribute.Value, element, this);
            }
            foreach (XElement child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    AddChild(target, Build(child, null), child);
                    continue;
                }
                string property = child.Name.LocalName.Substring(dot + 1);
                object current = target.GetType().GetProperty(property, Members).GetValue(target);
                foreach (XElement value in child.Elements())
                {
                    if (current is IList) ((IList)current).Add(Build(value, null));
                    else SetMember(target, property, Build(value, null), value, this);
                }
            }
            return target;
        }

        private void AddChild(object parent, object child, XElement element)
        {
            IDictionary dictionary = parent as IDictionary;
            if (dictionary != null)
            {
                XAttribute key = element.Attribute(XName.Get("Key", XamlNs));
                dictionary[key != null ? key.Value : ((Style)child).TargetType] = child;
                return;
            }
            ContentPropertyAttribute content = parent.GetType().GetCustomAttribute<ContentPropertyAttribute>();
            if (content == null)
            {
                ((IList)parent).Add(child);
                return;
            }
            PropertyInfo property = parent.GetType().GetProperty(content.Name, Members);
            IList list = property.GetValue(parent) as IList;
            if (list != null) list.Add(child);
            else SetMember(parent, content.Name, child, element, this);
        }

        /// <summary>Sets a property, or an attached one named Owner.Property, from a value or its text.</summary>
        internal static void SetMember(object target, string name, object value, XElement context, XamlBuilder builder)
        {
            string text = value as string;
            // An attribute value that begins with a brace, such as {Binding} or {StaticResource},
            // is dropped here and the property keeps its default, whereas Silverlight's XAML
            // parser evaluates the markup extension and sets its result.
            if (text != null && text.StartsWith("{")) return;
            int dot = name.IndexOf('.');
            if (dot >= 0)
            {
                MethodInfo setter = ResolveTypeName(name.Substring(0, dot), context, builder).GetMethod("Set" + name.Substring(dot + 1));
                Type type = setter.GetParameters()[1].ParameterType;
                setter.Invoke(null, new[] { target, text != null ? Convert(text, type, null, context, builder) : value });
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(name, Members);
            // An attribute that names no property throws InvalidOperationException here, where
            // Silverlight's XamlReader reports the same case as a XamlParseException.
            if (property == null) throw new InvalidOperationException(target.GetType().Name + " has no property " + name);
            property.SetValue(target, text != null ? Convert(text, property.PropertyType, property, context, builder) : value);
        }

        private static object Convert(string text, Type type, PropertyInfo property, XElement context, XamlBuilder builder)
        {
            TypeConverterAttribute converter = property == null ? null : property.GetCustomAttribute<TypeConverterAttribute>();
            if (converter != null)
                return ((TypeConverter)Activator.CreateInstance(Type.GetType(converter.ConverterTypeName))).ConvertFrom(text);
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(object) || type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Type)) return ResolveTypeName(text, context, builder);
            if (type == typeof(Uri)) return new Uri(text, UriKind.RelativeOrAbsolute);
            if (type == typeof(FontFamily)) return new FontFamily(text);
            if (type == typeof(Brush)) return new SolidColorBrush((Color)Convert(text, typeof(Color), null, context, builder));
            if (type == typeof(TextDecorationCollection)) return typeof(TextDecorations).GetProperty(text).GetValue(null);
            double[] numbers = text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(n => double.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();
            if (type == typeof(Thickness))
                return numbers.Length == 1 ? new Thickness(numbers[0]) : new Thickness(numbers[0], numbers[1], numbers[2], numbers[3]);
            if (type == typeof(DoubleCollection))
            {
                DoubleCollection collection = new DoubleCollection();
                foreach (double number in numbers) collection.Add(number);
                return collection;
            }
            if (type == typeof(GridLength))
                return text == "Auto" ? GridLength.Auto
                    : text.EndsWith("*") ? new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star)
                    : new GridLength(numbers[0], GridUnitType.Pixel);
            if (type == typeof(Color) && text.StartsWith("#"))
            {
                uint argb = uint.Parse(text.Substring(1), NumberStyles.HexNumber);
                return Color.FromArgb(text.Length == 7 ? (byte)255 : (byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
            }
            // Named values, such as FontWeights.Bold, Colors.Gray or Cursors.SizeNWSE.
            Type names = type.Assembly.GetType(type.FullName + "s");
            // Named values resolve only through public static properties of the type whose name is
            // the target type's full name plus "s", so a color name that this stub's Colors lacks
            // falls through to ChangeType and fails, while Silverlight's parser knows the whole
            // set of named colors.
            PropertyInfo named = names == null ? null : names.GetProperty(text, BindingFlags.Public | BindingFlags.Static);
            if (named != null) return named.GetValue(null);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static Type ResolveTypeName(string qualified, XElement context, XamlBuilder builder)
        {
            int colon = qualified.IndexOf(':');
            XNamespace ns = colon < 0 ? context.GetDefaultNamespace() : context.GetNamespaceOfPrefix(qualified.Substring(0, colon));
            return builder.ResolveType(ns + qualified.Substring(colon + 1));
        }

        /// <summary>The presentation namespace means this stand-in's types; clr-namespace:N;assembly=A
        /// means N in A, or in the local assembly where A is not given.</summary>
        private Type ResolveType(XName name)
        {
            Type type = null;
            string ns = name.NamespaceName;
            if (ns == Presentation) presentationTypes.TryGetValue(name.LocalName, out type);
            else if (ns.StartsWith("clr-namespace:"))
            {
                string[] parts = ns.Substring("clr-namespace:".Length).Split(new[] { ";assembly=" }, StringSplitOptions.None);
                type = (parts.Length > 1 ? Assembly.Load(parts[1]) : local).GetType(parts[0] + "." + name.LocalName);
            }
            // An element whose type cannot be resolved throws InvalidOperationException here,
            // where Silverlight raises a XamlParseException.
            if (type == null) throw new InvalidOperationException("unknown XAML type " + name);
            return type;
        }
    }

    internal static class XamlValues
    {
        /// <summary>The name of the static property of holder that gives value, as FontWeights.Bold.</summary>
        internal static string NameIn(Type holder, object value)
        {
            PropertyInfo named = holder.GetProperties(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(p => Equals(p.GetValue(null), value));
            return named == null ? string.Empty : named.Name;
        }

        /// <summary>The text that the reader turns back into the value.</summary>
        internal static string ToText(object value)
        {
            SolidColorBrush brush = value as SolidColorBrush;
            if (brush != null) return brush.Color.ToString();
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
