// Shared by the stand-ins for Akavache and Xamarin.Essentials (Preferences, SecureStorage): the one folder
// where they persist, named by the environment variable GARTEBEX_DATA (read at every use), else <temp>/gartebex.
using System;
using System.IO;
using Newtonsoft.Json;

namespace Stubs.Packages
{
    internal static class DataFolder
    {
        public static string FullPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GARTEBEX_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Path.GetTempPath(), "gartebex");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static T Load<T>(string fileName) where T : new()
        {
            var file = Path.Combine(FullPath, fileName);
            // Stored text stays as written: no date-looking string is turned into a DateTime.
            var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
            return File.Exists(file) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(file), settings) ?? new T() : new T();
        }

        public static void Save<T>(string fileName, T content)
        {
            File.WriteAllText(Path.Combine(FullPath, fileName), JsonConvert.SerializeObject(content, Formatting.Indented));
        }
    }
}
