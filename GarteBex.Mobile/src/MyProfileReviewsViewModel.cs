/*
 * Supplies a profile reviews screen with a title and a list of review cell view models. The
 * constructor sets a generic plural title, builds a refresh command and runs it once at once. The
 * command fetches the contractor's reviews, sorts them, and sets Reviews on the main thread. While
 * the view is active, the title follows the current contractor's review count. Refresh errors are
 * logged and passed to a shared error handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
    public class MyProfileReviewsViewModel : ReactiveObject, IActivatableViewModel
    {
        public readonly ReactiveCommand<Unit, Unit> RefreshReviews;

        private string _title;
        private List<ReviewTableCellViewModel> _reviews;

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public List<ReviewTableCellViewModel> Reviews
        {
            get => _reviews;
            set => this.RaiseAndSetIfChanged(ref _reviews, value);
        }

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public MyProfileReviewsViewModel()
        {
            Title = AppResources.MyProfile_ReviewPlural.FormatAppResource().Capitalize();
            RefreshReviews = ReactiveCommand.CreateFromObservable<Unit, Unit>(_ => DoRefreshReviews(), outputScheduler: RxApp.MainThreadScheduler);
            // ReactiveUI sends command errors to this stream instead of failing the pipeline, so
            // this subscription is where they are handled.
            RefreshReviews.ThrownExceptions.Subscribe(OnRefreshReviewsThrownExceptions);
            // Loads reviews at construction, before activation, so data can arrive before the view
            // first appears.
            this.InvokeCommand(RefreshReviews, Unit.Default);

            this.WhenActivated(d =>
            {
                // WhenAnyValue emits the current contractor at once, so the title is recomputed on
                // each activation; the subscription ends on deactivation.
                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor).Subscribe(HandleCurrentContractorUpdated).DisposeWith(d);
            });
        }

        private void HandleCurrentContractorUpdated(Contractor contractor)
        {
            Title = $"{contractor.ReviewCount} {contractor.ReviewCount.Pluralize(AppResources.MyProfile_ReviewSingular.FormatAppResource(), AppResources.MyProfile_ReviewPlural.FormatAppResource())}";
        }

        private IObservable<Unit> DoRefreshReviews()
        {
            // Newest client acceptance comes first; ObserveOn runs HandleNewReviews on the main
            // thread before the result is reduced to Unit.
            return GarteBexRestService.Instance.GetContractorReviews()
                .Select(r => new ReviewList(r.OrderByDescending(review => review.Declaration?.ClientAcceptedAt)))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Do(HandleNewReviews)
                .SelectUnit();
        }

        private void HandleNewReviews(ReviewList reviews)
        {
            // Assigning a new list raises one change notification instead of changing items in
            // place.
            Reviews = reviews.Select(r => new ReviewTableCellViewModel(r)).ToList();
        }

        private void OnRefreshReviewsThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "RefreshReviews");
            ExceptionHelper.HandleGenericError(exception);
        }
    }
}
