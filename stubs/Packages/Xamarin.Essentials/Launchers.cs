// Stand-in for Xamarin.Essentials' Browser, Launcher, Email and Share (the served package throws on this
// platform): each prints one line to standard output saying what it would open.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public enum BrowserTitleMode
    {
        Default,
        Show,
        Hide
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }

        public BrowserTitleMode TitleMode { get; set; }

        public Color? PreferredToolbarColor { get; set; }

        public Color? PreferredControlColor { get; set; }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) =>
            OpenAsync(new Uri(uri), new BrowserLaunchOptions { LaunchMode = launchMode });

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode) =>
            OpenAsync(uri, new BrowserLaunchOptions { LaunchMode = launchMode });

        /// <summary>
        /// The options are ignored and nothing opens; the stub only prints the URI.
        /// </summary>
        public static Task OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            Console.Out.WriteLine($"[browser] {uri}");
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        /// <summary>
        /// True for any absolute URI here, where Xamarin.Essentials asks the system whether an app
        /// can open it.
        /// </summary>
        public static Task<bool> CanOpenAsync(string uri) => Task.FromResult(Uri.TryCreate(uri, UriKind.Absolute, out _));

        public static Task OpenAsync(string uri)
        {
            Console.Out.WriteLine($"[launcher] {uri}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.Out.WriteLine($"[email] to={string.Join(", ", message.To ?? new List<string>())}");
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.Out.WriteLine($"[share] {request.Text}");
            return Task.CompletedTask;
        }
    }
}
