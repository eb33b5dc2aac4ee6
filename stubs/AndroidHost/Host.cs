// The host that plays Android's part for the app: it creates the [Application] class and calls OnCreate, starts the
// MainLauncher activity, runs the activities' lifecycles, results and back stack and the main loop, and takes a user's
// commands (screen, tap, type, check, item, back, wait). What it shows goes to its writer as it happens.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Activity = Android.App.Activity;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.BottomSheet;
using ReactiveUI;
using Splat;

namespace AndroidHost
{
    public class Host : IActivityHost, IActivityRecreateHost, IDisposable
    {
        private const string Commands = "screen | tap ID-or-TEXT | type ID TEXT | enter ID | check ID | item ID N [VIEW] | refresh ID | scroll ID | back | wait MS | quit";

        private readonly Assembly app;
        private readonly TextWriter writer;
        private readonly StringBuilder said = new StringBuilder();
        private readonly List<Record> stack = new List<Record>();
        private readonly HashSet<PopupWindow> popupsSeen = new HashSet<PopupWindow>();
        private readonly HttpWatch httpWatch = new HttpWatch();
        private IScheduler previousScheduler;
        private int hudRequestsSeen = AndHUD.Shared.Requests.Count;

        /// <param name="writer">Where the host says what it shows as it happens (none if null).</param>
        /// <param name="app">The app's assembly; GarteBex.Droid if null.</param>
        public Host(TextWriter writer = null, Assembly app = null)
        {
            this.writer = writer ?? TextWriter.Null;
            this.app = app ?? Assembly.Load("GarteBex.Droid");
        }

        public Application Application { get; private set; }

        /// <summary>The activity in front, or null once the app has closed.</summary>
        public Activity Foreground => stack.LastOrDefault()?.Activity;

        /// <summary>The back stack, bottom first.</summary>
        public IReadOnlyList<Activity> Activities => stack.Select(r => r.Activity).ToList();

        /// <summary>How long the main loop must stay idle (with no request to the network open) before a command is done.</summary>
        public int QuietMillis { get; set; } = 250;

