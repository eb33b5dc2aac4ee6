// Stand-in for the AndHUD library: shows each HUD as a dialog on the given context and records what it was asked to show.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace AndroidHUD
{
    public enum MaskType
    {
        None = 1,
        Clear,
        Black
    }

    /// <summary>One HUD request: Kind is Show, Toast, Error or Success.</summary>
    public class HudRequest
    {
        public string Kind { get; set; }
        public Context Context { get; set; }
        public string Status { get; set; }
        public int Progress { get; set; } = -1;
        public MaskType MaskType { get; set; }
        public TimeSpan? Timeout { get; set; }
        public bool Centered { get; set; }
    }

    public class AndHUD
    {
        public static AndHUD Shared { get; } = new AndHUD();

        private readonly object gate = new object();

        public Dialog CurrentDialog { get; private set; }

        /// <summary>Stand-in hook: every request, oldest first.</summary>
        public List<HudRequest> Requests { get; } = new List<HudRequest>();

        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black, TimeSpan? timeout = null) =>
            Open(new HudRequest { Kind = "Show", Context = context, Status = status, Progress = progress, MaskType = maskType, Timeout = timeout, Centered = true });

        public void ShowToast(Context context, string status, MaskType maskType = MaskType.Black, TimeSpan? timeout = null, bool centered = true) =>
            Open(new HudRequest { Kind = "Toast", Context = context, Status = status, MaskType = maskType, Timeout = timeout, Centered = centered });

        public void ShowError(Context context, string status = null, MaskType maskType = MaskType.Black, TimeSpan? timeout = null) =>
            Open(new HudRequest { Kind = "Error", Context = context, Status = status, MaskType = maskType, Timeout = timeout, Centered = true });

        public void ShowSuccess(Context context, string status = null, MaskType maskType = MaskType.Black, TimeSpan? timeout = null) =>
            Open(new HudRequest { Kind = "Success", Context = context, Status = status, MaskType = maskType, Timeout = timeout, Centered = true });

        public void Dismiss(Context context = null)
        {
            lock (gate)
            {
                CurrentDialog?.Dismiss();
                CurrentDialog = null;
            }
        }

        /// <summary>Replaces the HUD showing; with a timeout, the new one dismisses itself on the main loop. The app shows and
        /// dismisses from whatever thread it is on, so one call runs at a time.</summary>
        private void Open(HudRequest request)
        {
            Dialog dialog;
            lock (gate)
            {
                CurrentDialog?.Dismiss();
                dialog = CurrentDialog = new Dialog(request.Context);
                dialog.Show();
                Requests.Add(request);
            }
            if (request.Timeout is TimeSpan timeout)
                new Handler().PostDelayed(() =>
                {
                    if (CurrentDialog == dialog)
                        Dismiss(request.Context);
                }, (long)timeout.TotalMilliseconds);
        }
    }
}
