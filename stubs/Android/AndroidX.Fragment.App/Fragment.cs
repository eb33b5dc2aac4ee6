// Stand-in for AndroidX Fragment: Fragment, FragmentManager and FragmentTransaction. A committed transaction runs on
// the main loop; the manager then takes each of its fragments as far through the lifecycle as its host has got (the
// activity, or the parent fragment for ChildFragmentManager): OnAttach and OnCreate, then OnCreateView, the view put
// into the container the transaction names, OnViewCreated, then OnResume; removing a fragment runs back down
// (OnPause, OnDestroyView and the view taken out, OnDestroy, OnDetach).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class Fragment : Java.Lang.Object
    {
        internal const int Initializing = 0, Created = 1, ViewCreated = 2, Resumed = 3;

        private FragmentManager manager;
        private FragmentManager childFragmentManager;
        private int state;

        public FragmentActivity Activity => manager?.Activity;

        public Context Context => Activity;

        public string Tag { get; private set; }

        public View View { get; private set; }

        public bool IsHidden { get; private set; }

        public bool IsVisible => manager != null && !IsHidden && View?.Visibility == ViewStates.Visible;

        public FragmentManager ChildFragmentManager => childFragmentManager ??= new FragmentManager(null, this);

        internal int ContainerId { get; private set; }

        public void StartActivity(Intent intent) =>
            (Activity ?? throw new InvalidOperationException($"Fragment {this} not attached to Activity")).StartActivity(intent);

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        /// <summary>The inflater OnCreateView gets (a dialog fragment's inflates into its dialog).</summary>
        internal virtual LayoutInflater GetLayoutInflater() => LayoutInflater.From(Context);

        /// <summary>Puts the new view where it shows: into the container (a dialog fragment: into its dialog).</summary>
        internal virtual void PlaceView(View view, ViewGroup container) => container?.AddView(view);

        /// <summary>Just before OnResume (a dialog fragment shows its dialog, as Android does on start).</summary>
        internal virtual void Starting()
        {
        }

        /// <summary>Takes the view away (a dialog fragment: dismisses its dialog).</summary>
        internal virtual void DestroyView() => (View?.Parent as ViewGroup)?.RemoveView(View);

        internal void Added(FragmentManager manager, int containerId, string tag)
        {
            this.manager = manager;
            ContainerId = containerId;
            Tag = tag ?? Tag;
        }

        internal void SetHidden(bool hidden)
        {
            if (IsHidden == hidden)
                return;
            IsHidden = hidden;
            if (View != null)
                View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            OnHiddenChanged(hidden);
        }

        /// <summary>Runs the lifecycle calls from the fragment's state to the target state, one step at a time; the
        /// child fragments follow it up after each step and go down before it.</summary>
        internal void MoveTo(int target)
        {
            while (state < target)
            {
                switch (state)
                {
                    case Initializing:
                        OnAttach(Context);
                        OnCreate(null);
                        break;
                    case Created:
                        CreateView();
                        break;
                    case ViewCreated:
                        Starting();
                        OnResume();
                        break;
                }
                state++;
                childFragmentManager?.DispatchState(state);
            }
            while (state > target)
            {
                childFragmentManager?.DispatchState(state - 1);
                switch (state)
                {
                    case Resumed:
                        OnPause();
                        break;
                    case ViewCreated:
                        OnDestroyView();
                        DestroyView();
                        View = null;
                        break;
                    case Created:
                        OnDestroy();
                        OnDetach();
                        manager = null;
                        break;
                }
                state--;
            }
        }

        private void CreateView()
        {
            var container = ContainerId == 0 ? null
                : manager.FindContainer(ContainerId) as ViewGroup ?? throw new ArgumentException($"No view found for id 0x{ContainerId:x} for fragment {GetType().Name}");
            View = OnCreateView(GetLayoutInflater(), container, null);
            if (View == null)
                return;
            PlaceView(View, container);
            if (IsHidden)
                View.Visibility = ViewStates.Gone;
            OnViewCreated(View, null);
        }
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity activity;
        private readonly Fragment parent;
        private readonly List<Fragment> added = new List<Fragment>();
        private int state;

        internal FragmentManager(FragmentActivity activity, Fragment parent)
        {
            this.activity = activity;
            this.parent = parent;
        }

        /// <summary>The fragments added to this manager, in the order they were added.</summary>
        public IList<Fragment> Fragments => added.ToList();

        internal FragmentActivity Activity => activity ?? parent.Activity;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        internal View FindContainer(int id) => parent != null ? parent.View?.FindViewById(id) : activity.FindViewById(id);

        /// <summary>The host has reached this state: every fragment follows it.</summary>
        internal void DispatchState(int hostState)
        {
            state = hostState;
            foreach (var fragment in added.ToList())
                fragment.MoveTo(state);
        }

        internal void Add(Fragment fragment, int containerId, string tag)
        {
            if (added.Contains(fragment))
                throw new InvalidOperationException($"Fragment already added: {fragment}");
            fragment.Added(this, containerId, tag);
            added.Add(fragment);
            fragment.MoveTo(state);
        }

        internal void Remove(Fragment fragment)
        {
            if (!added.Contains(fragment))
                return;
            fragment.MoveTo(Fragment.Initializing);
            added.Remove(fragment);
        }

        internal void Replace(int containerId, Fragment fragment, string tag)
        {
            foreach (var old in added.Where(f => f.ContainerId == containerId && f != fragment).ToList())
                Remove(old);
            if (!added.Contains(fragment))
                Add(fragment, containerId, tag);
        }
    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<Action> ops = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op(() => manager.Add(fragment, containerViewId, null));

        public FragmentTransaction Add(Fragment fragment, string tag) => Op(() => manager.Add(fragment, 0, tag));

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op(() => manager.Replace(containerViewId, fragment, tag));

        public FragmentTransaction Remove(Fragment fragment) => Op(() => manager.Remove(fragment));

        public FragmentTransaction Show(Fragment fragment) => Op(() => fragment.SetHidden(false));

        public FragmentTransaction Hide(Fragment fragment) => Op(() => fragment.SetHidden(true));

        /// <summary>Nothing detaches a fragment here (no caller does), so each is attached already, and attaching an
        /// attached fragment changes nothing, as on Android.</summary>
        public FragmentTransaction Attach(Fragment fragment) => this;

        /// <summary>Runs the transaction on the main loop; no back stack, so the id is negative.</summary>
        public int Commit()
        {
            var run = ops.ToList();
            new Handler(Looper.MainLooper).Post(() => run.ForEach(op => op()));
            return -1;
        }

        public int CommitAllowingStateLoss() => Commit();

        private FragmentTransaction Op(Action op)
        {
            ops.Add(op);
            return this;
        }
    }
}