        /// <summary>Starts the app as Android does: ReactiveUI's Android side, the application, then the launcher activity
        /// with the launch intent (a plain launch if null). Returns what it showed.</summary>
        public string Start(Intent launch = null) => Run(() =>
        {
            previousScheduler = RxApp.MainThreadScheduler;
            new ReactiveUI.AndroidX.Registrations().Register((factory, type) => Locator.CurrentMutable.RegisterConstant(factory(), type));
            ActivityHost.Current = this;
            var applicationType = app.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            Application = (Application)Activator.CreateInstance(applicationType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
            Application.OnCreate();
            var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            launch ??= new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
            Post(() => Launch(Application, launch.SetClass(Application, launcher), -1));
        });

        /// <summary>Runs one command line and returns what it showed.</summary>
        public string Execute(string command)
        {
            var words = (command ?? string.Empty).Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var verb = words.Length > 0 ? words[0].ToLowerInvariant() : string.Empty;
            var rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            return Run(() =>
            {
                switch (verb)
                {
                    case "":
                        break;
                    case "screen":
                        Screen();
                        break;
                    case "tap":
                        Tap(rest);
                        break;
                    case "type":
                        var idAndText = rest.Split(' ', 2);
                        Type(idAndText[0], idAndText.Length > 1 ? idAndText[1] : string.Empty);
                        break;
                    case "check":
                        Check(rest);
                        break;
                    case "enter":
                        Enter(rest);
                        break;
                    case "refresh":
                        Refresh(rest);
                        break;
                    case "scroll":
                        Scroll(rest);
                        break;
                    case "item":
                        var idAndNumber = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if ((idAndNumber.Length == 2 || idAndNumber.Length == 3) && int.TryParse(idAndNumber[1], out var number))
                            Item(idAndNumber[0], number, idAndNumber.ElementAtOrDefault(2));
                        else
                            Say("item takes a list's id (or \"dialog\") and a number, and a view of the item if you like: item ID N [VIEW]");
                        break;
                    case "back":
                        Back();
                        break;
                    case "wait":
                        if (int.TryParse(rest, out var millis) && millis >= 0)
                            Looper.MainLooper.AdvanceBy(millis);
                        else
                            Say("wait takes milliseconds: wait MS");
                        break;
                    default:
                        Say($"unknown command \"{verb}\"; the commands are: {Commands}");
                        break;
                }
            });
        }

        /// <summary>Closes the app as the system does when the process ends: every activity is destroyed and every popup
        /// (a banner not yet timed out) closes.</summary>
        public void Dispose()
        {
            // When Android kills a process, OnDestroy need not run; here each activity is paused,
            // stopped and destroyed in turn, top of the stack first, and a crash in one does not
            // keep the rest from ending.
            for (var i = stack.Count - 1; i >= 0; i--)
                Try(() => Destroy(stack[i]));
            foreach (var popup in PopupWindow.ShowingPopups)
                popup.Dismiss();
            if (ActivityHost.Current == this)
                ActivityHost.Current = null;
            if (previousScheduler != null)
                RxApp.MainThreadScheduler = previousScheduler;
            httpWatch.Dispose();
        }

        void IActivityHost.StartActivity(Context from, Intent intent, int requestCode) => Post(() => Launch(from, intent, requestCode));

        void IActivityHost.Finish(Activity activity) => Post(() => Remove(activity));

        /// <summary>The activity is destroyed and a new one of its type, with its intent, takes its place.</summary>
        void IActivityRecreateHost.Recreate(Activity activity) => Post(() =>
        {
            var record = stack.FirstOrDefault(r => r.Activity == activity);
            if (record == null)
                return;
            var (index, resumed) = (stack.IndexOf(record), record.Resumed);
            Destroy(record);
            var renewed = new Record { Activity = (Activity)Activator.CreateInstance(activity.GetType()), ResultTo = record.ResultTo, RequestCode = record.RequestCode, NoHistory = record.NoHistory };
            stack.Where(r => r.ResultTo == record).ToList().ForEach(r => r.ResultTo = renewed);
            stack.Insert(index, renewed);
            // Android's Recreate saves the old activity's instance state and passes that bundle to
            // the new one's OnCreate; here the bundle is always null, so the new activity gets
            // only the old intent and no saved state.
            renewed.Activity.PerformCreate(Application, activity.Intent, null);
            renewed.Activity.PerformStart();
            if (resumed)
            {
                renewed.Activity.PerformResume();
                renewed.Resumed = true;
            }
            else
            {
                Stop(renewed);
            }
        });

        private string Run(Action action)
        {
            said.Clear();
            // Work that arrived between commands (answers, timers on other threads) is done first, as a device's loop would have.
            Try(() => Looper.MainLooper.RunPending());
            Try(action);
            Settle();
            return said.ToString();
        }

        private void Say(string line)
        {
            said.AppendLine(line);
            writer.WriteLine(line);
            writer.Flush();
        }

        private void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Say("[crash] " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
            }
        }

        private static void Post(Action action) => new Handler(Looper.MainLooper).Post(action);

