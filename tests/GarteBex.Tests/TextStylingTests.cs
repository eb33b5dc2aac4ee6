/*
 * Checks the spans TextStyler puts on a TextView: plain text styled by phrase, and HTML turned
 * into text with spans. Each test styles the class's TextView, reads the formatted text back as
 * ISpanned and turns every span into a string "kind value start-end" with Describe, so the
 * expectations compare both kind and range. Two tests then act on the spans directly, clicking a
 * clickable span or drawing ordered-list margins onto a canvas.
 */
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Pririrex.Xamarin.Text.Droid;
using Splat;
using Xunit;

namespace GarteBex.Tests
{
    [Collection("App")]
    public class TextStylingTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets a fresh TextView.
        /// </summary>
        private readonly TextView textView = new TextView(Application.Context);

        public TextStylingTests()
        {
            // Text services are registered in Splat before any styling is done.
            Locator.CurrentMutable.InitializeText();
        }

        /// <summary>
        /// Styling is applied through the view and read back from it, so the spans checked are
        /// those the TextView holds.
        /// </summary>
        private ISpanned Styled(TextStyler styler)
        {
            textView.SetStyledText(styler);
            return (ISpanned)textView.TextFormatted;
        }

        /// <summary>
        /// Querying with the Java Object class returns every span over the whole text.
        /// </summary>
        private static Java.Lang.Object[] SpansOf(ISpanned text) => text.GetSpans(0, text.Length(), Java.Lang.Class.FromType(typeof(Java.Lang.Object)));

        /// <summary>Each span as "kind value start-end", in the order set.</summary>
        private static string[] Describe(ISpanned text) => SpansOf(text).Select(span => (span switch
        {
            ForegroundColorSpan f => $"Fg {new Color(f.ForegroundColor)}",
            BackgroundColorSpan b => $"Bg {new Color(b.BackgroundColor)}",
            StyleSpan s => $"Style {s.Style}",
            AbsoluteSizeSpan a => $"Size {a.Size}",
            TextAppearanceSpan t => $"Appearance {t.TextSize} {new Color(t.TextColor.DefaultColor)}",
            CustomBulletSpan => $"Bullet",
            _ => span.GetType().Name
        }) + $" {text.GetSpanStart(span)}-{text.GetSpanEnd(span)}").ToArray();

        [Fact]
        public void StyleText_PutsColourClickAndBulletSpansOnTheirRanges()
        {
            View clicked = null;

            var text = Styled(TextStyler.StyleText("Read the terms and the terms.")
                .WithClickAction(view => clicked = view, false, "terms")
                .WithColor(Color.Red, "terms")
                .WithBullet("• ", 0, 4));

            // "terms" spans 9-14 and 23-28 in "Read the terms and the terms."; spans are listed by
            // kind in the order the styles were added, not by position.
            Assert.Equal(new[] { "ActionSpan 9-14", "ActionSpan 23-28", "Fg #FFFF0000 9-14", "Fg #FFFF0000 23-28", "Bullet 0-4" }, Describe(text));
            // The click action installs LinkMovementMethod, which clickable spans need to receive
            // taps.
            Assert.Same(LinkMovementMethod.Instance, textView.MovementMethod);
            ((ClickableSpan)SpansOf(text)[1]).OnClick(textView);
            Assert.Same(textView, clicked);
        }

        [Fact]
        public void StyleText_StylesEveryOccurrenceOfAPhrase_OverlapsIncluded()
        {
            // Matching restarts one character after each match, so "aa" in "aaa" is found at 0 and
            // at 1.
            Assert.Equal(new[] { "UnderlineSpan 0-2", "UnderlineSpan 1-3" }, Describe(Styled(TextStyler.StyleText("aaa").WithUnderline("aa"))));
        }

        [Fact]
        public void StyleFormattedText_TurnsParagraphsBoldAndListsIntoTextAndSpans()
        {
            var text = Styled(TextStyler.StyleFormattedText("<p>Hello <b>world</b></p><ul><li>One</li><li>Two</li></ul>"));

            // Each block ends in two newlines and each list item starts with a zero-width space,
            // giving 25 characters in all.
            Assert.Equal("Hello world\n\n\u200BOne\n\n\u200BTwo\n\n", text.ToString());
            // Size 12 sits on the second newline of each pair (12-13, 18-19, 24-25), and each
            // bullet covers its zero-width space and item, such as 13-17 for "One".
            Assert.Equal(new[]
            {
                "TypefaceSpan 0-25", "Appearance 32 #FF000000 0-25", "Size 12 12-13", "Size 12 18-19", "Size 12 24-25",
                "Style Bold 6-11", "Bullet 13-17", "Bullet 19-23"
            }, Describe(text));
        }

        [Theory]
        [InlineData("<h1>Title</h1><p>Body</p>", "Title\n\nBody", "Size 12 6-7", "Size 10 6-7", "Appearance 64 #FF000000 0-5", "TypefaceSpan 0-5", "Style Bold 0-5")]
        [InlineData("<span style=\"color:#F00\">r<span style=\"color: rgb(0, 255, 0)\">g</span>r</span>", "rgr", "Fg #FFFF0000 0-3", "Fg #FF00FF00 1-2")]
        [InlineData("<mark>m</mark> <a href=\"https://e.org\">b</a>", "m b", "URLSpan 2-3", "Bg #FFFFFF00 0-1")]
        [InlineData("<mark style=\"background-color: blue\">m</mark>", "m", "Bg #FF0000FF 0-1")]
        public void StyleFormattedText_StylesHeadingsCssColoursMarksAndLinks(string html, string expectedText, params string[] expectedSpans)
        {
            var text = Styled(TextStyler.StyleFormattedText(html));

            Assert.Equal(expectedText, text.ToString());
            // Skip(2) leaves out the first two spans described, which the paragraph test above
            // shows as a TypefaceSpan and an Appearance span covering the whole text.
            Assert.Equal(expectedSpans, Describe(text).Skip(2));
        }

        [Fact]
        public void StyleFormattedText_NumbersEachOrderedListFromOne()
        {
            var text = Styled(TextStyler.StyleFormattedText("<ol><li>A</li></ol><ol><li>B</li><li>C</li></ol>"));
            var canvas = new Canvas();

            // Each ordered span draws its own number; the expected list shows the second list
            // counting again from 1.
            foreach (var span in SpansOf(text).OfType<CustomOrderedSpan>())
                span.DrawLeadingMargin(canvas, new Paint(), 0, 1, 0, 0, 10, text, text.GetSpanStart(span), text.GetSpanEnd(span), true, null);

            Assert.Equal(new[] { "1.  ", "1.  ", "2.  " }, canvas.DrawnTexts);
        }

        private class Target
        {
            public Payload Received;

            public void DoThing(Payload payload) => Received = payload;
        }

        /// <summary>
        /// Its property a matches the key of the JSON argument in the href.
        /// </summary>
        public class Payload
        {
            public int a { get; set; }
        }

        [Fact]
        public void StyleFormattedText_LinksAFunctionHrefToTheTargetsMethodWithItsJsonArgument()
        {
            var target = new Target();

            // The href names doThing and passes {"a":5} as HTML-escaped JSON; clicking the only
            // clickable span must reach Target.DoThing with a equal to 5.
            var text = Styled(TextStyler.StyleFormattedText("Do <a href=\"doThing({&quot;a&quot;:5})\">it</a>", target));
            ((ClickableSpan)SpansOf(text).Single(s => s is ClickableSpan)).OnClick(textView);

            Assert.Equal(5, target.Received.a);
        }
    }
}
