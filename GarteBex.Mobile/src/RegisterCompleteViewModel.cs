/*
 * Supplies the fixed title and body text for the registration-complete screen, both filled once
 * from formatted app resources in the constructor. The activator lets a view tie its bindings to
 * activation, though no activation logic is set up here.
 */
using ReactiveUI;

namespace GarteBex.Mobile
{
    public class RegisterCompleteViewModel : ReactiveObject, IActivatableViewModel
    {
        #region Observables

        string _title;
        public string Title
        {
            get { return _title; }
            set { this.RaiseAndSetIfChanged(ref _title, value); }
        }

        string _text;
        public string Text
        {
            get { return _text; }
            set { this.RaiseAndSetIfChanged(ref _text, value); }
        }

        #endregion

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        #region Constructor

        public RegisterCompleteViewModel()
        {
            Title = AppResources.RegisterComplete_TitleLabel.FormatAppResource();
            Text = AppResources.RegisterComplete_TextLabel.FormatAppResource();
        }

        #endregion
    }
}
