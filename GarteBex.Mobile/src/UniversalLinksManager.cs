/*
 * Turns an incoming link URL into an app action. Each change of Url goes through
 * HandleIncomingUrl, which sets Action to ShowOnboarding when the last path segment matches and to
 * null otherwise.
 */
using System;
using ReactiveUI;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public class UniversalLinksManager : ReactiveObject
    {
        private static UniversalLinksManager _instance;
        private string _url;
        private UniversalLinkAction? _action;

        public static UniversalLinksManager Instance
        {
            get
            {
                if (_instance is null)
                    _instance = new UniversalLinksManager();
                return _instance;
            }
        }

        public string Url
        {
            get => _url;
            set => this.RaiseAndSetIfChanged(ref _url, value);
        }

        public UniversalLinkAction? Action
        {
            get => _action;
            set => this.RaiseAndSetIfChanged(ref _action, value);
        }

        private UniversalLinksManager()
        {
            // WhenAnyValue also emits the current null Url, so Action starts out null.
            this.WhenAnyValue(ulm => ulm.Url).Subscribe(HandleIncomingUrl);
        }

        private void HandleIncomingUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                Action = null;
                return;
            }
            
            // Takes the text after the final slash. A URL with no slash gives -1 + 1 = 0, so the
            // whole string is compared. A trailing slash gives an empty segment, which never
            // matches.
            var last = url.Substring(url.LastIndexOf("/", StringComparison.CurrentCulture) + 1);
            if (last != "maak-je-profiel-compleet")
            {
                Action = null;
                return;
            }

            Action = UniversalLinkAction.ShowOnboarding;
        }
    }
}