        /// <summary>Runs the main loop until it has been idle for QuietMillis with no network request open (30 s at most),
        /// then says what HUDs and banners appeared.</summary>
        private void Settle()
        {
            var quiet = Stopwatch.StartNew();
            var total = Stopwatch.StartNew();
            while ((quiet.ElapsedMilliseconds < QuietMillis || httpWatch.InFlight > 0) && total.ElapsedMilliseconds < 30000)
            {
                var ran = 0;
                Try(() => ran = Looper.MainLooper.RunPending());
                if (ran > 0 || httpWatch.InFlight > 0)
                    quiet.Restart();
                if (ran == 0)
                    Thread.Sleep(2);
            }
            var requests = AndHUD.Shared.Requests;
            for (; hudRequestsSeen < requests.Count; hudRequestsSeen++)
                Say($"[hud] {requests[hudRequestsSeen].Kind}{(string.IsNullOrEmpty(requests[hudRequestsSeen].Status) ? "" : ": " + requests[hudRequestsSeen].Status)}");
            foreach (var popup in Popups().Where(popupsSeen.Add))
                Say("[banner] " + string.Join(" / ", Views(popup.ContentView).OfType<TextView>().Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t))));
            popupsSeen.IntersectWith(PopupWindow.ShowingPopups);
        }

        #region Activities

        private Record Top => stack.LastOrDefault();

        private void Launch(Context from, Intent intent, int requestCode)
        {
            var type = intent.ActivityType;
            if (type == null)
            {
                // Nothing in the app handles it: another app would open.
                Say($"[intent] {intent.Action} {intent.DataString}");
                return;
            }
            var attribute = type.GetCustomAttribute<ActivityAttribute>() ?? new ActivityAttribute();
            var caller = stack.FirstOrDefault(r => r.Activity == from);
            Record resultTo = null;
            var code = -1;
            if (intent.Flags.HasFlag(ActivityFlags.ForwardResult) && caller != null)
            {
                (resultTo, code) = (caller.ResultTo, caller.RequestCode);
                caller.ResultTo = null;
            }
            else if (requestCode >= 0 && caller != null)
            {
                (resultTo, code) = (caller, requestCode);
            }

            if (intent.Flags.HasFlag(ActivityFlags.NewTask) && intent.Flags.HasFlag(ActivityFlags.ClearTask))
            {
                while (stack.Count > 0)
                    Destroy(Top);
            }
            else
            {
                var existing = stack.LastOrDefault(r => r.Activity.GetType() == type);
                var singleTop = attribute.LaunchMode == LaunchMode.SingleTop || intent.Flags.HasFlag(ActivityFlags.SingleTop);
                // SingleInstance is handled here like SingleTask; Android would give such an
                // activity a task of its own, but here it shares the one stack and the activities
                // above it are destroyed.
                if (existing != null && (attribute.LaunchMode == LaunchMode.SingleTask || attribute.LaunchMode == LaunchMode.SingleInstance
                    || intent.Flags.HasFlag(ActivityFlags.ClearTop) || singleTop && existing == Top))
                {
                    while (Top != existing)
                        Destroy(Top);
                    if (existing.Resumed)
                        Pause(existing);
                    // With ClearTop, a standard launch mode and no SingleTop flag, Android
                    // finishes the existing instance and creates a new one for the intent; here
                    // the existing instance is kept and always receives the intent through
                    // OnNewIntent.
                    existing.Activity.PerformNewIntent(intent);
                    Resume(existing);
                    return;
                }
            }

            var previous = Top;
            if (previous != null && previous.Resumed)
                Pause(previous);
            var record = new Record
            {
                Activity = (Activity)Activator.CreateInstance(type),
                ResultTo = resultTo,
                RequestCode = code,
                NoHistory = attribute.NoHistory || intent.Flags.HasFlag(ActivityFlags.NoHistory)
            };
            stack.Add(record);
            record.Activity.PerformCreate(Application, intent, null);
            record.Activity.PerformStart();
            record.Activity.PerformResume();
            record.Resumed = true;
            if (previous != null && stack.Contains(previous))
            {
                Stop(previous);
                if (previous.NoHistory)
                    Remove(previous.Activity);
            }
        }

        /// <summary>Takes a finished activity off the stack; its result goes to the one that asked for it, which gets it
        /// before it resumes.</summary>
        private void Remove(Activity activity)
        {
            var record = stack.FirstOrDefault(r => r.Activity == activity);
            if (record == null)
                return;
            var wasTop = record == Top;
            if (record.Resumed)
                Pause(record);
            stack.Remove(record);
            if (record.ResultTo != null && stack.Contains(record.ResultTo))
                record.ResultTo.Results.Add((record.RequestCode, activity.ResultCode, activity.ResultData));
            if (wasTop && Top != null)
                Resume(Top);
            Destroy(record);
            if (stack.Count == 0)
                Say("(no screen left: the app has closed)");
        }

        private void Resume(Record record)
        {
            if (record.Stopped)
            {
                record.Activity.PerformStart();
                record.Stopped = false;
            }
            foreach (var (requestCode, resultCode, data) in record.Results.ToList())
                record.Activity.PerformActivityResult(requestCode, resultCode, data);
            record.Results.Clear();
            record.Activity.PerformResume();
            record.Resumed = true;
        }

        private static void Pause(Record record)
        {
            record.Resumed = false;
            record.Activity.PerformPause();
        }

        private static void Stop(Record record)
        {
            record.Stopped = true;
            record.Activity.PerformStop();
        }

        /// <summary>Ends an activity that leaves the stack; its window, and the dialogs on it, go with it.</summary>
        private void Destroy(Record record)
        {
            stack.Remove(record);
            if (record.Resumed)
                Pause(record);
            if (!record.Stopped)
                Stop(record);
            record.Activity.PerformDestroy();
            foreach (var dialog in Dialog.ShowingDialogs.Where(d => OwnerOf(d) == record.Activity))
                dialog.Dismiss();
        }

        private sealed class Record
        {
            public Activity Activity;
            public Record ResultTo;
            public int RequestCode = -1;
            public bool NoHistory;
            public bool Resumed;
            public bool Stopped;
            public readonly List<(int RequestCode, Result ResultCode, Intent Data)> Results = new List<(int, Result, Intent)>();
        }

        #endregion

        #region Commands

        /// <summary>The dialogs showing over the activity in front (or over no activity), oldest first; the HUD is not one.</summary>
        private List<Dialog> Dialogs() =>
            Dialog.ShowingDialogs.Where(d => d != AndHUD.Shared.CurrentDialog && (OwnerOf(d) == null || OwnerOf(d) == Foreground)).ToList();

        /// <summary>The popups showing in the window of the activity in front (or of no activity), oldest first.</summary>
        private List<PopupWindow> Popups() => PopupWindow.ShowingPopups.Where(p => p.Activity == null || p.Activity == Foreground).ToList();

        private static Activity OwnerOf(Dialog dialog)
        {
            for (var context = dialog.Context; context != null; context = (context as ContextWrapper)?.BaseContext)
            {
                if (context is Activity activity)
                    return activity;
            }
            return null;
        }

        private void Screen()
        {
            if (Foreground == null)
            {
                Say("(no screen: the app has closed)");
                return;
            }
            Say(Foreground.GetType().Name);
            var views = Foreground.ContentView == null ? new List<View>() : Views(Foreground.ContentView).Where(v => IdName(v) != null).ToList();
            if (views.Count == 0)
                Say("  (no views)");
            views.ForEach(v => Say("  " + Describe(v)));
            if (AndHUD.Shared.CurrentDialog?.IsShowing == true)
                Say($"hud: {AndHUD.Shared.Requests.LastOrDefault()?.Status}");
            var dialogs = Dialogs();
            for (var i = 0; i < dialogs.Count; i++)
            {
                if (dialogs[i].ContentView != null)
                {
                    // A sheet or a dialog fragment: its views, as the activity's.
                    Say($"{(dialogs[i] is BottomSheetDialog ? "sheet" : "dialog")} {FragmentOf(dialogs[i])?.GetType().Name ?? (i + 1).ToString()}");
                    foreach (var view in Views(dialogs[i].ContentView).Where(v => IdName(v) != null))
                        Say("  " + Describe(view));
                    continue;
                }
                Say($"dialog {i + 1}{Quoted(Alert(dialogs[i]).Title)}{Quoted(Alert(dialogs[i]).Message)}");
                var items = Alert(dialogs[i]).Items;
                for (var n = 0; n < items.Count; n++)
                    Say($"  {n + 1}. {items[n]}{(Alert(dialogs[i]).CheckedItem == n ? "  (checked)" : "")}");
                foreach (var which in new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral })
                {
                    var button = Alert(dialogs[i]).GetButton((int)which);
                    if (button != null)
                        Say($"  button {button.Text}");
                }
            }
            var popups = Popups();
            for (var i = 0; i < popups.Count; i++)
            {
                Say($"popup {i + 1}");
                foreach (var view in Views(popups[i].ContentView).Where(v => IdName(v) != null))
                    Say("  " + Describe(view));
            }
        }

        private void Tap(string target)
        {
            var dialog = Dialogs().LastOrDefault();
            if (AlertInFront())
            {
                var alert = Alert(dialog);
                var button = new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral }
                    .Select(w => alert.GetButton((int)w)).FirstOrDefault(b => b != null && string.Equals(b.Text, target, StringComparison.OrdinalIgnoreCase));
                if (button != null)
                {
                    button.PerformClick();
                    return;
                }
                var item = alert.Items.ToList().FindIndex(i => string.Equals(i, target, StringComparison.OrdinalIgnoreCase));
                if (item >= 0)
                {
                    alert.PerformItemClick(item);
                    return;
                }
                Say($"a dialog is in front: tap one of its buttons or items, or go back");
                return;
            }
            var idAndPhrase = target.Split(' ', 2);
            var view = Reachable(idAndPhrase[0]);
            if (view == null || view.PerformClick() || view is not TextView { TextFormatted: Android.Text.ISpanned text })
                return;
            // A text view with no click handler of its own: the touch goes to the clickable span under it.
            var span = text.GetSpans(0, text.Length(), Java.Lang.Class.FromType(typeof(Android.Text.Style.ClickableSpan)))
                .FirstOrDefault(s => idAndPhrase.Length == 1
                                     || string.Equals(text.ToString()[text.GetSpanStart(s)..text.GetSpanEnd(s)], idAndPhrase[1], StringComparison.OrdinalIgnoreCase));
            if (span != null)
                ((Android.Text.Style.ClickableSpan)span).OnClick(view);
            else if (idAndPhrase.Length > 1)
                Say($"{idAndPhrase[0]} has no link \"{idAndPhrase[1]}\"");
        }

        private void Type(string id, string text)
        {
            if (DialogBlocks())
                return;
            var view = Reachable(id);
            if (view == null)
                return;
            if (view is TextView textView)
            {
                textView.RequestFocus();
                // On a device, typing goes through the keyboard one character at a time; here the
                // whole text replaces the old text in one step, so a text watcher does not see the
                // intermediate values.
                textView.Text = text;
            }
            else if (view is DatePicker date && DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
            {
                date.UpdateDate(day.Year, day.Month - 1, day.Day);
            }
            else if (view is TimePicker time && TimeSpan.TryParseExact(text, @"h\:mm", CultureInfo.InvariantCulture, out var clock))
            {
                (time.Hour, time.Minute) = (clock.Hours, clock.Minutes);
            }
            else if (view is NumberPicker number && int.TryParse(text, out var value))
            {
                number.Value = value;
            }
            else if (view is RatingBar rating)
            {
                // A touch on the stars: the number is how many.
                if (!float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var stars))
                    Say($"{id} takes a number of stars");
                else if (!rating.PerformRate(stars))
                    Say($"{id} only shows a rating");
            }
            else
            {
                Say($"{id} takes {(view is DatePicker ? "a date: yyyy-MM-dd" : view is TimePicker ? "a time: HH:mm" : view is NumberPicker ? "a number" : "no text")}");
            }
        }

        private void Check(string id)
        {
            if (DialogBlocks())
                return;
            var view = Reachable(id);
            if (view == null)
                return;
            if (view is CompoundButton)
                view.PerformClick();
            else
                Say($"{id} is not a check box or switch");
        }

        /// <summary>Presses the keyboard's action key on a text field.</summary>
        private void Enter(string id)
        {
            if (DialogBlocks())
                return;
            var view = Reachable(id);
            if (view == null)
                return;
            if (view is TextView text)
                text.OnEditorAction(text.ImeActionId);
            else
                Say($"{id} is not a text field");
        }

        /// <summary>Pulls a swipe-to-refresh layout down.</summary>
        private void Refresh(string id)
        {
            var view = Reachable(id);
            if (view == null)
                return;
            if (view is AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout layout)
                layout.PerformRefresh();
            else
                Say($"{id} does not refresh");
        }

        /// <summary>Flings a scroll view to its end.</summary>
        private void Scroll(string id)
        {
            var view = Reachable(id);
            if (view == null)
                return;
            if (view is AndroidX.Core.Widget.NestedScrollView scrollView)
                scrollView.FullScroll((int)FocusSearchDirection.Down);
            else
                Say($"{id} does not scroll");
        }

        /// <summary>Taps item N of a list (its view, or the view of it with that id name), or child N of another view.</summary>
        private void Item(string id, int number, string child)
        {
            var dialog = Dialogs().LastOrDefault();
            if (string.Equals(id, "dialog", StringComparison.OrdinalIgnoreCase))
            {
                if (dialog == null || number < 1 || number > Alert(dialog).Items.Count)
                    Say($"no item {number} in a dialog");
                else
                    Alert(dialog).PerformItemClick(number - 1);
                return;
            }
            if (DialogBlocks())
                return;
            var list = Reachable(id);
            if (list == null)
                return;
            var items = Items(ListOf(list) ?? list);
            if (number < 1 || number > items.Count)
            {
                Say($"{id} has no item {number} ({items.Count} items)");
                return;
            }
            var item = items[number - 1];
            if (child != null)
            {
                var view = Views(item).FirstOrDefault(v => string.Equals(IdName(v), child, StringComparison.OrdinalIgnoreCase));
                if (view == null)
                    Say($"item {number} of {id} has no view \"{child}\"");
                else if (Usable(view))
                    view.PerformClick();
                return;
            }
            // A finger on the item lands on the item's view, or, when that takes no taps, on the first view in it that does.
            var target = item.HasOnClickListeners ? item : Views(item).FirstOrDefault(v => v.Enabled && (v.HasOnClickListeners || v is CompoundButton)) ?? item;
            if (Usable(target))
                target.PerformClick();
        }

        private void Back()
        {
            var dialog = Dialogs().LastOrDefault();
            if (dialog != null)
                dialog.OnBackPressed();
            else
                Foreground?.OnBackPressed();
        }

        /// <summary>Whether an alert (a dialog of buttons and items, not a sheet of views) is in front.</summary>
        private bool AlertInFront() => Dialogs().LastOrDefault() is Dialog dialog && dialog.ContentView == null;

        /// <summary>The dialog fragment showing in the dialog, or null.</summary>
        private DialogFragment FragmentOf(Dialog dialog) =>
            (Foreground as FragmentActivity)?.SupportFragmentManager.Fragments.OfType<DialogFragment>().FirstOrDefault(f => f.Dialog == dialog);

        /// <summary>The visible view with that id name on a popup, or on the sheet in front, else on the activity in front;
        /// or null (said).</summary>
        private View Find(string id)
        {
            var front = Dialogs().LastOrDefault()?.ContentView ?? Foreground?.ContentView;
            var roots = Popups().Select(p => p.ContentView).Reverse().Append(front).Where(r => r != null);
            var view = roots.SelectMany(Views).FirstOrDefault(v => string.Equals(IdName(v), id, StringComparison.OrdinalIgnoreCase));
            if (view == null)
                Say($"no view \"{id}\" on the screen");
            return view;
        }

        /// <summary>The view with that id name if a user can touch it, else null (having said why).</summary>
        private View Reachable(string id)
        {
            var view = Find(id);
            return view != null && Usable(view) ? view : null;
        }

        /// <summary>Whether a dialog in front takes the input instead (said so).</summary>
        private bool DialogBlocks()
        {
            var blocked = AlertInFront();
            if (blocked)
                Say("a dialog is in front: answer it or go back");
            return blocked;
        }

        /// <summary>Whether a user can touch it: disabled views (or views in a disabled one) take no input.</summary>
        private bool Usable(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (!v.Enabled)
                {
                    Say($"{IdName(view)} is disabled");
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region What the screen shows

        /// <summary>The view and the visible views under it, in layout order; a view that is not visible hides its children.</summary>
        private static IEnumerable<View> Views(View root)
        {
            if (root == null || root.Visibility != ViewStates.Visible)
                yield break;
            yield return root;
            if (root is ViewGroup group && ListOf(root) == null)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    foreach (var view in Views(group.GetChildAt(i)))
                        yield return view;
                }
            }
        }

        /// <summary>The list a view shows: a RecyclerView itself, or the unnamed one inside a pager; null for another view.
        /// Its items are shown under it, numbered, not among the screen's views.</summary>
        private static RecyclerView ListOf(View view) =>
            view as RecyclerView ?? (view is ViewGroup group && group.ChildCount == 1 && group.GetChildAt(0) is RecyclerView inner && inner.Id == View.NoId ? inner : null);

        private static List<View> Items(View list) =>
            list is ViewGroup group ? Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt).Where(v => v.Visibility == ViewStates.Visible).ToList() : new List<View>();

        /// <summary>The name of the view's id: the app's Resource.Id field first, then the libraries'; null for none.</summary>
        private string IdName(View view)
        {
            if (view.Id == View.NoId)
                return null;
            var appIds = app.GetTypes().FirstOrDefault(t => t.Name == "Resource")?.GetNestedType("Id");
            var name = appIds?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == view.Id)?.Name;
            if (name != null)
                return name;
            try
            {
                return view.Context.Resources.GetResourceEntryName(view.Id);
            }
            catch (Android.Content.Res.Resources.NotFoundException)
            {
                return null;
            }
        }

        private string Describe(View view)
        {
            var line = new StringBuilder($"{IdName(view),-34} {view.GetType().Name}");
            if (view is TextView text)
            {
                line.Append(Quoted(text.TransformationMethod?.GetTransformationFormatted(text.TextFormatted, text)?.ToString() ?? text.Text));
                if (string.IsNullOrEmpty(text.Text) && !string.IsNullOrEmpty(text.Hint))
                    line.Append("  hint" + Quoted(text.Hint));
            }
            if (view is Google.Android.Material.TextField.TextInputLayout layout && !string.IsNullOrEmpty(layout.Hint))
                line.Append("  hint" + Quoted(layout.Hint));
            if (view is CompoundButton button)
                line.Append(button.Checked ? "  [x]" : "  [ ]");
            if (view is DatePicker date)
                line.Append($" {date.Year:0000}-{date.Month + 1:00}-{date.DayOfMonth:00}");
            if (view is TimePicker time)
                line.Append($" {time.Hour:00}:{time.Minute:00}");
            if (view is NumberPicker number)
                line.Append($" {number.Value}");
            if (view is ImageView image && image.Source != null)
                line.Append("  image" + Quoted(image.Source));
            if (view.Background?.Name != null)
                line.Append("  background" + Quoted(view.Background.Name));
            if (view is RatingBar rating)
                line.Append($"  rating {rating.Rating.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture)}/{rating.NumStars}");
            if (!view.Enabled)
                line.Append("  (disabled)");
            if (ListOf(view) != null)
            {
                var items = Items(ListOf(view));
                line.Append($"  {items.Count} items");
                for (var n = 0; n < items.Count; n++)
                {
                    var views = Views(items[n]).Where(v => IdName(v) != null).Select(Describe).DefaultIfEmpty("(no views)");
                    line.Append($"\n    {n + 1}. " + string.Join("\n       ", views));
                }
            }
            return line.ToString();
        }

        private static string Quoted(string text) => text == null ? string.Empty : $" \"{text}\"";

        /// <summary>What both kinds of alert dialog show, read the same way.</summary>
        private static AlertView Alert(Dialog dialog)
        {
            switch (dialog)
            {
                case Android.App.AlertDialog alert:
                    return new AlertView(alert.Title, alert.Message, alert.Items, alert.CheckedItem, alert.GetButton, alert.PerformItemClick);
                case AndroidX.AppCompat.App.AlertDialog alert:
                    return new AlertView(alert.Title, alert.Message, alert.Items, alert.CheckedItem, alert.GetButton, alert.PerformItemClick);
                default:
                    return new AlertView(null, null, new string[0], -1, _ => null, _ => { });
            }
        }

        private sealed record AlertView(string Title, string Message, IReadOnlyList<string> Items, int CheckedItem, Func<int, Button> GetButton, Action<int> PerformItemClick);

        #endregion

        /// <summary>Counts the HTTP requests under way (through .NET's HttpClient diagnostics), so a command waits for their answers.</summary>
        private sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
        {
            private readonly IDisposable allListeners;
            private readonly List<IDisposable> subscriptions = new List<IDisposable>();
            private int inFlight;

            public HttpWatch()
            {
                allListeners = DiagnosticListener.AllListeners.Subscribe(this);
            }

            public int InFlight => Volatile.Read(ref inFlight);

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    lock (subscriptions) subscriptions.Add(listener.Subscribe(this));
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key == "System.Net.Http.HttpRequestOut.Start")
                    Interlocked.Increment(ref inFlight);
                else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
                    Interlocked.Decrement(ref inFlight);
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }

            public void Dispose()
            {
                allListeners.Dispose();
                lock (subscriptions) subscriptions.ForEach(s => s.Dispose());
            }
        }
    }
}
