// Stand-in for the Android platform: a text view's editor side (the keyboard's action key and its label, the
// transformation that masks a password, the text's length). There is no keyboard here; the views keep what is set.
using System;
using Android.Text.Method;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public partial class TextView
    {
        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>Stand-in hook: the label set for the keyboard's action key.</summary>
        public string ImeActionLabel { get; private set; }

        /// <summary>Stand-in hook: the action the labelled key sends.</summary>
        public ImeAction ImeActionId { get; private set; }

        public ITransformationMethod TransformationMethod { get; set; }

        public int Length() => Text.Length;

        public void SetImeActionLabel(string label, ImeAction actionId)
        {
            ImeActionLabel = label;
            ImeActionId = actionId;
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId)
            {
                Handled = handled;
                ActionId = actionId;
            }

            public bool Handled { get; set; }

            public ImeAction ActionId { get; }
        }
    }
}
