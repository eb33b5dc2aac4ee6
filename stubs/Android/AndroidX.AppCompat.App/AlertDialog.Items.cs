// Stand-in for AndroidX AppCompat's AlertDialog: its single-choice list (the Material builder's too), whose items can be
// pressed as a user would: the item is checked and the listener told.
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

        /// <summary>Stand-in hook: the checked item, or -1.</summary>
        public int CheckedItem { get; private set; } = -1;

        /// <summary>Stand-in hook: presses list item which, as a tap does: it is checked and the listener told.</summary>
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

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                this.items = items;
                this.checkedItem = checkedItem;
                itemHandler = handler;
                return this;
            }

            private void SetItems(AlertDialog dialog)
            {
                dialog.Items = items ?? new string[0];
                dialog.CheckedItem = checkedItem;
                dialog.itemListener = itemHandler;
            }
        }
    }
}
