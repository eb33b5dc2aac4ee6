// Stand-in for ReactiveUI.AndroidX: the reactive RecyclerView adapter, which follows a change set (each add, remove,
// move, replace and clear becomes the matching Notify* call) and gives each holder the view model of its position, and
// the reactive view holder: a notifying ViewModel, and Selected, which emits the holder's position on a tap of its view.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using DynamicData;

namespace ReactiveUI.AndroidX
{
    public abstract partial class ReactiveRecyclerViewAdapter<TViewModel> : RecyclerView.Adapter
        where TViewModel : class, IReactiveObject
    {
        private readonly SourceList<TViewModel> list;
        private readonly IDisposable inner;

        protected ReactiveRecyclerViewAdapter(IObservable<IChangeSet<TViewModel>> backingList)
        {
            list = new SourceList<TViewModel>(backingList);
            inner = list.Connect().ForEachChange(UpdateBindings).Subscribe();
        }

        public override int ItemCount => list.Count;

        public override int GetItemViewType(int position) => GetItemViewType(position, GetViewModelByPosition(position));

        public virtual int GetItemViewType(int position, TViewModel viewModel) => base.GetItemViewType(position);

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) =>
            ((IViewFor)holder).ViewModel = GetViewModelByPosition(position);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
                list.Dispose();
            }
            base.Dispose(disposing);
        }

        private TViewModel GetViewModelByPosition(int position) => position >= list.Count ? null : list.Items.ElementAt(position);

        private void UpdateBindings(Change<TViewModel> change)
        {
            switch (change.Reason)
            {
                case ListChangeReason.Add:
                    NotifyItemInserted(change.Item.CurrentIndex);
                    break;
                case ListChangeReason.Remove:
                    NotifyItemRemoved(change.Item.CurrentIndex);
                    break;
                case ListChangeReason.Moved:
                    NotifyItemMoved(change.Item.PreviousIndex, change.Item.CurrentIndex);
                    break;
                case ListChangeReason.Replace:
                case ListChangeReason.Refresh:
                    NotifyItemChanged(change.Item.CurrentIndex);
                    break;
                case ListChangeReason.AddRange:
                    NotifyItemRangeInserted(change.Range.Index, change.Range.Count);
                    break;
                case ListChangeReason.RemoveRange:
                case ListChangeReason.Clear:
                    NotifyItemRangeRemoved(change.Range.Index, change.Range.Count);
                    break;
            }
        }
    }

    public partial class ReactiveRecyclerViewViewHolder<TViewModel> : RecyclerView.ViewHolder, ILayoutViewHost, IViewFor<TViewModel>, IReactiveObject
        where TViewModel : class, IReactiveObject
    {
        private TViewModel viewModel;

        protected ReactiveRecyclerViewViewHolder(View view) : base(view)
        {
            View = view;
            Selected = Observable.FromEvent<EventHandler, int>(
                eventHandler => (sender, e) => eventHandler(AdapterPosition),
                h => View.Click += h,
                h => View.Click -= h);
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        public View View { get; }

        /// <summary>The holder's position, each time its view is tapped.</summary>
        public IObservable<int> Selected { get; }

        public TViewModel ViewModel
        {
            get => viewModel;
            set => this.RaiseAndSetIfChanged(ref viewModel, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }

        void IReactiveObject.RaisePropertyChanging(PropertyChangingEventArgs args) => PropertyChanging?.Invoke(this, args);

        void IReactiveObject.RaisePropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);
    }
}
