// Stand-in for ReactiveUI.Events (the generated Events() extensions): a view's events as observables.
using System;
using System.Reactive.Linq;

namespace Android.Views
{
    public static partial class EventExtensions
    {
        public static Rx.RxViewEvents Events(this View item) => new Rx.RxViewEvents(item);
    }
}

namespace Android.Views.Rx
{
    public partial class RxViewEvents
    {
        private readonly View data;

        public RxViewEvents(View data)
        {
            this.data = data;
        }

        public IObservable<EventArgs> Click =>
            Observable.FromEvent<EventHandler, EventArgs>(h => (sender, e) => h(e), x => data.Click += x, x => data.Click -= x);
    }
}
