// Stand-in for the Android platform: what Android.Widget text views take for input: input type, transformation method,
// input filters, the keyboard's action key (its label and the EditorAction it raises), compound drawables, how many
// lines it shows and whether its text is sized to fit.
using System;
using Android.Text;
using Android.Text.Method;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
    public enum AutoSizeTextType
    {
        None = 0,
        Uniform = 1
    }

    public partial class TextView
    {
        private IInputFilter[] filters = new IInputFilter[0];

        public InputTypes InputType { get; set; }

        /// <summary>How the text shows (a password as dots); null shows it as it is.</summary>
        public ITransformationMethod TransformationMethod { get; set; }

        public string ImeActionLabel { get; private set; }

        public ImeAction ImeActionId { get; private set; }

        /// <summary>Stand-in hook: the drawable resources left, top, right and bottom of the text (0 for none).</summary>
        public int[] CompoundDrawableResources { get; private set; } = new int[4];

        public int MaxLines { get; private set; } = int.MaxValue;

        public AutoSizeTextType AutoSizeTextType { get; private set; }

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetText(string text, BufferType type) => SetText(new Java.Lang.String(text), type);

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        public void SetAutoSizeTextTypeWithDefaults(AutoSizeTextType autoSizeTextType) => AutoSizeTextType = autoSizeTextType;

        public int Length() => TextFormatted.Length();

        /// <summary>The filters run on every text set from then on.</summary>
        public void SetFilters(IInputFilter[] filters) => this.filters = filters ?? new IInputFilter[0];

        public void SetImeActionLabel(string label, ImeAction actionId)
        {
            ImeActionLabel = label;
            ImeActionId = actionId;
        }

        /// <summary>What pressing the keyboard's action key does: raises EditorAction with that action.</summary>
        public void OnEditorAction(ImeAction actionCode) => EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode));

        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) =>
            CompoundDrawableResources = new[] { left, top, right, bottom };

        private ICharSequence Filter(ICharSequence text)
        {
            foreach (var filter in filters)
                text = filter.FilterFormatted(text, 0, text.Length(), null, 0, 0) ?? text;
            return text;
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
