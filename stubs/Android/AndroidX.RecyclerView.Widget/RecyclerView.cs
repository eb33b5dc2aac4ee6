// Stand-in for AndroidX RecyclerView: a list view that asks its adapter for a holder per item, binds it and keeps the
// items' views as its children in adapter order. Nothing is measured or scrolled off screen here: every item is laid
// out, at once, when the adapter or the layout manager is set and on each of the adapter's Notify* calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public const int NoPosition = -1;

        private readonly List<ViewHolder> holders = new List<ViewHolder>();
        private readonly List<ItemDecoration> decorations = new List<ItemDecoration>();
        private Adapter adapter;
        private LayoutManager layoutManager;
        private ItemAnimator itemAnimator;

        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
        {
        }

        public Adapter GetAdapter() => adapter;

        /// <summary>Drops the holders of the old adapter and lays out every item of the new one.</summary>
        public void SetAdapter(Adapter adapter)
        {
            this.adapter?.Detach(this);
            this.adapter = adapter;
            adapter?.Attach(this);
            LayOutAgain();
        }

        public LayoutManager GetLayoutManager() => layoutManager;

        public void SetLayoutManager(LayoutManager layout)
        {
            layoutManager = layout;
            if (layout != null)
                layout.RecyclerView = this;
            LayOutAgain();
        }

        /// <summary>Items appear and go at once here; the animator is only kept.</summary>
        public void SetItemAnimator(ItemAnimator animator) => itemAnimator = animator;

        public void AddItemDecoration(ItemDecoration decor) => decorations.Add(decor);

        public bool NestedScrollingEnabled { get; set; } = true;

        /// <summary>Every item is on the screen here, so there is nothing to scroll to.</summary>
        public void ScrollToPosition(int position)
        {
        }

        public void SmoothScrollToPosition(int position)
        {
        }

        public int GetChildAdapterPosition(View child) => holders.FirstOrDefault(h => h.ItemView == child)?.AdapterPosition ?? NoPosition;

        /// <summary>As on Android, a list without a layout manager lays out nothing.</summary>
        private void LayOutAgain()
        {
            holders.Clear();
            RemoveAllViews();
            if (adapter != null)
                InsertItems(0, adapter.ItemCount);
        }

        /// <summary>Creates and binds the holders of the items now at [start, start + count), and moves the later ones down;
        /// as on Android, where the next layout pass takes the adapter's item count, an insert that the list already shows
        /// (told after the adapter was set with the item in it) adds nothing.</summary>
        internal void InsertItems(int start, int count)
        {
            if (layoutManager == null)
                return;
            count = Math.Min(count, adapter.ItemCount - holders.Count);
            start = Math.Min(Math.Max(start, 0), holders.Count);
            for (var position = start; position < start + count; position++)
            {
                var holder = Create(position);
                holders.Insert(position, holder);
                AddView(holder.ItemView, position);
                Bind(holder, position);
            }
            Renumber();
        }

        /// <summary>Drops the holders of [start, start + count); a start before the first item counts from the first (a
        /// cleared change set reports its range at -1).</summary>
        internal void RemoveItems(int start, int count)
        {
            start = Math.Max(start, 0);
            for (var i = 0; i < count && start < holders.Count; i++)
            {
                RemoveView(holders[start].ItemView);
                holders[start].position = NoPosition;
                holders.RemoveAt(start);
            }
            Renumber();
        }

        /// <summary>Binds the items again; one whose view type changed gets a new holder.</summary>
        internal void ChangeItems(int start, int count)
        {
            for (var position = Math.Max(start, 0); position < start + count && position < holders.Count; position++)
            {
                if (holders[position].ItemViewType != adapter.GetItemViewType(position))
                {
                    RemoveItems(position, 1);
                    InsertItems(position, 1);
                }
                else
                {
                    Bind(holders[position], position);
                }
            }
            OnItemsLaidOut();
        }

        internal void MoveItem(int from, int to)
        {
            if (from < 0 || from >= holders.Count || to < 0 || to >= holders.Count)
                return;
            var holder = holders[from];
            holders.RemoveAt(from);
            holders.Insert(to, holder);
            RemoveView(holder.ItemView);
            AddView(holder.ItemView, to);
            Renumber();
        }

        /// <summary>Everything may have changed: the holders are bound again, and made or dropped to match the item count.</summary>
        internal void ChangeAll()
        {
            if (layoutManager == null)
                return;
            var count = adapter.ItemCount;
            if (holders.Count > count)
                RemoveItems(count, holders.Count - count);
            ChangeItems(0, holders.Count);
            InsertItems(holders.Count, count - holders.Count);
        }

        private ViewHolder Create(int position)
        {
            var viewType = adapter.GetItemViewType(position);
            var holder = adapter.OnCreateViewHolder(this, viewType);
            holder.ItemViewType = viewType;
            // As RecyclerView does: an item without layout params gets the layout manager's, and foreign ones are converted.
            var lp = holder.ItemView.LayoutParameters;
            if (lp == null)
                holder.ItemView.LayoutParameters = layoutManager.GenerateDefaultLayoutParams();
            else if (!(lp is LayoutParams own && layoutManager.CheckLayoutParams(own)))
                holder.ItemView.LayoutParameters = layoutManager.GenerateLayoutParams(lp);
            return holder;
        }

        private void Bind(ViewHolder holder, int position)
        {
            holder.position = position;
            adapter.OnBindViewHolder(holder, position);
        }

        private void Renumber()
        {
            for (var i = 0; i < holders.Count; i++)
                holders[i].position = i;
            OnItemsLaidOut();
        }

        /// <summary>Called after the items were laid out again (ViewPager2 places its pages here).</summary>
        internal Action ItemsLaidOut;

        private void OnItemsLaidOut() => ItemsLaidOut?.Invoke();

        public abstract partial class Adapter : Java.Lang.Object
        {
            private readonly List<RecyclerView> recyclerViews = new List<RecyclerView>();

            protected Adapter()
            {
            }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer)
            {
            }

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => NoPosition;

            internal void Attach(RecyclerView view) => recyclerViews.Add(view);

            internal void Detach(RecyclerView view) => recyclerViews.Remove(view);

            public void NotifyDataSetChanged() => recyclerViews.ToList().ForEach(v => v.ChangeAll());

            public void NotifyItemChanged(int position) => NotifyItemRangeChanged(position, 1);

            public void NotifyItemRangeChanged(int positionStart, int itemCount) => recyclerViews.ToList().ForEach(v => v.ChangeItems(positionStart, itemCount));

            public void NotifyItemInserted(int position) => NotifyItemRangeInserted(position, 1);

            public void NotifyItemRangeInserted(int positionStart, int itemCount) => recyclerViews.ToList().ForEach(v => v.InsertItems(positionStart, itemCount));

            public void NotifyItemRemoved(int position) => NotifyItemRangeRemoved(position, 1);

            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => recyclerViews.ToList().ForEach(v => v.RemoveItems(positionStart, itemCount));

            public void NotifyItemMoved(int fromPosition, int toPosition) => recyclerViews.ToList().ForEach(v => v.MoveItem(fromPosition, toPosition));
        }

        public abstract partial class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentException("itemView may not be null");
            }

            public View ItemView { get; set; }

            public int ItemViewType { get; internal set; }

            /// <summary>The item's position in the adapter, or NoPosition once it is no longer in the list.</summary>
            internal int position = NoPosition;

            public int AdapterPosition => position;

            public int BindingAdapterPosition => position;

            public int AbsoluteAdapterPosition => position;

            public int LayoutPosition => position;
        }

        public partial class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(WrapContent, WrapContent)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source.Width, source.Height)
            {
            }
        }

        public abstract partial class LayoutManager : Java.Lang.Object
        {
            protected LayoutManager()
            {
            }

            protected LayoutManager(IntPtr javaReference, JniHandleOwnership transfer)
            {
            }

            internal RecyclerView RecyclerView { get; set; }

            public abstract LayoutParams GenerateDefaultLayoutParams();

            public virtual LayoutParams GenerateLayoutParams(Context c, IAttributeSet attrs) => new LayoutParams(c, attrs);

            public virtual LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams lp) => new LayoutParams(lp);

            public virtual bool CheckLayoutParams(LayoutParams lp) => lp != null;

            public virtual bool CanScrollHorizontally() => false;

            public virtual bool CanScrollVertically() => false;

            public virtual bool SupportsPredictiveItemAnimations() => false;

            /// <summary>Nothing is measured here, so the list has no size.</summary>
            public int Width => 0;

            public int Height => 0;

            public int PaddingLeft => RecyclerView?.PaddingLeft ?? 0;

            public int PaddingTop => RecyclerView?.PaddingTop ?? 0;

            public int PaddingRight => RecyclerView?.PaddingRight ?? 0;

            public int PaddingBottom => RecyclerView?.PaddingBottom ?? 0;

            /// <summary>The item count of the list's adapter.</summary>
            public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;
        }

        public abstract partial class ItemAnimator : Java.Lang.Object
        {
        }

        public abstract partial class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
            {
            }
        }

        public partial class State : Java.Lang.Object
        {
        }
    }

    public partial class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = RecyclerView.Horizontal;
        public const int Vertical = RecyclerView.Vertical;

        public LinearLayoutManager(Context context) : this(context, Vertical, false)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
        }

        protected LinearLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int Orientation { get; set; }

        public bool ReverseLayout { get; set; }

        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams() =>
            new RecyclerView.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public override bool CanScrollHorizontally() => Orientation == Horizontal;

        public override bool CanScrollVertically() => Orientation == Vertical;
    }

    public partial class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            SpanCount = spanCount;
        }

        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
    }

    public partial class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = LinearLayoutManager.Horizontal;
        public const int Vertical = LinearLayoutManager.Vertical;

        public DividerItemDecoration(Context context, int orientation)
        {
            Orientation = orientation;
        }

        public int Orientation { get; set; }

        /// <summary>The divider drawn between items (nothing is drawn here).</summary>
        public Drawable Drawable { get; set; }

        public void SetDrawable(Drawable drawable) => Drawable = drawable;
    }
}
