// Stand-in for ReactiveUI's Android widget bindings: tells ReactiveUI when a widget property changes from the user's
// side (TextView.Text through TextChanged, CompoundButton.Checked through CheckedChange), so two-way Bind sees input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using Android.Text;
using Android.Widget;

namespace ReactiveUI
{
    public partial class AndroidObservableForWidgets : ICreatesObservableForProperty
    {
        /// <summary>
        /// Only TextView.Text and CompoundButton.Checked are watched here; ReactiveUI's Android
        /// class also watches widgets such as RatingBar.Rating, ProgressBar.Progress and
        /// TimePicker, so two-way bindings on those never see user changes in this stub.
        /// </summary>
        private static readonly Dictionary<(Type Type, string Property), Func<object, IObservable<object>>> dispatchTable = new Dictionary<(Type, string), Func<object, IObservable<object>>>
        {
            [(typeof(TextView), nameof(TextView.Text))] = view => Observable.FromEventPattern<TextChangedEventArgs>(h => ((TextView)view).TextChanged += h, h => ((TextView)view).TextChanged -= h),
            [(typeof(CompoundButton), nameof(CompoundButton.Checked))] = view => Observable.FromEventPattern<CompoundButton.CheckedChangeEventArgs>(h => ((CompoundButton)view).CheckedChange += h, h => ((CompoundButton)view).CheckedChange -= h),
        };

        public int GetAffinityForObject(Type type, string propertyName, bool beforeChanged = false) =>
            !beforeChanged && dispatchTable.Keys.Any(k => k.Type.IsAssignableFrom(type) && k.Property == propertyName) ? 5 : 0;

        public IObservable<IObservedChange<object, object>> GetNotificationForProperty(object sender, Expression expression, string propertyName, bool beforeChanged = false, bool suppressWarnings = false)
        {
            var changes = dispatchTable.First(k => k.Key.Type.IsAssignableFrom(sender.GetType()) && k.Key.Property == propertyName).Value;
            return changes(sender).Select(_ => (IObservedChange<object, object>)new ObservedChange<object, object>(sender, expression, default));
        }
    }
}
