/*
 * Shows the contractor's favorite clients as a list sorted by company name and lets the user
 * remove entries after confirming. RowsSource is the editable DynamicData store, and Rows is a
 * read-only collection bound to it on the main thread. RefreshFavoriteClients fetches the list
 * once at construction and replaces the rows only when the contents differ. Deleting goes through
 * DeleteConfirmation's alert, then DeleteFavoriteClient, whose returned id selects the row to
 * remove. ShowNoFavoriteClients drives an empty-state view and is recomputed after each refresh,
 * failed refresh and deletion.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using DynamicData;
using ReactiveUI;
using Splat;
using Pririrex.Dialogs;

namespace GarteBex.Mobile
{
    public class MyProfileFavoriteClientsViewModel : ReactiveObject, IActivatableViewModel
    {
        protected SourceList<FavoriteClientTableCellViewModel> _rowsSource;
        public SourceList<FavoriteClientTableCellViewModel> RowsSource
        {
            get => _rowsSource;
            set => this.RaiseAndSetIfChanged(ref _rowsSource, value);
        }

        protected ReadOnlyObservableCollection<FavoriteClientTableCellViewModel> _rows;
        public ReadOnlyObservableCollection<FavoriteClientTableCellViewModel> Rows
        {
            get => _rows;
            set => this.RaiseAndSetIfChanged(ref _rows, value);
        }

        protected bool _showNoFavoriteClients;
        public bool ShowNoFavoriteClients
        {
            get => _showNoFavoriteClients;
            set => this.RaiseAndSetIfChanged(ref _showNoFavoriteClients, value);
        }

        public readonly ReactiveCommand<Unit, List<Client>> RefreshFavoriteClients;
        public readonly ReactiveCommand<int, Unit> DeleteConfirmation;
        public readonly ReactiveCommand<int, int> DeleteFavoriteClient;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public MyProfileFavoriteClientsViewModel()
        {
            RowsSource = new SourceList<FavoriteClientTableCellViewModel>();
            // Bind assigns _rows a collection that follows RowsSource's changes, and the pipeline
            // starts only once Subscribe is called. ObserveOn moves updates to the UI thread
            // before they reach the bound collection.
            RowsSource.Connect().ObserveOn(RxApp.MainThreadScheduler).Bind(out _rows).Subscribe();

            ShowNoFavoriteClients = false;

            RefreshFavoriteClients = ReactiveCommand.CreateFromObservable(
                () => GarteBexRestService.Instance.GetFavoriteClients(),
                null,
                RxApp.MainThreadScheduler
            );
            RefreshFavoriteClients.ThrownExceptions.Subscribe(OnRefreshFavoriteClientsThrownExceptions);
            RefreshFavoriteClients.Subscribe(OnRefreshFavoriteClients);

            DeleteConfirmation = ReactiveCommand.CreateFromObservable<int, Unit>(
                DeleteConfirmationAlert,
                null,
                RxApp.MainThreadScheduler
            );

            // The service method is passed directly and returns an int. OnDeleteFavoriteClient
            // treats that int as the id of the removed client.
            DeleteFavoriteClient = ReactiveCommand.CreateFromObservable<int, int>(GarteBexRestService.Instance.DeleteFavoriteClient, null, RxApp.MainThreadScheduler);
            DeleteFavoriteClient.IsExecuting.Subscribe(OnDeleteFavoriteClientIsExecuting);
            DeleteFavoriteClient.ThrownExceptions.Subscribe(HandleDeleteFavoriteClientException);
            DeleteFavoriteClient.Subscribe(OnDeleteFavoriteClient);

            // The first load starts immediately in the constructor rather than on activation.
            this.InvokeCommand(RefreshFavoriteClients, Unit.Default);
        }

        private void OnRefreshFavoriteClients(List<Client> favoriteClients)
        {
            // An empty server list turns on the empty-state view.
            ShowNoFavoriteClients = !favoriteClients.Any();

            // Sorted ascending by CompanyName, so clients "Beta" and "Alpha" become rows Alpha,
            // Beta.
            var cells = favoriteClients
                .OrderBy(c => c.CompanyName)
                .Select(c => new FavoriteClientTableCellViewModel(c))
                .ToList();

            // SequenceEqual compares with the cell type's Equals. When the new cells equal the
            // current items, the list is left untouched. Otherwise Edit applies Clear and AddRange
            // as one change set, so the bound Rows updates in a single batch.
            if (!RowsSource.Items.SequenceEqual(cells))
            {
                RowsSource.Edit(list =>
                {
                    list.Clear();
                    list.AddRange(cells);
                });
            }
        }

        private void OnRefreshFavoriteClientsThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, nameof(RefreshFavoriteClients));
            ExceptionHelper.HandleGenericError(exception);
            // After a failed load the empty state is shown.
            ShowNoFavoriteClients = true;
        }

        /// <summary>
        /// The alert is shown and Unit is returned at once, so the command finishes before the user
        /// chooses. The actual deletion is started from the negative button's callback with the
        /// captured clientId.
        /// </summary>
        private IObservable<Unit> DeleteConfirmationAlert(int clientId)
        {
            var alert = Dialogs.Instance.CreateAlert(
                AppResources.MyProfileFavoriteClients_DeleteConfirmationTitle.FormatAppResource(),
                AppResources.MyProfileFavoriteClients_DeleteConfirmationMessage.FormatAppResource()
            );
            alert.SetNeutralButton(AppResources.Global_Cancel.FormatAppResource());
            alert.SetNegativeButton(AppResources.MyProfileFavoriteClients_DeleteConfirmationButton.FormatAppResource(), buttonIndex =>
            {
                this.InvokeCommand(DeleteFavoriteClient, clientId);
            });
            alert.Show();

            return Observable.Return(Unit.Default);
        }

        private void OnDeleteFavoriteClientIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        private void HandleDeleteFavoriteClientException(Exception exception)
        {
            this.Log().Warn(exception, "Error while deleting favorite client");
            CrashesHelper.TrackError(exception);
            // Errors are shown under the generic error title, since this screen has no Title
            // property.
            ExceptionHelper.ShowAssertionOrGenericError(exception, AppResources.Global_Error.FormatAppResource());
        }

        private void OnDeleteFavoriteClient(int clientId)
        {
            // The row is looked up in Rows by the returned client id and removed from RowsSource,
            // which the binding then reflects in Rows.
            RowsSource.Remove(Rows.FirstOrDefault(fc => fc.Client.Id == clientId));
            // Recomputed from the remaining items, so removing the last favorite shows the empty
            // state.
            ShowNoFavoriteClients = !RowsSource.Items.Any();
        }
    }
}
