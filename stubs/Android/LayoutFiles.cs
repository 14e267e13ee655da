// Part of the stand-in phone, written for this project: the app's resource table (its Resource class) and its layout and menu files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    /// <summary>Names and numbers of the app's resources, read from the constants of its Resource class.</summary>
    internal class ResourceTable
    {
        readonly Dictionary<string, Dictionary<string, int>> _Ids = new Dictionary<string, Dictionary<string, int>>();

        public ResourceTable(Assembly app)
        {
            var resource = app.GetTypes().First(t => t.Name == "Resource" && !t.IsNested);
            foreach (var kind in resource.GetNestedTypes())
                _Ids[kind.Name] = kind.GetFields(BindingFlags.Public | BindingFlags.Static)
                    .Where(f => f.FieldType == typeof(int)).ToDictionary(f => f.Name, f => (int)f.GetValue(null));
        }

        public int Id(string kind, string name)
        {
            if (_Ids.TryGetValue(kind, out var ids) && ids.TryGetValue(name, out var id)) return id;
            throw new PhoneException("no " + kind.ToLower() + " named " + name);
        }

        public string Name(string kind, int id)
        {
            return _Ids.TryGetValue(kind, out var ids) ? ids.FirstOrDefault(p => p.Value == id).Key : null;
        }
    }

    internal static class LayoutFiles
    {
        class Attributes : IAttributeSet
        {
            readonly XElement _Element;

            public Attributes(XElement element)
            {
                _Element = element;
            }

            public string GetAttributeValue(string namespaceUri, string name)
            {
                return _Element.Attributes().FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;
            }
        }

        static readonly Dictionary<string, Type> _ViewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public static View Inflate(Context context, int resource, Action<View, IAttributeSet> viewCreated)
        {
            var element = Load(context, "Layout", "layout", resource, ".axml");
            return Create(context, element, viewCreated);
        }

        public static void InflateMenu(Context context, int resource, Menu menu)
        {
            // Android resolves a menu title written as a resource reference to that resource's
            // text, but here the title stays exactly as written in the file.
            foreach (var item in Load(context, "Menu", "menu", resource, ".xml").Elements().Where(e => e.Name.LocalName == "item"))
                menu.Items.Add(new MenuItem
                {
                    ItemId = ResourceId(context, Value(item, "id")),
                    Title = Value(item, "title") ?? "",
                    IsVisible = Value(item, "visible") != "false"
                });
        }

        static XElement Load(Context context, string kind, string folder, int resource, string extension)
        {
            var name = context.Phone.Resources.Name(kind, resource) ?? throw new PhoneException("no " + folder + " resource " + resource);
            return XDocument.Load(Path.Combine(context.Phone.AppDirectory, "Resources", folder, name + extension)).Root;
        }

        static string Value(XElement element, string name)
        {
            return new Attributes(element).GetAttributeValue(null, name);
        }

        static int ResourceId(Context context, string reference)
        {
            return context.Phone.Resources.Id("Id", reference.Substring(reference.IndexOf('/') + 1));
        }

        static View Create(Context context, XElement element, Action<View, IAttributeSet> viewCreated)
        {
            var view = (View)Activator.CreateInstance(ViewType(element.Name.LocalName), context);
            foreach (var attribute in element.Attributes())
            {
                string value = attribute.Value;
                // Only these attributes take effect here, and text is used as written rather than
                // resolved from a resource reference; Android applies every attribute the view
                // class supports, such as padding or textSize, and this stub passes the rest only
                // to the viewCreated callback.
                switch (attribute.Name.LocalName)
                {
                    case "id": view.Id = ResourceId(context, value); break;
                    case "text": if (view is TextView textView) textView.Text = value.Replace("\\n", "\n"); break;
                    case "enabled": view.Enabled = value != "false"; break;
                    case "visibility": view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), value, true); break;
                    case "layout_width": view.LayoutParameters.Width = Dimension(value); break;
                    case "layout_height": view.LayoutParameters.Height = Dimension(value); break;
                }
            }
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Create(context, child, viewCreated));
            viewCreated?.Invoke(view, new Attributes(element));
            return view;
        }

        static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        static int Dimension(string value)
        {
            if (value == "match_parent" || value == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
            if (value == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            // Android converts a dimension by its unit, for example dp by the screen density; this
            // stub keeps only the leading digits, so "16dp" and "16px" both give 16, and "1.5dp"
            // gives 1.
            return int.Parse(new string(value.TakeWhile(char.IsDigit).ToArray()));
        }

        /// <summary>A plain name is a widget or view class; a dotted one is a full class name, any case.</summary>
        static Type ViewType(string name)
        {
            lock (_ViewTypes)
            {
                if (_ViewTypes.TryGetValue(name, out var type)) return type;
                var views = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).Where(t => typeof(View).IsAssignableFrom(t));
                type = name.Contains('.')
                    ? views.FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
                    : views.Where(t => t.Name == name).OrderBy(t => t.Namespace == "Android.Widget" || t.Namespace == "Android.Views" ? 0 : 1).FirstOrDefault();
                return _ViewTypes[name] = type ?? throw new PhoneException("no view class " + name);
            }
        }
    }
}
