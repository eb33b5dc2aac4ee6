/*
 * Checks the dialog facade against a fake that is both the alert builder and the alert. Every
 * setter call is logged in order and each button's action is kept so the test can press it by
 * hand. The confirm test shows the returned task is still pending after Show and completes with
 * the pressed button.
 */
using System.Collections.Generic;
using Pririrex.Dialogs;
using Xunit;

namespace GarteBex.Tests
{
    public class DialogsTests
    {
        /// <summary>An alert that keeps what the facade sets on it, so a test can press its buttons.</summary>
        private class RecordingAlert : IAlert, IAlertBuilder
        {
            /// <summary>
            /// Holds each setter call as "kind value" text, in call order. The test compares the
            /// whole list at once.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// Keyed by button, so setting the same button twice keeps only the last action. Press
            /// throws KeyNotFoundException for a button that was never set.
            /// </summary>
            public readonly Dictionary<ButtonType, Dialogs.AlertButtonAction> Actions = new Dictionary<ButtonType, Dialogs.AlertButtonAction>();
            public bool Shown;

            public IAlert Create() => this;
            public IAlert SetTitle(string title) { Calls.Add("title " + title); return this; }
            public IAlert SetMessage(string message) { Calls.Add("message " + message); return this; }
            public IAlert SetPositiveButton(string label, Dialogs.AlertButtonAction action = null) { Calls.Add("positive " + label); Actions[ButtonType.Positive] = action; return this; }
            public IAlert SetNegativeButton(string label, Dialogs.AlertButtonAction action = null) { Calls.Add("negative " + label); Actions[ButtonType.Negative] = action; return this; }
            public IAlert SetNeutralButton(string label, Dialogs.AlertButtonAction action = null) { Calls.Add("neutral " + label); Actions[ButtonType.Neutral] = action; return this; }
            public IAlert SetCancelable(bool cancelable) { Calls.Add("cancelable " + cancelable); return this; }
            public void Show() => Shown = true;
            public void Dismiss() { }
            public void Dispose() { }
            public void Press(ButtonType button) => Actions[button]?.Invoke(button);
        }

        [Fact]
        public void ShowConfirmAsync_CompletesWithThePressedButton()
        {
            var alert = new RecordingAlert();
            // The fake goes in as the builder; the second argument is left null.
            var dialogs = new Dialogs(alert, null);

            var task = dialogs.ShowConfirmAsync("T", "M", "Yes", "No");

            Assert.True(alert.Shown);
            // The facade sets cancelable twice and puts the second label on the neutral button
            // rather than the negative one.
            Assert.Equal(new[] { "title T", "message M", "cancelable True", "positive Yes", "neutral No", "cancelable True" }, alert.Calls);
            Assert.False(task.IsCompleted);
            alert.Press(ButtonType.Positive);
            Assert.Equal(ButtonType.Positive, task.Result);
        }
    }
}
