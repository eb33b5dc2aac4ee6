// Stand-in for AndroidX AppCompat's AlertDialog and its Builder: a dialog with a title, a message and up to three buttons.
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public partial class AlertDialog : Android.App.Dialog
    {
        private readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();

        protected AlertDialog(Context context) : base(context)
        {
        }

        /// <summary>Stand-in hook: the title it shows.</summary>
        public string Title { get; private set; }

        /// <summary>Stand-in hook: the message it shows.</summary>
        public string Message { get; private set; }

        /// <summary>The button for DialogButtonType Positive, Negative or Neutral, or null; clicking it tells the listener, then dismisses.</summary>
        public Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out var button) ? button : null;

        public partial class Builder : Java.Lang.Object
        {
            private readonly Context context;
            private readonly Dictionary<int, (string Text, IDialogInterfaceOnClickListener Listener)> buttons = new Dictionary<int, (string, IDialogInterfaceOnClickListener)>();
            private string title, message;
            private IDialogInterfaceOnCancelListener cancelListener;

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

            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => SetButton((int)DialogButtonType.Positive, text, listener);

            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => SetButton((int)DialogButtonType.Negative, text, listener);

            public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => SetButton((int)DialogButtonType.Neutral, text, listener);

            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener)
            {
                cancelListener = listener;
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context) { Title = title, Message = message };
                dialog.SetOnCancelListener(cancelListener);
                SetItems(dialog);
                foreach (var (which, (text, listener)) in buttons)
                {
                    var button = new Button(dialog.Context) { Text = text };
                    button.Click += (sender, e) =>
                    {
                        listener?.OnClick(dialog, which);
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

            private Builder SetButton(int which, string text, IDialogInterfaceOnClickListener listener)
            {
                buttons[which] = (text, listener);
                return this;
            }
        }
    }
}
