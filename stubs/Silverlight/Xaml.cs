// Stand-in for Silverlight's XAML loader: builds a component's elements from its XAML, embedded under its file name.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class Xaml
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static void Load(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            // The XAML is read from a manifest resource named after the file, taken from the text
            // after "component/", rather than from the application package.
            using var stream = component.GetType().Assembly.GetManifestResourceStream(path.Substring(path.IndexOf("component/") + 10));
            var names = new Dictionary<string, object>();
            Fill(component, XElement.Load(stream), names);
            if (component is FrameworkElement element) element.Names = names;
        }

        /// <summary>The presentation namespace holds System.Windows and System.Windows.Controls; clr-namespace: names one.</summary>
        private static Type TypeOf(XName name)
        {
            string ns = name.NamespaceName;
            string[] spaces = ns.StartsWith("clr-namespace:") ? new[] { ns.Substring(14).Split(';')[0] } : new[] { "System.Windows", "System.Windows.Controls" };
            return spaces.Select(space => typeof(Xaml).Assembly.GetType(space + "." + name.LocalName)).First(type => type != null);
        }

        private static object FromText(string text, Type type) => TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);

        private static void Fill(object target, XElement element, Dictionary<string, object> names)
        {
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string[] parts = attribute.Name.LocalName.Split('.');
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)target).Name = attribute.Value;
                    names[attribute.Value] = target;
                }
                else if (attribute.Name.Namespace == X || parts.Length == 2)
                {
                    // x:Class: the target is the component itself. Grid.Row and Grid.Column: nothing is laid out.
                }
                else
                {
                    var property = target.GetType().GetProperty(parts[0]);
                    // Any other markup extension, such as StaticResource, is treated as literal
                    // text here and is converted as a plain value.
                    if (!attribute.Value.StartsWith("{Binding"))
                        property.SetValue(target, FromText(attribute.Value, property.PropertyType));
                    else
                    {
                        // Only the bare {Binding} and {Binding Name} forms are parsed. A Path=,
                        // Mode= or other setting stays in the path text, where Silverlight's
                        // parser would separate it.
                        string path = attribute.Value.Trim('{', '}').Substring(7).Trim();
                        var binding = new Binding(path == "" ? null : path);
                        if (property.PropertyType == typeof(Binding)) property.SetValue(target, binding);
                        else ((FrameworkElement)target).Bindings[property] = binding;
                    }
                }
            }
            foreach (XElement child in element.Elements())
            {
                string[] parts = child.Name.LocalName.Split('.');
                if (parts.Length == 2)
                {
                    foreach (XElement item in child.Elements())
                        ((IList)target.GetType().GetProperty(parts[1]).GetValue(target)).Add(Create(item, names));
                }
                else if (target is Grid grid) grid.Children.Add((UIElement)Create(child, names));
                else ((UserControl)target).Content = (UIElement)Create(child, names);
            }
        }

        private static object Create(XElement element, Dictionary<string, object> names)
        {
            object created = Activator.CreateInstance(TypeOf(element.Name));
            Fill(created, element, names);
            return created;
        }
    }
}
