// Stand-in for Akavache's JsonSerializationMixin (the package is not served here): objects kept in a blob cache
// as JSON (Newtonsoft.Json).
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using Newtonsoft.Json;

namespace Akavache
{
    public static class JsonSerializationMixin
    {
        private static JsonSerializerSettings Settings => new JsonSerializerSettings
        {
            DateTimeZoneHandling = BlobCache.ForcedDateTimeKind == DateTimeKind.Local ? DateTimeZoneHandling.Local
                : BlobCache.ForcedDateTimeKind == DateTimeKind.Utc ? DateTimeZoneHandling.Utc
                : DateTimeZoneHandling.RoundtripKind
        };

        public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value, DateTimeOffset? absoluteExpiration = null)
        {
            return blobCache.Insert(key, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, Settings)), absoluteExpiration);
        }

        /// <summary>
        /// Fails with KeyNotFoundException when the key is missing or expired.
        /// </summary>
        public static IObservable<T> GetObject<T>(this IBlobCache blobCache, string key)
        {
            return blobCache.Get(key).Select(data => JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data), Settings));
        }

        /// <summary>
        /// The stored object; when there is none (or it cannot be read as T), the created one, which is stored.
        /// </summary>
        public static IObservable<T> GetOrCreateObject<T>(this IBlobCache blobCache, string key, Func<T> fetchFunc, DateTimeOffset? absoluteExpiration = null)
        {
            return blobCache.GetObject<T>(key).Catch<T, Exception>(_ =>
            {
                var value = fetchFunc();
                return blobCache.InsertObject(key, value, absoluteExpiration).Select(__ => value);
            });
        }

        /// <summary>
        /// Emits the cached object if there is one; then, when nothing is cached or the predicate passes on the
        /// time it was stored, fetches, stores and emits the fetched object. A fetch error ends the sequence.
        /// </summary>
        public static IObservable<T> GetAndFetchLatest<T>(this IBlobCache blobCache, string key, Func<IObservable<T>> fetchFunc, Func<DateTimeOffset, bool> fetchPredicate = null, DateTimeOffset? absoluteExpiration = null)
        {
            var fetch = blobCache.GetCreatedAt(key)
                .Where(createdAt => createdAt == null || fetchPredicate == null || fetchPredicate(createdAt.Value))
                .SelectMany(_ => fetchFunc())
                .SelectMany(value => blobCache.InsertObject(key, value, absoluteExpiration).Select(__ => value));

            var cached = blobCache.GetObject<T>(key).Catch<T, Exception>(_ => Observable.Empty<T>());

            return cached.Concat(fetch).Multicast(new ReplaySubject<T>()).RefCount();
        }
    }
}
