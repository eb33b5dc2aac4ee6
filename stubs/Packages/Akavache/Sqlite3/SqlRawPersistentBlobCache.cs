// Stand-in for Akavache.Sqlite3's SqlRawPersistentBlobCache (the package is not served here): the persistent
// blob cache, kept in a JSON file in the data folder instead of a SQLite database. Writes happen at the call,
// as in Akavache, so a caller that never subscribes to the result still stores or removes the entry.
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using Stubs.Packages;

namespace Akavache.Sqlite3
{
    public class SqlRawPersistentBlobCache : ISecureBlobCache
    {
        private readonly string fileName;
        private readonly object gate = new object();

        /// <param name="fileName">The file's name inside the data folder.</param>
        public SqlRawPersistentBlobCache(string fileName)
        {
            this.fileName = fileName;
        }

        public IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null)
        {
            lock (gate)
            {
                var entries = DataFolder.Load<Dictionary<string, CacheEntry>>(fileName);
                // The values are the UTF-8 JSON text that JsonSerializationMixin writes.
                entries[key] = new CacheEntry { Value = Encoding.UTF8.GetString(data), CreatedAt = DateTimeOffset.Now, ExpiresAt = absoluteExpiration };
                DataFolder.Save(fileName, entries);
            }
            return Observable.Return(Unit.Default);
        }

        public IObservable<byte[]> Get(string key)
        {
            return Observable.Defer(() =>
            {
                var entry = Find(key);
                return entry == null
                    ? Observable.Throw<byte[]>(new KeyNotFoundException($"The given key '{key}' was not present in the cache."))
                    : Observable.Return(Encoding.UTF8.GetBytes(entry.Value));
            });
        }

        public IObservable<DateTimeOffset?> GetCreatedAt(string key)
        {
            return Observable.Defer(() => Observable.Return(Find(key)?.CreatedAt));
        }

        public IObservable<Unit> Invalidate(string key)
        {
            lock (gate)
            {
                var entries = DataFolder.Load<Dictionary<string, CacheEntry>>(fileName);
                if (entries.Remove(key))
                    DataFolder.Save(fileName, entries);
            }
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// The live entry for the key, or null; an expired entry is removed.
        /// </summary>
        private CacheEntry Find(string key)
        {
            lock (gate)
            {
                var entries = DataFolder.Load<Dictionary<string, CacheEntry>>(fileName);
                if (!entries.TryGetValue(key, out var entry))
                    return null;
                if (entry.ExpiresAt.HasValue && entry.ExpiresAt.Value <= DateTimeOffset.Now)
                {
                    entries.Remove(key);
                    DataFolder.Save(fileName, entries);
                    return null;
                }
                return entry;
            }
        }

        private class CacheEntry
        {
            public string Value { get; set; }

            public DateTimeOffset CreatedAt { get; set; }

            public DateTimeOffset? ExpiresAt { get; set; }
        }
    }
}
