/*
 * A RecyclerView adapter for notification preference rows. The base adapter tracks the rows
 * through a change set built from the read-only collection, and the same collection is kept so
 * each position's row type can be read. GetItemViewType turns that row type into the int that
 * OnCreateViewHolder uses to choose a layout. Holders for rows other than headers also flip their
 * row's Selected flag whenever they signal a selection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using AndroidX.RecyclerView.Widget;
using DynamicData;
using DynamicData.Binding;
using Android.Views;
using ReactiveUI.AndroidX;
using Splat;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class MyProfileNotificationPreferencesAdapter : ReactiveRecyclerViewAdapter<MyProfileNotificationPreferenceRowViewModel>
    {
        private readonly ReadOnlyObservableCollection<MyProfileNotificationPreferenceRowViewModel> backingList;

        public MyProfileNotificationPreferencesAdapter(ReadOnlyObservableCollection<MyProfileNotificationPreferenceRowViewModel> backingList) : base(backingList.ToObservableChangeSet())
        {
            this.backingList = backingList;
        }

        public override int GetItemViewType(int position)
        {
            // A position past the end gives null here and falls back to the
            // NotificationPreferenceBottom type.
            var item = backingList.ElementAtOrDefault(position);
            if (item != default(MyProfileNotificationPreferenceRowViewModel))
            {
                return (int)item.PreferenceRow.RowType;
            }
            return (int)NotificationPreferenceRowType.NotificationPreferenceBottom;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var inflater = LayoutInflater.From(parent.Context);
            // Section headers get their own layout and no selection handling, so tapping a header
            // changes nothing.
            switch ((NotificationPreferenceRowType)viewType)
            {
                case NotificationPreferenceRowType.SectionHeader:
                    return new NotificationPreferenceViewHolder(inflater.Inflate(Resource.Layout.ListItem_NotificationPreferenceHeader, parent, false));
                default:
                    View layout;
                    // For example, a Top row uses the parent layout and a Center row the child
                    // layout. Any type not listed, apart from the header, uses the toggle layout.
                    switch ((NotificationPreferenceRowType)viewType)
                    {
                        case NotificationPreferenceRowType.NotificationPreferenceBottom:
                            layout = inflater.Inflate(Resource.Layout.list_item_notification_locked, parent, false);
                            break;
                        case NotificationPreferenceRowType.NotificationPreferenceTop:
                            layout = inflater.Inflate(Resource.Layout.list_item_notification_parent, parent, false);
                            break;
                        case NotificationPreferenceRowType.NotificationPreferenceCenter:
                            layout = inflater.Inflate(Resource.Layout.list_item_notification_child, parent, false);
                            break;
                        default:
                            layout = inflater.Inflate(Resource.Layout.list_item_notification_toggle, parent, false);
                            break;
                    }
                    var vh = new NotificationPreferenceViewHolder(layout);
                    // ViewModel is read when the holder signals, so a recycled holder flips
                    // whichever row is bound to it at that moment.
                    vh.Selected.Subscribe(i => vh.ViewModel.Selected = !vh.ViewModel.Selected);
                    return vh;
            }
        }
    }
}
