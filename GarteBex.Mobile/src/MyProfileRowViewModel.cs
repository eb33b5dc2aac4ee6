/*
 * Holds one profile menu row as an identifier and a title, with equality based on both values.
 */
using ReactiveUI;

namespace GarteBex.Mobile
{
    public class MyProfileRowViewModel : ReactiveObject
    {
        public MyProfileRowIdentifier Identifier { get; set; }
        public string Title { get; set; }

        public MyProfileRowViewModel(MyProfileRowIdentifier identifier, string title)
        {
            Identifier = identifier;
            Title = title;
        }

        public override bool Equals(object obj)
        {
            // A separate instance with the same title and identifier counts as equal; the static
            // Equals also accepts null titles.
            return obj is MyProfileRowViewModel viewModel && (Equals(viewModel.Title, Title) && Equals(viewModel.Identifier, Identifier));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
