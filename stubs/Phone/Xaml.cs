// Stand-in for the phone runtime's XAML reader, behind Application.LoadComponent: elements from their xmlns,
// attributes set as properties, {Binding} and {StaticResource}, x:Key, x:Name and events by name.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Builds objects from an embedded XAML resource. Load finds the assembly and resource from the
    /// pack path, and Fill walks each element's attributes and children, calling Create for every
    /// child object. Bindings are collected during the walk and refreshed only once the whole tree
    /// exists. Unlike the runtime's reader, which throws on an attribute it cannot resolve, this
    /// one skips it.
    /// </summary>
    internal static class Xaml
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] Presentation = { "System.Windows.Controls", "System.Windows" };

        /// <summary>
        /// Reads "/Assembly;component/Path.xaml" into the component, then sets its bindings, parents first.
        /// </summary>
        internal static void Load(object component, Uri uri)
        {
            var parts = uri.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            var assembly = Assembly.Load(parts[0]);
            foreach (var reference in assembly.GetReferencedAssemblies()) Assembly.Load(reference);
            var bindings = new List<BindingExpression>();
            using (var stream = assembly.GetManifestResourceStream(parts[1]))
                Fill(component, XElement.Load(stream), component, bindings);
            foreach (var binding in bindings) binding.Refresh();
        }

        /// <summary>
        /// The x:Class of the page that an app's path such as /Views/AddPage.xaml names.
        /// </summary>
        internal static Type PageType(Assembly assembly, string path)
        {
            using (var stream = assembly.GetManifestResourceStream(path.Split('?')[0].TrimStart('/')))
                return stream == null ? null : assembly.GetType((string)XElement.Load(stream).Attribute(X + "Class"));
        }

        /// <summary>
        /// The element and what it holds, in document order; shown only, just a pivot's selected item.
        /// </summary>
        internal static IEnumerable<object> Tree(object element, bool shownOnly = false)
        {
            yield return element;
            var pivot = shownOnly ? element as Microsoft.Phone.Controls.Pivot : null;
            IEnumerable children = pivot != null ? pivot.Items.Skip(pivot.SelectedIndex).Take(1)
                : element is Panel ? ((Panel)element).Children
                : element is ItemsControl ? ((ItemsControl)element).Items
                : element is ContentControl && ((ContentControl)element).Content is UIElement ? new[] { ((ContentControl)element).Content }
                : new object[0];
            foreach (var child in children)
                foreach (var e in Tree(child, shownOnly)) yield return e;
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return value.ToString();
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static void Fill(object target, XElement element, object component, List<BindingExpression> bindings)
        {
            foreach (var attribute in element.Attributes())
            {
                var name = attribute.Name.LocalName;
                // Dotted attributes such as Grid.Row are dropped here, whereas the platform's
                // reader applies them as attached properties.
                if (attribute.IsNamespaceDeclaration || name.Contains('.')) continue;
                if (attribute.Name.Namespace == X)
                {
                    if (name == "Name") ((FrameworkElement)target).Name = attribute.Value;
                    continue;
                }
                var ev = target.GetType().GetEvent(name);
                if (ev != null)
                {
                    var handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, component, handler));
                    continue;
                }
                var property = target.GetType().GetProperty(name);
                // Layout and look, which no stand-in member holds, are skipped.
                if (property == null) continue;
                if (attribute.Value.StartsWith("{Binding"))
                    bindings.Add(Binding((FrameworkElement)target, property, attribute.Value));
                else
                    property.SetValue(target, Convert(Value(attribute.Value), property.PropertyType));
            }
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    var property = target.GetType().GetProperty(child.Name.LocalName.Split('.')[1]);
                    var holder = property.GetValue(target);
                    foreach (var item in child.Elements())
                    {
                        var value = Create(item, component, bindings);
                        if (holder is IDictionary) ((IDictionary)holder).Add((string)item.Attribute(X + "Key"), value);
                        else if (holder is IList) ((IList)holder).Add(value);
                        else property.SetValue(target, value);
                    }
                    continue;
                }
                var content = Create(child, component, bindings);
                if (content is FrameworkElement) ((FrameworkElement)content).Parent = target as FrameworkElement;
                if (target is Panel) ((Panel)target).Children.Add((UIElement)content);
                else if (target is ItemsControl) ((ItemsControl)target).Items.Add(content);
                else ((ContentControl)target).Content = content;
            }
        }

        private static object Create(XElement element, object component, List<BindingExpression> bindings)
        {
            var ns = element.Name.NamespaceName;
            var namespaces = ns.StartsWith("clr-namespace:") ? new[] { ns.Substring(14).Split(';')[0] } : Presentation;
            var type = (from n in namespaces
                        from a in AppDomain.CurrentDomain.GetAssemblies()
                        let t = a.GetType(n + "." + element.Name.LocalName)
                        where t != null
                        select t).First();
            var created = Activator.CreateInstance(type);
            Fill(created, element, component, bindings);
            return created;
        }

        /// <summary>
        /// {StaticResource Key} from the app's resources; any other text as it stands.
        /// </summary>
        private static object Value(string text)
        {
            // Only the application's resource dictionary is searched; the platform looks in the
            // element's own resources and its ancestors' resources first.
            return text.StartsWith("{StaticResource ") ? Application.Current.Resources[text.Substring(16).TrimEnd('}').Trim()] : text;
        }

        /// <summary>
        /// {Binding Path[, Mode=TwoWay][, Source={StaticResource Key}]}, Path also as Path=.
        /// </summary>
        private static BindingExpression Binding(FrameworkElement target, PropertyInfo property, string text)
        {
            string path = "";
            object source = null;
            var twoWay = false;
            foreach (var part in text.Substring(8, text.Length - 9).Split(',').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                if (part.StartsWith("Path=")) path = part.Substring(5);
                else if (part.StartsWith("Mode=")) twoWay = part == "Mode=TwoWay";
                else if (part.StartsWith("Source=")) source = Value(part.Substring(7));
                else path = part;
            }
            return new BindingExpression(target, property, path, source, twoWay);
        }
    }
}
