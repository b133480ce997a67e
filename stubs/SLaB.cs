// Stand-in for SLaB's XAML utilities, which no registry serves, written from the project's calls:
// a collection of objects, and a serializer whose XAML XamlReader.Load reads back.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Xml.Linq;

namespace SLaB.Utilities.Xaml.Collections
{
    public class ObservableObjectCollection : ObservableCollection<object> { }
}

namespace SLaB.Utilities.Xaml.Serializer.UI
{
    /// <summary>Writes each object's locally set dependency property values and its public settable
    /// simple properties as attributes, and the objects it holds through its content property (or,
    /// for a collection, its items) as child elements. Types outside this stand-in's own namespaces
    /// get a clr-namespace xmlns.</summary>
    public class UiXamlSerializer
    {
        /// <summary>The two flags are taken as the project passes them; this stand-in writes one way.</summary>
        public UiXamlSerializer(bool includeUnsetValues, bool includeReadOnlyValues) { }

        public string Serialize(object obj)
        {
            XElement root = Write(obj);
            root.SetAttributeValue("xmlns", XamlBuilder.Presentation);
            int prefix = 0;
            foreach (XNamespace ns in root.DescendantsAndSelf().Select(e => e.Name.Namespace).Distinct().Where(n => n != XamlBuilder.Presentation).ToList())
                root.SetAttributeValue(XNamespace.Xmlns + ("p" + prefix++), ns.NamespaceName);
            return root.ToString();
        }

        private static XElement Write(object obj)
        {
            Type type = obj.GetType();
            bool stub = type.Assembly == typeof(XamlBuilder).Assembly && type.Namespace.StartsWith("System.Windows");
            XNamespace ns = stub ? XamlBuilder.Presentation
                : string.Format("clr-namespace:{0};assembly={1}", type.Namespace, type.Assembly.GetName().Name);
            XElement element = new XElement(ns + type.Name);
            DependencyObject d = obj as DependencyObject;
            if (d != null)
                foreach (var local in d.LocalValues.Where(v => IsSimple(v.Value)))
                    element.SetAttributeValue(local.Key.Name, XamlValues.ToText(local.Value));
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                bool dependency = type.GetField(property.Name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy) != null;
                object value = property.GetIndexParameters().Length == 0 && property.GetSetMethod() != null && !dependency ? property.GetValue(obj) : null;
                if (value is string || (value != null && value.GetType().IsPrimitive) || value is Enum)
                    element.SetAttributeValue(property.Name, XamlValues.ToText(value));
            }
            ContentPropertyAttribute content = type.GetCustomAttribute<ContentPropertyAttribute>();
            PropertyInfo contentProperty = content == null ? null : type.GetProperty(content.Name);
            object held = content == null ? obj as IEnumerable : contentProperty == null ? null : contentProperty.GetValue(obj);
            if (held is DependencyObject) element.Add(Write(held));
            else if (held is IEnumerable && !(held is string))
                foreach (object item in (IEnumerable)held) element.Add(Write(item));
            return element;
        }

        private static bool IsSimple(object value)
        {
            return value != null && !(value is DependencyObject) && (!(value is IEnumerable) || value is string);
        }
    }
}
