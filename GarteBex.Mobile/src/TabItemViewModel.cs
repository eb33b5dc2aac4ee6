using System.Reactive;
using ReactiveUI;

namespace GarteBex.Mobile
{
	// View Model defining the backing data for a TabItem
	public class TabItemViewModel : ReactiveObject
	{
		bool _active;
		public bool Active
		{
			get { return _active; }
			set { this.RaiseAndSetIfChanged(ref _active, value); }
		}

		public JobSection Section { get; set; }

		// ReactiveCommand executed when Tab item is activated
		public ReactiveCommand<Unit, Unit> Activate { get; private set; }

		public TabItemViewModel(JobSection section)
		{
			// The section displayed by this tab
			Section = section;

			Activate = ReactiveCommand.Create(() => ActivateTab());
		}

		/// <summary>
		/// A tap on the tab that is already active does not reactivate it but asks the current list
		/// to scroll to the top.
		/// </summary>
		void ActivateTab()
		{
			if (Active)
			{
				// Scroll current list to top
				MessageBus.Current.SendMessage(new ScrollToTopEvent());
			}
			else
			{
				// First activation
				Active = true;
			}


		}
	}
}
