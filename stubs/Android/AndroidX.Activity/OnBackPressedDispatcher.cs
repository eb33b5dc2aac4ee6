// Stand-in for AndroidX Activity: the back-press dispatcher and its callbacks. A back press goes to the last enabled
// callback; with none, the activity's own back handling runs (it finishes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace AndroidX.Activity
{
    public abstract class OnBackPressedCallback : Java.Lang.Object
    {
        protected OnBackPressedCallback(bool enabled)
        {
            Enabled = enabled;
        }

        public bool Enabled { get; set; }

        public abstract void HandleOnBackPressed();
    }

    public class OnBackPressedDispatcher : Java.Lang.Object
    {
        private readonly List<OnBackPressedCallback> callbacks = new List<OnBackPressedCallback>();
        private readonly Action fallback;

        public OnBackPressedDispatcher(Action fallback)
        {
            this.fallback = fallback;
        }

        public void AddCallback(OnBackPressedCallback callback) => callbacks.Add(callback);

        public void OnBackPressed()
        {
            var callback = callbacks.LastOrDefault(c => c.Enabled);
            if (callback != null)
                callback.HandleOnBackPressed();
            else
                fallback?.Invoke();
        }
    }
}
