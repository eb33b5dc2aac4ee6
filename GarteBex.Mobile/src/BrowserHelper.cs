/*
 * Opens a URL in the platform browser with a toolbar matched to the theme, and turns failures into
 * user dialogs. If parsing or opening throws, a confirm dialog offers to open the link in the
 * external browser instead. Only if showing that dialog itself throws is the original error
 * logged, sent to Sentry with the URL and shown as a plain alert.
 */
using Pririrex.Dialogs;
using Sentry;
using Splat;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public static class BrowserHelper
    {
        public static async Task OpenUrl(string url, BrowserLaunchMode browserLaunchMode = BrowserLaunchMode.SystemPreferred)
        {
            try
            {
                // A relative or malformed string throws UriFormatException here, which takes the
                // same error path as a failed launch.
                var uri = new Uri(url);

                BrowserLaunchOptions browserLaunchOptions = new BrowserLaunchOptions()
                {
                    LaunchMode = browserLaunchMode,
                    TitleMode = BrowserTitleMode.Show,
                    PreferredToolbarColor = AppInfo.RequestedTheme == AppTheme.Dark ? Color.Black : Color.White,
                    PreferredControlColor = ColorExtensions.Primary
                };

                await Browser.OpenAsync(uri, browserLaunchOptions);
            }
            catch (Exception e)
            {
                try
                {
                    Dialogs.Instance.ShowConfirm(AppResources.Global_Error.FormatAppResource(), "Global_ErrorOpenUrl".Translate(url), AppResources.Global_ErrorOpenUrlExternal.FormatAppResource(), AppResources.Global_Cancel.FormatAppResource(), async (buttonType) =>
                    {
                        try
                        {
                            await Browser.OpenAsync(url, BrowserLaunchMode.External);
                        }
                        catch (Exception ex)
                        {
                            // Failures of the external launch are only logged, since the dialog is
                            // already gone by then.
                            LogHost.Default.Warn(ex, $"Error while opening URL externally: {url}");
                        }
                    }, null);
                }
                catch (Exception)
                {
                    LogHost.Default.Warn(e, $"Error while opening URL: {url}");
                    // The URL goes into a Sentry context named info so the report shows which link
                    // failed.
                    SentrySdk.CaptureException(e, (scope) =>
                    {
                        scope.Contexts["info"] = new Dictionary<string, string>
                        {
                            {"url", url }
                        };
                    });

                    Dialogs.Instance.ShowAlert(AppResources.Global_Error.FormatAppResource(), "Global_ErrorOpenUrl".Translate(url), "Ok");
                }
            }
        }
    }
}
