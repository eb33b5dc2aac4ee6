/*
 * Backs a button that adds or removes the bound client as a favorite. Toggle makes the delete or
 * post service call based on the current IsFavorite and shows a loading dialog while it runs. It
 * reports errors, and flips IsFavorite locally when the call emits a value. ButtonText follows
 * IsFavorite.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
    public class ClientFavoriteButtonViewModel : ReactiveObject
    {
        protected Client _client;
        protected ObservableAsPropertyHelper<string> _buttonText;

        public Client Client
        {
            get => _client;
            set => this.RaiseAndSetIfChanged(ref _client, value);
        }

        public string ButtonText => _buttonText.Value;

        public ReactiveCommand<Unit, int> Toggle { get; private set; }

        public ClientFavoriteButtonViewModel()
        {
            Toggle = ReactiveCommand.CreateFromObservable<Unit, int>( _ => DoToggle(), null, RxApp.MainThreadScheduler);

            Toggle.IsExecuting.Subscribe(OnToggleIsExecuting);
            Toggle.ThrownExceptions.Subscribe(OnToggleThrownExceptions);
            Toggle.Subscribe(OnToggle);

            // Watches IsFavorite through Client, so the text updates when either changes: delete
            // text for a favorite, add text otherwise.
            this.WhenAnyValue(vm => vm.Client.IsFavorite)
                .Select(f => f ? AppResources.ClientFavoriteButton_DeleteText.FormatAppResource() : AppResources.ClientFavoriteButton_AddText.FormatAppResource())
                .ToProperty(this, vm => vm.ButtonText, out _buttonText);
        }

        private IObservable<int> DoToggle()
        {
            if (Client.IsFavorite)
                return GarteBexRestService.Instance.DeleteFavoriteClient(Client.Id);
            else
                return GarteBexRestService.Instance.PostFavoriteClient(Client.Id);
        }

        private void OnToggleIsExecuting(bool isExecuting)
        {
            // Shown when execution starts and dismissed when it ends, whether the call succeeded
            // or failed.
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        private void OnToggleThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while toggling favorite client");
            CrashesHelper.TrackError(exception);
            ExceptionHelper.ShowAssertionOrGenericError(exception, AppResources.Global_Error.FormatAppResource());
        }

        /// <summary>
        /// The flag flips only after the server call emits, so a failed call leaves the button
        /// unchanged.
        /// </summary>
        private void OnToggle(int _)
        {
            Client.IsFavorite = !Client.IsFavorite;
        }
    }
}
