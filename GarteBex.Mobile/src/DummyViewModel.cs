/*
 * Activatable view model with no state or behavior of its own.
 */
using System;
using ReactiveUI;

namespace GarteBex.Mobile
{
    public class DummyViewModel : ReactiveObject, ReactiveUI.IActivatableViewModel
    {
        public ViewModelActivator Activator => new ViewModelActivator();
    }
}
