// Stand-in for the Android platform's resource table: resource ids are the const fields of each part's generated
// Resource class (Resource.Id, Resource.String, ...); values are read from the part's Resources/values/*.xml, which
// each Android part copies to <output>/Resources/<AssemblyName>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
    internal static class ResourceTable
    {
        /// <summary>The loaded parts' Resource classes (a class named Resource with nested kinds such as Id).</summary>
        public static IEnumerable<Type> ResourceClasses() =>
            AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(LoadableTypes)
                .Where(t => t.Name == "Resource" && t.GetNestedType("Id") != null || t.Name == "Resource" && t.GetNestedType("String") != null);

        /// <summary>The parts' (Resource class, field name) pairs for an id of a kind (Id, String, Color, Attribute, ...).</summary>
        public static IEnumerable<(Type ResourceClass, string Name)> Find(string kind, int id) =>
            ResourceClasses().SelectMany(r => (r.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? new FieldInfo[0])
                .Where(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)
                .Select(f => (r, f.Name)));

        public static string NameOf(string kind, int id) => Find(kind, id).Select(p => p.Name).FirstOrDefault();

        /// <summary>The id of a named resource of a kind in the first part that has one, or 0.</summary>
        public static int IdOf(string kind, string name) =>
            ResourceClasses().Select(r => r.GetNestedType(kind)?.GetField(name, BindingFlags.Public | BindingFlags.Static))
                .Where(f => f != null && f.FieldType == typeof(int)).Select(f => (int)f.GetValue(null)).FirstOrDefault();

        /// <summary>The text of the values element (string, color, dimen ...) of that name, following "@kind/name" references.</summary>
        public static string Value(string kind, int id)
        {
            foreach (var (resourceClass, name) in Find(kind, id))
            {
                var value = Value(resourceClass, kind.ToLowerInvariant(), name);
                if (value != null)
                    return value;
            }
            throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
        }

        private static string Value(Type resourceClass, string element, string name)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", resourceClass.Assembly.GetName().Name, "values");
            if (!Directory.Exists(folder))
                return null;
            var value = Directory.GetFiles(folder, "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements(element))
                .FirstOrDefault(e => (string)e.Attribute("name") == name)?.Value;
            return value != null && value.StartsWith("@" + element + "/") ? Value(resourceClass, element, value.Substring(element.Length + 2)) : value;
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
