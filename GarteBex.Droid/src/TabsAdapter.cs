/*
 * Builds the tab bar. The adapter shows a read-only collection of tab view models and updates as
 * that collection changes. Each holder maps the tab's section to an icon and tints the icon
 * red_light when active or white otherwise. It shows an indicator only on the active tab and runs
 * the tab's Activate command when the icon is clicked.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.AndroidX;
using DynamicData;
using DynamicData.Binding;
using GarteBex.Mobile;
using Plugin.CurrentActivity;
using AndroidX.Core.Content;
using Android.Graphics;
using Android.Content.Res;

namespace GarteBex.Droid
{
    public class TabsAdapter : ReactiveRecyclerViewAdapter<TabItemViewModel>
    {
        readonly ReadOnlyObservableCollection<TabItemViewModel> backingList;

        /// <summary>
        /// The collection is turned into a DynamicData change set for the base adapter, so inserts
        /// and removals in the list reach the RecyclerView.
        /// </summary>
        public TabsAdapter(ReadOnlyObservableCollection<TabItemViewModel> backingList)
            : base(backingList.ToObservableChangeSet())
        {
            this.backingList = backingList;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflates with attachToRoot false, because the RecyclerView attaches the item view
            // itself.
            return
                new TabItemViewHolder(
                    LayoutInflater
                        .From(parent.Context)
                        .Inflate(
                            Resource.Layout.tab_item,
                            parent,
                            false));
        }
    }

    public class TabItemViewHolder : ReactiveRecyclerViewViewHolder<TabItemViewModel>
    {
        ImageButton IconImageButton { get; set; }
        ImageView ActiveIndicatorImageView { get; set; }

        public TabItemViewHolder(View view) : base(view)
        {
            // Must run before the bindings below, which use IconImageButton and
            // ActiveIndicatorImageView.
            this.WireUpControls();

            this
                .WhenAnyValue(v => v.ViewModel.Section)
                .Select(GetIconForSection)
                .Subscribe(icon => IconImageButton.SetImageResource(icon));

            // Resolves the tint color through the current activity from CrossCurrentActivity, so
            // that activity must exist whenever Active changes.
            this
                .WhenAnyValue(v => v.ViewModel.Active)
                .Select(active => ColorStateList.ValueOf(new Color(ContextCompat.GetColor(CrossCurrentActivity.Current.Activity, active ? Resource.Color.red_light : Android.Resource.Color.White))))
                .BindTo(this, v => v.IconImageButton.ImageTintList);

            // Invisible rather than Gone keeps the indicator's space in the layout, so the tab
            // does not shift when it turns active.
            this
                .OneWayBind(
                    ViewModel,
                    vm => vm.Active,
                    v => v.ActiveIndicatorImageView.Visibility,
                    active =>
                        active
                        ? Android.Views.ViewStates.Visible
                        : Android.Views.ViewStates.Invisible);

            Observable.FromEventPattern(
                    h => IconImageButton.Click += h,
                    h => IconImageButton.Click -= h)
                .Subscribe(_ => HandleButtonClick());
        }

        /// <summary>
        /// Any section not listed throws ArgumentOutOfRangeException, with a message that joins all
        /// JobSection names.
        /// </summary>
        int GetIconForSection(JobSection section)
        {
            return section switch
            {
                JobSection.Open => Resource.Drawable.ic_info_red,
                JobSection.Pending => Resource.Drawable.ic_experience_red,
                JobSection.ReadyForExecution => Resource.Drawable.ic_contacts_red,
                JobSection.Declarable => Resource.Drawable.ic_location_red,
                JobSection.Archived => Resource.Drawable.ic_activate_red,

                _ =>
                    throw
                        new ArgumentOutOfRangeException(
                            nameof(section),
                            section,
                            $"Use {Enum.GetNames(typeof(JobSection)).Join()}")
            };
        }

        /// <summary>
        /// InvokeCommand runs Activate only when the command can execute, passing Unit because the
        /// command needs no parameter.
        /// </summary>
        void HandleButtonClick()
        {
            ViewModel.InvokeCommand(ViewModel.Activate, Unit.Default);
        }
    }
}
