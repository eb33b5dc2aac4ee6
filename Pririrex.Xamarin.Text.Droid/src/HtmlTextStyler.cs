/*
 * Converts a small HTML subset into a TextStyler. Source newlines are dropped, tags are stripped
 * into plain text, and each tag's styling is then applied at its position in that stripped text.
 * Positions are mapped by walking the tags of the unstripped text in order. The walk keeps a
 * running count of removed characters and a stack of open tags with their start offsets and
 * attributes. Text and background colors are collected during the walk and applied at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Text.Style;
using Android.Views;
using Splat;
using Text.Shared;

namespace Pririrex.Xamarin.Text.Droid
{
	internal class HtmlTextStyler : TextStyler
	{
		/// <summary>
		/// Resolved from the Splat locator on first use and then shared by all later calls.
		/// </summary>
		private static ICssParser<Color?> cssParser;

		internal static HtmlTextStyler StyleText(string text, StyleSettings styleSettings)
		{
			return new HtmlTextStyler { text = text, styleSettings = styleSettings };
		}

		internal static TextStyler FromHtml(string text, StyleSettings inputStyleSettings, object callbackTarget)
		{
			cssParser ??= Splat.Locator.Current.GetService<ICssParser<Color?>>();

			inputStyleSettings ??= StyleSettings.Default;

			// Each source line is trimmed and the lines are joined with nothing between them, so
			// source line breaks and indentation vanish and only tags create breaks.
			string textNoNewLine = string.Join(string.Empty, text.Split("\n").Select(s => s.Trim()));
			
			TextStyler textStyler = StyleText(StripHTML(textNoNewLine, inputStyleSettings), inputStyleSettings);
			textStyler = textStyler.WithTypeface(textStyler.styleSettings.Typeface)
				.WithTextAppearance(new TextAppearanceStyle { Color = textStyler.styleSettings.TextColor, TextSize = textStyler.styleSettings.FontSize })
				.WithParagraphSpacing(textStyler.styleSettings.ParagraphSpacing);

			// Tags are found in the unstripped text, and their indices are shifted by
			// removedCharacterCount to land in the stripped text.
			List<Match> matches = Regex.Matches(textNoNewLine, @"<(.|\n)*?>").ToList();

			Stack<(string, int, Dictionary<string, string>)> tagsStack = new Stack<(string, int, Dictionary<string, string>)>();
			int removedCharacterCount = 0;
			int currentOrderValue = 1;
			bool isInsideOrderedList = false;
			List<Range<Color>> colors = new List<Range<Color>>();
			List<Range<Color>> backgroundColors = new List<Range<Color>>();

			for (int index = 0; index < matches.Count; index++)
			{
				Match matchString = matches.ElementAt(index);

				// Line-break tags push nothing onto the stack and only change the
				// removed-character count below.
				if (Regex.IsMatch(matchString.Value, @"<br\s?[/]?>") == false)
				{
					if (matchString.Value.ElementAt(1) != '/')
					{
						Dictionary<string, string> parameterDictionary = HtmlAttributeParser.ParseParameters(matchString.Value);

						// Attributes are cut off, so a tag like <a href="x"> becomes <a> for the
						// stack and the switches.
						string matchWithParametersStriped = Regex.Replace(matchString.Value, @"[ ][^>]+>", ">");

						tagsStack.Push((matchWithParametersStriped, matchString.Index - removedCharacterCount, parameterDictionary));

						switch (matchWithParametersStriped)
						{
							case "<ol>":
								isInsideOrderedList = true;
								currentOrderValue = 1;
								break;

							case "<ul>":
								isInsideOrderedList = false;
								break;
						}
					}
					else
					{
						(string currentTag, int rangeStart, Dictionary<string, string> parameters) = tagsStack.Pop();
						// The popped tag is taken as the one being closed, whatever the closing
						// tag's name, so tags must nest properly. The span ends where the closing
						// tag sits in the stripped text.
						int spanStartIndex = rangeStart;
						int spanLength = (matchString.Index - removedCharacterCount) - spanStartIndex;

						ICssTree<Color?> cssTree = cssParser.Parse(parameters?.GetValueOrDefault("style"));

						Color? colorValue = cssTree.Color;
						Color? backgroundColorValue = cssTree.DisplayedBackground;

						if (colorValue.HasValue)
						{
							colors.Add(new Range<Color>(colorValue.Value, spanStartIndex, spanLength));
						}

						if (backgroundColorValue.HasValue)
						{
							backgroundColors.Add(new Range<Color>(backgroundColorValue.Value, spanStartIndex, spanLength));
						}
						else if (currentTag == "<mark>")
						{
							backgroundColors.Add(new Range<Color>(textStyler.styleSettings.MarkColor, spanStartIndex, spanLength));
						}

						switch (currentTag)
						{
							case "<b>":
							case "<strong>":
								textStyler = textStyler.WithTypefaceStyle(TypefaceStyle.Bold, spanStartIndex, spanLength);
								break;

							case "<i>":
							case "<em>":
								textStyler = textStyler.WithTypefaceStyle(TypefaceStyle.Italic, spanStartIndex, spanLength);
								break;

							case "<s>":
							case "<del>":
								textStyler = textStyler.WithStrikeThrough(spanStartIndex, spanLength);
								break;

							case "<u>":
								textStyler = textStyler.WithUnderline(spanStartIndex, spanLength);
								break;

							// A color from the item's style attribute colors its bullet or number;
							// otherwise the color from the settings is used. Numbering restarts at
							// 1 after each <ol>.
							case "<li>":
								if (isInsideOrderedList)
								{
									textStyler = textStyler.WithOrder($"{currentOrderValue}.  ", spanStartIndex, spanLength, colorValue ?? textStyler.styleSettings.NumberColor);
									currentOrderValue++;
								}
								else
								{
									textStyler = textStyler.WithBullet(textStyler.styleSettings.BulletPrefix, spanStartIndex, spanLength, colorValue ?? textStyler.styleSettings.BulletColor);
								}

								break;

							case "<a>":
								string value = parameters?.GetValueOrDefault("href");

								if (string.IsNullOrEmpty(value))
								{
									break;
								}

								// An href such as onTap({&quot;id&quot;:3}) is treated as a method
								// call on callbackTarget, and any other value goes to WithUrl.
								if (value.EndsWith(')'))
								{
									textStyler = SetupClickAction(textStyler, value, callbackTarget, spanStartIndex, spanLength);
								}
								else
								{
									textStyler = textStyler.WithUrl(value, spanStartIndex, spanLength);
								}

								break;

							case "<h1>":
								textStyler = textStyler.WithHeading(Heading.H1, startIndex: spanStartIndex, length: spanLength);
								break;

							case "<h2>":
								textStyler = textStyler.WithHeading(Heading.H2, startIndex: spanStartIndex, length: spanLength);
								break;

							case "<h3>":
								textStyler = textStyler.WithHeading(Heading.H3, startIndex: spanStartIndex, length: spanLength);
								break;

							case "<h4>":
								textStyler = textStyler.WithHeading(Heading.H4, startIndex: spanStartIndex, length: spanLength);
								break;

							case "<h5>":
								textStyler = textStyler.WithHeading(Heading.H5, startIndex: spanStartIndex, length: spanLength);
								break;

							case "<h6>":
								textStyler = textStyler.WithHeading(Heading.H6, startIndex: spanStartIndex, length: spanLength);
								break;
						}
					}
				}

				switch (matchString.Value)
				{
					// These tags were replaced by "\n\n" when stripping, so two fewer characters
					// were removed. For example, "</p>" counts 2 and "<br />" counts 4.
					case "</h1>" or "</h2>" or "</h3>" or "</h4>" or "</h5>" or "</h6>" or "</li>" or "</p>" or "<br>" or "<br/>" or "<br />":
						removedCharacterCount += matchString.Length - "\n\n".Length;
						break;

					default:
						removedCharacterCount += matchString.Length;
						break;
				}

				// An opening <li> became one zero-width space, so one character fewer was removed;
				// for example, "<li>" counts 3.
				if (matchString.Value.StartsWith("<li"))
				{
					removedCharacterCount--;
				}
			}

			// We need to process them in this way because of overlaps
			for (int index = colors.Count - 1; index >= 0; index--)
			{
				// Inner elements close first and are listed first, so this reverse pass applies
				// enclosing ranges before the ranges nested inside them.
				Range<Color> element = colors[index];
				textStyler = textStyler.WithColor(element.Data, element.Start, element.Length);
			}

			for (int index = backgroundColors.Count - 1; index >= 0; index--)
			{
				Range<Color> element = backgroundColors[index];
				textStyler = textStyler.WithBackgroundColor(element.Data, element.Start, element.Length);
			}

			return textStyler;
		}

		private static string StripHTML(string text, StyleSettings styleSettings)
		{
			// List items begin with the zero-width space that CustomBulletSpan checks for before
			// drawing a bullet.
			text = Regex.Replace(text, @"<li[^>]*>", Constants.ZeroWidthSpace.ToString());
			text = Regex.Replace(text, @"</li>", "\n\n");
			text = Regex.Replace(text, @"</p>", "\n\n");
			text = Regex.Replace(text, @"</h[1-6]>", "\n\n");

			// This check runs before <br> is replaced. It is true when the text ends with "\n\n"
			// followed only by line-break tags.
			bool containsNewLinesEnd = Regex.IsMatch(text, @"^(.|\n)*(\n\n(<br\s?[/]?>)*)$");

			text = Regex.Replace(text, @"<br\s?[/]?>", "\n\n");

			// Drops one trailing "\n\n". For example, "<p>a</p>" becomes "<p>a\n\n", then "<p>a",
			// then "a" once the remaining tags are removed.
			if (containsNewLinesEnd)
			{
				text = text.Substring(0, text.Length - "\n\n".Length);
			}

			return Regex.Replace(text, @"<[^>]*>", string.Empty);
		}

		private static TextStyler SetupClickAction(TextStyler styler, string action, object target, int rangeStart, int rangeLength)
		{
			if (target != null)
			{
				// The method name is the first run of characters without parentheses or spaces;
				// for example, "onTap({&quot;id&quot;:3})" gives "onTap".
				Match match = Regex.Match(action, @"[^() ]+");

				if (match.Success)
				{
					string methodName = match.Value;

					Type targetType = target.GetType();

					// Names are matched case-insensitively over public and non-public instance
					// methods, and the first match wins among overloads.
					MethodInfo method = targetType.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
						.FirstOrDefault(m => string.Equals(m.Name, methodName, StringComparison.InvariantCultureIgnoreCase));

					if (method != null)
					{
						object parameter = null;
						ParameterInfo firstParameter = method.GetParameters()?.FirstOrDefault();

						// Only the first parameter is filled. Its value is the text between the
						// first '(' and the last ')', with &quot; turned into quotes, such as
						// {"id":3}. If there are no parentheses, it stays null.
						if (firstParameter != null)
						{
							int firstParenthesisIndex = action.IndexOf('(');
							int lastParenthesisIndex = action.LastIndexOf(')');
							
							if (firstParenthesisIndex > 0 && lastParenthesisIndex > firstParenthesisIndex)
							{
								string rawJson = action.Substring(firstParenthesisIndex + 1, lastParenthesisIndex - firstParenthesisIndex - 1);
								rawJson = rawJson.Replace("&quot;", "\"");

								if (firstParameter.ParameterType == typeof(string))
								{
									parameter = rawJson;
								}
								else
								{
									// Deserialized once here with System.Text.Json, so malformed
									// JSON throws while styling rather than on click.
									parameter = JsonSerializer.Deserialize(rawJson, firstParameter.ParameterType);
								}
							}
						}

						// An argument array is passed only when the method declares parameters.
						return styler.WithClickAction(
							_ => method.Invoke(target, method.GetParameters()?.Length > 0 ? new[] { parameter } : null),
							true,
							rangeStart,
							rangeLength);
					}
				}
			}

			// With no target or no matching method, the range stays unstyled.
			return styler;
		}
	}
}
