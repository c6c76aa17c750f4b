// Stand-in for Silverlight's XAML reader: builds the element tree of an app's XAML file, embedded by
// WindowsPhone.targets, into the object that Application.LoadComponent is given.
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>
        /// Reads an embedded XAML file, named as in "/Settings.xaml".
        /// </summary>
        internal static XElement Read(Assembly assembly, string file)
        {
            using (var stream = assembly.GetManifestResourceStream(file.TrimStart('/')))
                return XElement.Load(stream);
        }

        internal static void Load(object component, Uri resourceLocator)
        {
            string file = resourceLocator.OriginalString.Split(";component/")[1];
            Fill(component, Read(component.GetType().Assembly, file), component);
        }

        /// <summary>
        /// Sets the element's attributes on the target (events wired to the component's methods,
        /// bindings kept for its DataContext) and adds its child elements. Attached properties,
        /// static resources and properties the target lacks are skipped.
        /// </summary>
        private static void Fill(object target, XElement element, object component)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes().Where(a => a.Name.Namespace == XNamespace.None && !a.Name.LocalName.Contains('.')))
            {
                string value = attribute.Value;
                EventInfo handler = type.GetEvent(attribute.Name.LocalName);
                PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                // Only events, bindings, enums, primitives, strings and object-typed properties
                // get a value from an attribute; others, such as a Thickness written as text, stay
                // unset here, where Silverlight's XAML parser converts them with type converters.
                if (handler != null)
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, value));
                else if (property == null || value.StartsWith("{StaticResource"))
                    continue;
                else if (value.StartsWith("{Binding"))
                {
                    // Only "{Binding}" and "{Binding Name}" with one property name are read;
                    // Silverlight's Binding also takes named settings such as Path= or Mode=,
                    // which here would end up in the path.
                    string path = value.Substring(8).TrimEnd('}').Trim();
                    ((FrameworkElement)component).Bindings.Add(context => property.SetValue(target, path == "" ? context : context.GetType().GetProperty(path).GetValue(context)));
                }
                else if (property.PropertyType.IsEnum)
                    property.SetValue(target, Enum.Parse(property.PropertyType, value));
                else if (property.PropertyType.IsPrimitive || property.PropertyType == typeof(string) || property.PropertyType == typeof(object))
                    property.SetValue(target, Convert.ChangeType(value, property.PropertyType == typeof(object) ? typeof(string) : property.PropertyType, CultureInfo.InvariantCulture));
            }
            foreach (XElement child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot >= 0)
                {
                    // A property element is used only when its property already holds a list;
                    // Silverlight also sets single-valued properties this way.
                    if (type.GetProperty(child.Name.LocalName.Substring(dot + 1))?.GetValue(target) is IList list)
                        foreach (XElement item in child.Elements())
                            list.Add(Create(item, component));
                }
                else if (target is Panel panel)
                    panel.Children.Add((FrameworkElement)Create(child, component));
                else if (target is ContentControl control)
                    control.Content = Create(child, component);
            }
        }

        /// <summary>
        /// Creates an element's object: "clr-namespace:NS" gives NS.Name, the presentation namespace
        /// System.Windows.Controls.Name or System.Windows.Name.
        /// </summary>
        private static object Create(XElement element, object component)
        {
            string name = element.Name.LocalName, ns = element.Name.NamespaceName;
            string[] candidates = ns == Presentation
                ? new[] { "System.Windows.Controls." + name, "System.Windows." + name }
                : new[] { ns.Substring("clr-namespace:".Length).Split(';')[0] + "." + name };
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => candidates.Select(c => a.GetType(c))).First(t => t != null);
            object created = Activator.CreateInstance(type);
            string xName = (string)element.Attribute(X + "Name");
            if (xName != null)
                ((FrameworkElement)component).RegisterName(xName, created);
            Fill(created, element, component);
            return created;
        }
    }
}
