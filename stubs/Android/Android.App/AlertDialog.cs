// Stand-in for the Android platform: Android.App.AlertDialog and its Builder: a dialog with a title, a message, a list of
// items (plain or single choice) and buttons. Its items and buttons can be pressed as a user would.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace Android.App
{
    public partial class AlertDialog : Dialog
    {
        private readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();
        private EventHandler<DialogClickEventArgs> itemListener;
        private bool singleChoice;

        protected AlertDialog(Context context) : base(context)
        {
        }

        /// <summary>Stand-in hook: the title it shows.</summary>
        public string Title { get; private set; }

        /// <summary>Stand-in hook: the message it shows.</summary>
        public string Message { get; private set; }

        /// <summary>Stand-in hook: the list items it shows, in order (empty for none).</summary>
        public IReadOnlyList<string> Items { get; private set; } = new string[0];

        /// <summary>Stand-in hook: the checked item of a single-choice list, or -1.</summary>
        public int CheckedItem { get; private set; } = -1;

        /// <summary>The button for DialogButtonType Positive, Negative or Neutral, or null; clicking it tells the listener, then dismisses.</summary>
        public Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out var button) ? button : null;

        /// <summary>Stand-in hook: presses list item which, as a tap does: a single-choice list checks it and tells the
        /// listener; a plain list tells the listener, then dismisses.</summary>
        public void PerformItemClick(int which)
        {
            if (singleChoice)
                CheckedItem = which;
            itemListener?.Invoke(this, new DialogClickEventArgs(which));
            if (!singleChoice)
                Dismiss();
        }

        public partial class Builder : Java.Lang.Object
        {
            private readonly Context context;
            private readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
            private string title, message;
            private string[] items;
            private int checkedItem = -1;
            private bool singleChoice;
            private EventHandler<DialogClickEventArgs> itemHandler;

            public Builder(Context context)
            {
                this.context = context;
            }

            public Builder SetTitle(string title)
            {
                this.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                this.items = items;
                itemHandler = handler;
                singleChoice = false;
                return this;
            }

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                this.items = items;
                this.checkedItem = checkedItem;
                itemHandler = handler;
                singleChoice = true;
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons[(int)DialogButtonType.Neutral] = (text, handler);
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context)
                {
                    Title = title,
                    Message = message,
                    Items = items ?? new string[0],
                    CheckedItem = singleChoice ? checkedItem : -1,
                    singleChoice = singleChoice,
                    itemListener = itemHandler
                };
                foreach (var (which, (text, handler)) in buttons)
                {
                    var button = new Button(dialog.Context) { Text = text };
                    button.Click += (sender, e) =>
                    {
                        handler?.Invoke(dialog, new DialogClickEventArgs(which));
                        dialog.Dismiss();
                    };
                    dialog.buttons[which] = button;
                }
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
