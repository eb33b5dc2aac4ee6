// Stand-in for Akavache (the package is not served here): the LocalMachine, UserAccount and Secure caches and
// their settings. Each cache persists as one JSON file in the data folder (GARTEBEX_DATA); the Secure one is not
// encrypted.
using System;
using System.Reactive;
using Akavache.Sqlite3;

namespace Akavache
{
    /// <summary>
    /// A key/value store of blobs, each with the time it was stored and an optional expiry.
    /// </summary>
    public interface IBlobCache
    {
        IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null);

        /// <summary>Fails with KeyNotFoundException when the key is missing or expired.</summary>
        IObservable<byte[]> Get(string key);

        /// <summary>Null when the key is missing or expired.</summary>
        IObservable<DateTimeOffset?> GetCreatedAt(string key);

        IObservable<Unit> Invalidate(string key);
    }

    public interface ISecureBlobCache : IBlobCache
    {
    }

    public static class BlobCache
    {
        public static string ApplicationName { get; set; }

        /// <summary>
        /// When set, DateTimes written to and read from the caches are converted to this kind.
        /// </summary>
        public static DateTimeKind? ForcedDateTimeKind { get; set; }

        public static IBlobCache LocalMachine { get; } = new SqlRawPersistentBlobCache("cache.localmachine.json");

        public static IBlobCache UserAccount { get; } = new SqlRawPersistentBlobCache("cache.useraccount.json");

        public static ISecureBlobCache Secure { get; } = new SqlRawPersistentBlobCache("cache.secure.json");
    }

    public static class Registrations
    {
        /// <summary>
        /// Names the application and runs the SQLite initialisation the caller passes.
        /// </summary>
        public static void Start(string applicationName, Action initSql = null)
        {
            BlobCache.ApplicationName = applicationName;
            initSql?.Invoke();
        }
    }
}
