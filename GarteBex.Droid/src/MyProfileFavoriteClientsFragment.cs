/*
 * A bottom-sheet dialog listing the user's favorite clients. Once its view exists it creates a
 * fresh view model, then, while activated, builds the list adapter when the view model's Rows
 * first become available, shows or hides an empty-state text, and dismisses on the close button. A
 * delete tap travels from the adapter's callback into the view model's DeleteConfirmation command.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using DynamicData.Binding;
using ReactiveUI;
using GarteBex.Droid;
using GarteBex.Mobile;
using EventHandler = System.EventHandler;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using LinearLayoutManager = AndroidX.RecyclerView.Widget.LinearLayoutManager;
using ImageView = Android.Widget.ImageView;
using DynamicData;
using AndroidX.Core.Content;

namespace GarteBex.Droid
{
    public class MyProfileFavoriteClientsFragment : BaseBottomSheetDialogFragment<MyProfileFavoriteClientsViewModel>
    {
        MyProfileFavoriteClientsAdapter Adapter { get; set; }
        RecyclerView RecyclerView { get; set; }
        DefaultTextView NoFavoritesTextView { get; set; }
        DefaultButton CloseButton { get; set; }

        public MyProfileFavoriteClientsFragment()
        {
        }

        public MyProfileFavoriteClientsFragment(FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_my_profile_favorite_clients, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ViewModel = new MyProfileFavoriteClientsViewModel();
            // Cleared so the Rows filter below builds and attaches a new adapter to this freshly
            // created view instead of skipping it.
            Adapter = null;
            RecyclerView.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));

            this.WhenActivated(d =>
            {
                // Null Rows are skipped, and once Adapter is set later Rows values are ignored
                // too, so the adapter is built once per view; it then follows the collection's
                // changes itself. Observing on the main thread keeps SetAdapter on the UI thread.
                this.WhenAnyValue(v => v.ViewModel.Rows)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(favorites => favorites != null && Adapter == null)
                    .Select(favorites => 
                        Adapter = new MyProfileFavoriteClientsAdapter(favorites, 
                            (clientId) => HandleDeleteFavoriteClient(clientId)))
                            .Subscribe(adapter => RecyclerView.SetAdapter(adapter))
                    .DisposeWith(d);

                // True shows the text; false uses Gone, which also frees its layout space.
                this.OneWayBind(ViewModel, vm => vm.ShowNoFavoriteClients, v => v.NoFavoritesTextView.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                Observable.FromEventPattern(h => CloseButton.Click += h, h => CloseButton.Click -= h)
                  .Subscribe(_ => Dismiss())
                  .DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs on each resume, so returning to the sheet tracks the screen again.
            AnalyticsHelper.TrackScreen(Screen.MyProfileFavoriteClients, this.ToString());

        }

        void HandleDeleteFavoriteClient(int clientId)
        {
            // The id is wrapped in a one-value observable so InvokeCommand runs the command with
            // it, skipping the run when the command cannot execute.
            Observable.Return(clientId)
                .InvokeCommand(ViewModel.DeleteConfirmation);
        }
    }
}
