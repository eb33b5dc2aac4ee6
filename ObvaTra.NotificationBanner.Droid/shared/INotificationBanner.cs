/*
 * The contract a banner implements: Show and Dismiss, an AutoDismiss switch, and subjects that
 * emit Unit for each appear and disappear stage and for taps and swipes.
 */
using System.Reactive;
using System.Reactive.Subjects;

namespace ObvaTra.NotificationBanner
{
    public interface INotificationBanner
    {
        bool AutoDismiss { get; set; }
        Subject<Unit> WillAppear { get; }
        Subject<Unit> DidAppear { get; }
        Subject<Unit> WillDisappear { get; }
        Subject<Unit> DidDisappear { get; }
        Subject<Unit> OnTap { get; }
        Subject<Unit> OnSwipe { get; }
        void Show(float elevation = 4f, int margin = 16);
        void Dismiss();
    }
}
