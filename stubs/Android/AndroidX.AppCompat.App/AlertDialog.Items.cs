// Stand-in for AndroidX AppCompat's AlertDialog and its Builder: a single-choice list of items, whose items can be
// pressed as a user would, and whether back may cancel the dialog.
using System;
using System.Collections.Generic;
using Android.Content;

namespace AndroidX.AppCompat.App
{
    public partial class AlertDialog
    {
        private EventHandler<DialogClickEventArgs> itemListener;

        /// <summary>Stand-in hook: the list items it shows, in order (empty for none).</summary>
        public IReadOnlyList<string> Items { get; private set; } = new string[0];

        /// <summary>Stand-in hook: the checked item of the single-choice list, or -1.</summary>
        public int CheckedItem { get; private set; } = -1;

        /// <summary>Stand-in hook: presses list item which, as a tap does: checks it and tells the listener.</summary>
        public void PerformItemClick(int which)
        {
            CheckedItem = which;
            itemListener?.Invoke(this, new DialogClickEventArgs(which));
        }

        public partial class Builder
        {
            private string[] items;
            private int checkedItem = -1;
            private EventHandler<DialogClickEventArgs> itemHandler;
            private bool cancelable = true;

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                this.items = items;
                this.checkedItem = checkedItem;
                itemHandler = handler;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                this.cancelable = cancelable;
                return this;
            }

            private void SetItemsOn(AlertDialog dialog)
            {
                dialog.Items = items ?? new string[0];
                dialog.CheckedItem = items == null ? -1 : checkedItem;
                dialog.itemListener = itemHandler;
                dialog.SetCancelable(cancelable);
            }
        }
    }
}
