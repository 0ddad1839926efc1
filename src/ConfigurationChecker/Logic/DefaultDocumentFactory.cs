/*
 * Turns a small HTML subset into WPF flow content: h1 to h4, p and hr elements become Paragraphs,
 * and inside p the b, i and a tags become bold runs, italic runs and hyperlinks.
 * GenerateParagraphs finds elements with one regex. Each p starts as a single Run that three
 * passes (bold, then italic, then anchors) split in place through _insertInline. Text outside
 * matched elements is dropped.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ConfigurationChecker.Logic
{
    public static class DefaultDocumentFactory
    {
        /// <summary>
        /// Read from DefaultHtmlFactory on every access, so both factories use one palette.
        /// </summary>
        public static Color BackgroundColor => DefaultHtmlFactory.BackgroundColor;
        public static Color ForegroundColor => DefaultHtmlFactory.ForegroundColor;
        public static Color AccentColor => DefaultHtmlFactory.AccentColor;

        /// <summary>
        /// Replaces the Run at i with the text before the first case-insensitive occurrence of the
        /// match, the formatted inline, and the text after it, leaving i on that tail. Example: "a
        /// &lt;b&gt;x&lt;/b&gt; c &lt;b&gt;y&lt;/b&gt;" becomes "a ", bold x, " c
        /// &lt;b&gt;y&lt;/b&gt;"; the caller's next match is then found at index 3 of the tail.
        /// </summary>
        private static void _insertInline(ref List<Inline> inlines, ref int i, Inline inline, Match m)
        {
            var text = (inlines[i] as Run)?.Text;

            // Deleting current inline
            inlines.RemoveAt(i);

            // Getting index of match in current inline
            var index = text.IndexOf(m.Value, StringComparison.OrdinalIgnoreCase);

            // Adding part of text before match
            var start = text?.Substring(0, index);
            inlines.Insert(i, new Run(start));

            // Adding formatted text
            inlines.Insert(i + 1, inline);

            // Adding part of text after match
            var tail = text.Substring(index + m.Length);
            inlines.Insert(i + 2, new Run(tail));

            // New inline iterator and skip formatted
            i = i + 2;
        }

        private static void _replaceBoldTags(ref List<Inline> inlines)
        {
            // Search in each inline
            for (var j = 0; j < inlines.Count; j++)
            {
                if (!(inlines[j] is Run run)) continue;

                // Search for regex
                foreach (Match m in new Regex("<b>([\\S\\s]*?)</b>").Matches(run.Text))
                {
                    // Generating formatted run
                    var formated = new Run(m.Groups[1].Value) {FontWeight = FontWeights.SemiBold};

                    _insertInline(ref inlines, ref j, formated, m);
                }
            }
        }

        private static void _replaceItalicTags(ref List<Inline> inlines)
        {
            // Search in each inline
            for (var j = 0; j < inlines.Count; j++)
            {
                // Bold Runs from the previous pass are still Runs, so italic tags inside them are
                // searched too.
                if (!(inlines[j] is Run run)) continue;

                // Search for regex
                foreach (Match m in new Regex("<i>([\\S\\s]*?)</i>").Matches(run.Text))
                {
                    // Generating formatted run
                    var formated = new Run(m.Groups[1].Value) {FontStyle = FontStyles.Italic};

                    _insertInline(ref inlines, ref j, formated, m);
                }
            }
        }

        /// <summary>
        /// Group 1 is the address and group 2 the link text. new Uri(string) accepts only absolute
        /// URIs, so a relative href throws out of GenerateParagraphs.
        /// </summary>
        private static void _replaceAnchorTags(ref List<Inline> inlines)
        {
            // Search in each inline
            for (var j = 0; j < inlines.Count; j++)
            {
                if (!(inlines[j] is Run run)) continue;

                // Search for regex
                foreach (Match m in new Regex("<a href=\"(.*?)\">([\\S\\s]*?)</a>").Matches(run.Text))
                {
                    // Parsing parameters
                    var url = m.Groups[1].Value;

                    // Generating formatted text
                    var hyperlink = new Hyperlink(new Run(m.Groups[2].Value))
                    {
                        Foreground = new SolidColorBrush(AccentColor),
                        NavigateUri = new Uri(url)
                    };


                    _insertInline(ref inlines, ref j, hyperlink, m);
                }
            }
        }


        /// <summary>
        /// Only lowercase, attribute-free &lt;br&gt; and &lt;hr&gt; are recognised. The \1
        /// back-reference makes the closing tag repeat the opening name; group 3 is the class value
        /// and group 4 the content, which may span lines.
        /// </summary>
        public static List<Paragraph> GenerateParagraphs(string html)
        {
            html = html.Replace("<br>", "\n");
            var paragraphs = new List<Paragraph>();

            // Parsing
            foreach (Match m in new Regex("<(h[1234]|p)[^>]*?(class=\"(.*?)\")?>([\\S\\s]*?)</\\1>|<hr>").Matches(html))
            {
                // Temporally paragraph
                var paragraph = new Paragraph();

                // An <hr> match leaves group 1 empty, so no case runs and the check below sets the
                // paragraph.
                switch (m.Groups[1].Value)
                {
                    case "h1":
                    case "h2":
                    case "h3":
                    case "h4":

                        // Get font size by type of h-tag

                        var fontSize = m.Value.StartsWith("<h1") ? 24 :
                            m.Value.StartsWith("<h2") ? 22 :
                            m.Value.StartsWith("<h3") ? 20 :
                            m.Value.StartsWith("<h4") ? 18 : 16;
                        var color = ForegroundColor;

                        // Colour is chosen by substring: "success" gives GreenYellow and "fail"
                        // gives Red, and fail wins when both appear because it is checked second.
                        if (m.Groups[2].Success)
                        {
                            var classAttr = m.Groups[3].Value;

                            // Set color by class attribute
                            if (classAttr.Contains("success"))
                                color = Colors.GreenYellow;

                            if (classAttr.Contains("fail"))
                                color = Colors.Red;
                        }

                        // Heading content becomes one plain Run, so tags inside a heading stay as
                        // literal text.
                        paragraph = new Paragraph(new Run(m.Groups[4].Value))
                        {
                            Foreground = new SolidColorBrush(color),
                            FontWeight = FontWeights.Bold,
                            Margin = new Thickness(0),
                            LineHeight = fontSize,
                            FontSize = fontSize
                        };
                        break;

                    case "p":
                        var innerHtml = m.Groups[4].Value;

                        // Creating inlines ([b][i][a][run])
                        var inlines = new List<Inline>
                        {
                            new Run(innerHtml)
                        };

                        // Inserting formatted inlines
                        _replaceBoldTags(ref inlines);
                        _replaceItalicTags(ref inlines);
                        _replaceAnchorTags(ref inlines);

                        paragraph = new Paragraph
                        {
                            FontSize = 16,
                            Margin = new Thickness(0, 5, 0, 5)
                        };

                        // Adding all inlines to paragraph
                        paragraph.Inlines.AddRange(inlines);
                        break;
                }

                // If <hr> - break line
                if (m.Value == "<hr>")
                {
                    paragraph = new Paragraph(new Run("——————————————————————————————"))
                    {
                        FontSize = 16,
                        Margin = new Thickness(0, 5, 0, 5)
                    };
                }

                paragraphs.Add(paragraph);
            }

            return paragraphs;
        }

        public static FlowDocument GenerateDocument(string html)
        {
            var document = new FlowDocument();

            foreach (var paragraph in GenerateParagraphs(html))
                document.Blocks.Add(paragraph);

            return document;
        }
        
        /// <summary>
        /// A new empty document is built on every read, so callers never share one instance.
        /// </summary>
        public static FlowDocument DefaultDocument => new FlowDocument();
    }
}
