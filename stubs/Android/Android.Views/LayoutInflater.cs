// Stand-in for the Android platform: Android.Views.LayoutInflater. It builds views from a part's Resources/layout/*.xml,
// copied by each Android part to <output>/Resources/<AssemblyName>/layout/. A layout id is looked up in the Layout class
// of every loaded type named Resource; "@+id/x" is the field x of that part's Resource.Id; android:visibility="gone"
// hides a view.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public partial class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly Dictionary<string, Type> viewTypes = new Dictionary<string, Type>();
        private static readonly Dictionary<Assembly, Type[]> resourceClasses = new Dictionary<Assembly, Type[]>();

        internal LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var (resourceClass, path) = FindLayout(resource);
            var element = XDocument.Load(path).Root;
            var view = Create(element, resourceClass);
            // The view always gets a plain ViewGroup.LayoutParams with only width and height;
            // Android asks the root for its own kind, so weight, gravity and margins in the layout
            // are dropped here.
            if (root != null)
                view.LayoutParameters = LayoutParamsOf(element);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View Create(XElement element, Type resourceClass)
        {
            // Tags such as include, merge, fragment and view get no special handling here and fail
            // as unknown types, while Android expands them.
            var type = FindViewType(element.Name.LocalName);
            var withAttributes = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            var view = (View)(withAttributes != null
                ? withAttributes.Invoke(new object[] { Context, new XmlAttributeSet(element) })
                : Activator.CreateInstance(type, Context));

            var id = element.Attribute(AndroidNs + "id")?.Value;
            // Every prefix, @android:id/ included, is looked up in the part's Resource.Id here;
            // Android takes framework ids from Android.Resource.Id.
            if (id != null)
                view.Id = IdOf(resourceClass, id.Substring(id.IndexOf('/') + 1));
            if (element.Attribute(AndroidNs + "visibility")?.Value == "gone")
                view.Visibility = ViewStates.Gone;

            foreach (var child in element.Elements())
            {
                var childView = Create(child, resourceClass);
                childView.LayoutParameters = LayoutParamsOf(child);
                ((ViewGroup)view).AddView(childView);
            }
            return view;
        }

        private static int IdOf(Type resourceClass, string name)
        {
            var field = resourceClass.GetNestedType("Id")?.GetField(name, BindingFlags.Public | BindingFlags.Static)
                ?? throw new MissingFieldException($"{resourceClass.FullName}.Id has no field {name}.");
            return (int)field.GetValue(null);
        }

        /// <summary>
        /// A name without a dot is Android.Widget.X or Android.Views.X; a dotted one is matched case-insensitively
        /// against the loaded types' full names, after dropping a leading "com.".
        /// </summary>
        private static Type FindViewType(string name)
        {
            lock (viewTypes)
            {
                if (viewTypes.TryGetValue(name, out var known))
                    return known;
                Type type;
                if (!name.Contains('.'))
                {
                    var stubs = typeof(View).Assembly;
                    type = stubs.GetType("Android.Widget." + name) ?? stubs.GetType("Android.Views." + name);
                }
                else
                {
                    var fullName = name.StartsWith("com.") ? name.Substring(4) : name;
                    type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes)
                        .FirstOrDefault(t => string.Equals(t.FullName, fullName, StringComparison.OrdinalIgnoreCase));
                }
                // Android throws InflateException in this case.
                if (type == null || !typeof(View).IsAssignableFrom(type))
                    throw new InvalidOperationException($"Error inflating class {name}: no such view type.");
                return viewTypes[name] = type;
            }
        }

        /// <summary>The Resource class whose Layout holds the id and whose part ships that layout file.</summary>
        private static (Type ResourceClass, string Path) FindLayout(int id)
        {
            var found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(ResourceClasses)
                .SelectMany(t => t.GetNestedType("Layout").GetFields(BindingFlags.Public | BindingFlags.Static)
                    .Where(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)
                    .Select(f => (t, Path.Combine(AppContext.BaseDirectory, "Resources", t.Assembly.GetName().Name, "layout", f.Name + ".xml"))))
                .Where(c => File.Exists(c.Item2))
                .ToList();
            // Android throws Resources.NotFoundException for an unknown layout id; here it is
            // InvalidOperationException, and an id shared by several parts fails too.
            if (found.Count != 1)
                throw new InvalidOperationException(found.Count == 0
                    ? $"No layout file for the layout id 0x{id:x8}."
                    : $"The layout id 0x{id:x8} stands for several layouts: {string.Join(", ", found.Select(c => c.Item2))}.");
            return found[0];
        }

        private static Type[] ResourceClasses(Assembly assembly)
        {
            lock (resourceClasses)
            {
                if (!resourceClasses.TryGetValue(assembly, out var types))
                    resourceClasses[assembly] = types = LoadableTypes(assembly).Where(t => t.Name == "Resource" && t.GetNestedType("Layout") != null).ToArray();
                return types;
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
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
    }
}
