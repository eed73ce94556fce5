// Stand-in for the phone runtime's XAML reader: builds elements from the app's XAML (embedded in
// the app assembly under its path in src/) by reflection. Attributes set properties, Owner.Prop
// calls Owner.SetProp, events join the root's handler methods, children go to Children, Content,
// or the collection or property of a property element, and x:Name registers for FindName.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class Xaml
    {
        private const string X = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static Assembly App { get { return Application.Current.GetType().Assembly; } }

        /// <summary>Creates the page that the x:Class of the XAML at uri names.</summary>
        internal static object CreatePage(Uri uri)
        {
            return Activator.CreateInstance(App.GetType((string)Read(uri.OriginalString).Attribute(XName.Get("Class", X)), true));
        }

        /// <summary>Builds "/Assembly;component/path.xaml" onto component, its x:Class.</summary>
        internal static void Load(object component, Uri uri)
        {
            string path = uri.OriginalString;
            Dictionary<string, object> names = new Dictionary<string, object>();
            if (component is FrameworkElement element)
                element.NameScope = names;
            Build(component, Read(path.Substring(path.IndexOf(";component/") + 11)), component, names);
        }

        private static XElement Read(string path)
        {
            using (Stream stream = App.GetManifestResourceStream(path.TrimStart('/')))
                return XElement.Load(stream ?? throw new FileNotFoundException("No XAML in the app at " + path));
        }

        private static void Build(object target, XElement xml, object root, Dictionary<string, object> names)
        {
            Type type = target.GetType();
            foreach (XAttribute a in xml.Attributes())
            {
                string name = a.Name.LocalName;
                if (a.IsNamespaceDeclaration || a.Name.NamespaceName == X)
                {
                    if (a.Name.NamespaceName == X && name == "Name")
                    {
                        names[a.Value] = target;
                        if (target is FrameworkElement element)
                            element.Name = a.Value;
                    }
                }
                else if (name.Contains('.'))
                {
                    string[] parts = name.Split('.');
                    XNamespace ns = a.Name.Namespace == XNamespace.None ? xml.GetDefaultNamespace() : a.Name.Namespace;
                    MethodInfo set = Resolve(ns, parts[0]).GetMethod("Set" + parts[1]);
                    set.Invoke(null, new[] { target, Value(a.Value, set.GetParameters()[1].ParameterType) });
                }
                else if (type.GetEvent(name) is EventInfo e)
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, root, a.Value));
                else
                {
                    PropertyInfo property = type.GetProperty(name) ?? throw new MissingMemberException(type.Name, name);
                    property.SetValue(target, Value(a.Value, property.PropertyType));
                }
            }
            foreach (XElement child in xml.Elements())
            {
                bool isProperty = child.Name.LocalName.Contains('.');
                PropertyInfo property = isProperty ? type.GetProperty(child.Name.LocalName.Split('.')[1]) : type.GetProperty("Children") ?? type.GetProperty("Content");
                foreach (XElement item in isProperty ? child.Elements() : new[] { child })
                {
                    object value = Create(item, root, names);
                    object current = property.GetValue(target);
                    if (current is IDictionary dictionary)
                        dictionary.Add((string)item.Attribute(XName.Get("Key", X)) ?? (string)item.Attribute(XName.Get("Name", X)), value);
                    else if (current is IList list)
                        list.Add(value);
                    else
                        property.SetValue(target, value);
                }
            }
        }

        private static object Create(XElement xml, object root, Dictionary<string, object> names)
        {
            object created = Activator.CreateInstance(Resolve(xml.Name.Namespace, xml.Name.LocalName));
            if (created is Storyboard storyboard)
                storyboard.Scope = names;
            Build(created, xml, root, names);
            return created;
        }

        /// <summary>A clr-namespace type of the app or the runtime, else the runtime's System.Windows type of that name.</summary>
        private static Type Resolve(XNamespace ns, string name)
        {
            string clrNamespace = ns.NamespaceName.StartsWith("clr-namespace:") ? ns.NamespaceName.Substring(14).Split(';')[0] : null;
            // An unprefixed name is found by type name under any System.Windows namespace, with
            // the app checked first, rather than through the XAML namespace's own mapping.
            foreach (Assembly assembly in new[] { App, typeof(Xaml).Assembly })
                foreach (Type type in assembly.GetExportedTypes())
                    if (type.Name == name && (clrNamespace != null ? type.Namespace == clrNamespace : type.Namespace.StartsWith("System.Windows")))
                        return type;
            throw new TypeLoadException("No XAML type " + ns.NamespaceName + " " + name);
        }

        /// <summary>
        /// Markup extensions such as {StaticResource} or {Binding} are not evaluated: their text is
        /// passed on as a plain value, where the phone's reader resolves them.
        /// </summary>
        private static object Value(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type.IsPrimitive)
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            // Named colours come only from this stub's Colors, which has Black, White and
            // Transparent, while the phone's reader knows many more names.
            if (type == typeof(Brush))
                return new SolidColorBrush(text.StartsWith("#") ? ParseColor(text) : (Color)typeof(Colors).GetProperty(text).GetValue(null));
            if (type == typeof(ImageSource))
                return new BitmapImage(new Uri(text, UriKind.Relative));
            return Activator.CreateInstance(type, text);
        }

        /// <summary>#AARRGGBB or #RRGGBB.</summary>
        private static Color ParseColor(string text)
        {
            uint argb = uint.Parse(text.Substring(1), NumberStyles.HexNumber);
            if (text.Length == 7)
                argb |= 0xFF000000;
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }
}
