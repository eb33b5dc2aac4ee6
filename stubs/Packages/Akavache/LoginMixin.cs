// Stand-in for Akavache's LoginMixin and LoginInfo (the package is not served here): one stored login per host
// in the Secure cache.
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace Akavache
{
    public class LoginInfo
    {
        public LoginInfo(string username, string password)
        {
            UserName = username;
            Password = password;
        }

        public string UserName { get; }

        public string Password { get; }
    }

    public static class LoginMixin
    {
        public static IObservable<Unit> SaveLogin(this ISecureBlobCache blobCache, string user, string password, string host = "default", DateTimeOffset? absoluteExpiration = null)
        {
            return blobCache.InsertObject("login:" + host, new LoginInfo(user, password), absoluteExpiration);
        }

        /// <summary>
        /// Fails with KeyNotFoundException when no login is stored.
        /// </summary>
        public static IObservable<LoginInfo> GetLoginAsync(this ISecureBlobCache blobCache, string host = "default")
        {
            return blobCache.GetObject<LoginInfo>("login:" + host);
        }

        public static IObservable<Unit> EraseLogin(this ISecureBlobCache blobCache, string host = "default")
        {
            return blobCache.Invalidate("login:" + host);
        }
    }
}
