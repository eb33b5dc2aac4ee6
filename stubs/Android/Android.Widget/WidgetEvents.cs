// Stand-in for ReactiveUI.Events (the generated Events() extensions): a compound button's events as observables.
using System;
using System.Reactive.Linq;

namespace Android.Widget
{
    public static partial class EventExtensions
    {
        public static Rx.RxCompoundButtonEvents Events(this CompoundButton item) => new Rx.RxCompoundButtonEvents(item);
    }
}

namespace Android.Widget.Rx
{
    public partial class RxCompoundButtonEvents : Views.Rx.RxViewEvents
    {
        private readonly CompoundButton data;

        public RxCompoundButtonEvents(CompoundButton data) : base(data)
        {
            this.data = data;
        }

        public IObservable<CompoundButton.CheckedChangeEventArgs> CheckedChange =>
            Observable.FromEvent<EventHandler<CompoundButton.CheckedChangeEventArgs>, CompoundButton.CheckedChangeEventArgs>(
                h => (sender, e) => h(e), x => data.CheckedChange += x, x => data.CheckedChange -= x);
    }
}
