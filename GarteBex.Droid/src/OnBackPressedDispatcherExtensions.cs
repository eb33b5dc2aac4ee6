using System;
using AndroidX.Activity;

namespace GarteBex.Droid
{
    public static class OnBackPressedDispatcherExtensions
    {
        /// <summary>
        /// callback with block back button
        /// </summary>
        public static void AddCallback(this OnBackPressedDispatcher dispatcher, Action action)
        {
            dispatcher.AddCallback(new CustomBackPressedCallback(action));
        }

        /// <summary>
        /// disallow back button
        /// </summary>
        public static void DisallowBackPressed(this OnBackPressedDispatcher dispatcher)
        {
            // Enabled callback with no action, so back presses do nothing.
            dispatcher.AddCallback(new CustomBackPressedCallback(null));
        }
    }

    /// <summary>
    /// custom back button callback with or without block back button
    /// </summary>
    internal class CustomBackPressedCallback : OnBackPressedCallback
    {
        private readonly Action action;

        /// <summary>
        /// Passing true registers the callback enabled, so it takes over the back button at once.
        /// </summary>
        internal CustomBackPressedCallback(Action action) : base(true)
        {
            this.action = action;
        }

        public override void HandleOnBackPressed()
        {
            // With a null action the press is swallowed, which is how back is blocked.
            action?.Invoke();
        }
    }
}
