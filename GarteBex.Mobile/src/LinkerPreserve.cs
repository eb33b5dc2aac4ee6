using System;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using PhoneNumbers;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Use this class to ensure that the linker not exclude this assembly.
    /// Additionally it is important that the Akavache assembly is referenced;
    /// otherwise Akavache will not be initialized when it is used on the iPhone.
    /// </summary>
    [Preserve]
	public static class LinkerPreserve
	{
        /// <summary>
        /// Any access to this class throws, and the message is the full Akavache type name.
        /// Referencing that type keeps the Akavache SQLite assembly from being linked away on iOS.
        /// </summary>
        static LinkerPreserve()
        {
            // Force the assembly to load to ensure the static constructor for
            // Akavache is called
            throw new Exception(typeof(Akavache.Sqlite3.SqlRawPersistentBlobCache).FullName);
        }
    }
}
