/*
 * Builds one self-contained HTML page from a list of snippets and writes it as UTF-8 to the given
 * path, overwriting any earlier file. The page has embedded CSS, a search box and a category list
 * filled from the distinct categories, and one card per snippet ordered by title, with escaped
 * title, description, code and metadata. Each code block gets a highlight.js language class
 * guessed by keyword matching, and descriptions may link to other cards through [text](#id)
 * syntax. Highlighting and filtering run in the browser, with highlight.js and its theme loaded
 * from a public CDN.
 */
using PribeNex.Bibliothek;
using System;
using System.Linq;
using System.Text;

namespace AlvaVex
{
    /// <summary>
    /// Hilfsklasse zum Generieren von HTML-Dateien mit Code Highlighting.
    /// </summary>
    public static class CodeFragmentHelper
    {
        /// <summary>
        /// Generiert eine HTML-Datei mit allen Code Fragments und Syntax Highlighting.
        /// </summary>
        public static void GenerateHtmlFile(System.Collections.Generic.List<CodeFragment> fragments, string outputPath)
        {
            // Nothing is written for an empty list, so an existing file keeps its old content.
            if (fragments == null || fragments.Count == 0)
                return;

            // The whole page is assembled in memory and written in one call at the end, so a
            // failure before that leaves any existing file untouched.
            var htmlBuilder = new StringBuilder();

            htmlBuilder.AppendLine(@"<!DOCTYPE html>");
            // The page language is German, matching the fixed labels below.
            htmlBuilder.AppendLine(@"<html lang=""de"">");
            htmlBuilder.AppendLine(@"<head>");
            // Declares UTF-8 to match the encoding used by File.WriteAllText at the end.
            htmlBuilder.AppendLine(@"    <meta charset=""UTF-8"">");
            htmlBuilder.AppendLine(@"    <meta name=""viewport"" content=""width=device-width, initial-scale=1.0"">");
            htmlBuilder.AppendLine(@"    <title>Code Fragments</title>");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"    <!-- Highlight.js CSS für Syntax Highlighting -->");
            // Theme stylesheet for highlight.js; without network access the page still works, but
            // code appears unhighlighted in the plain .code-block colours.
            htmlBuilder.AppendLine(@"    <link rel=""stylesheet"" href=""https://cdnjs.cloudflare.com/ajax/libs/highlight.js/11.8.0/styles/atom-one-dark.min.css"">");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"    <style>");
            // Border-box sizing makes the paddings below count inside the stated widths, which the
            // grid arithmetic in .meta relies on.
            htmlBuilder.AppendLine(@"        * {");
            htmlBuilder.AppendLine(@"            margin: 0;");
            htmlBuilder.AppendLine(@"            padding: 0;");
            htmlBuilder.AppendLine(@"            box-sizing: border-box;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        body {");
            htmlBuilder.AppendLine(@"            font-family: -apple-system, BlinkMacSystemFont, 'Segoe UI', 'Helvetica Neue', sans-serif, 'Apple Color Emoji', 'Segoe UI Emoji', 'Segoe UI Symbol';");
            // The same purple gradient is repeated for the page background, the header and every
            // card header.
            htmlBuilder.AppendLine(@"            background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);");
            htmlBuilder.AppendLine(@"            min-height: 100vh;");
            htmlBuilder.AppendLine(@"            padding: 20px;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            // Centres the page content in a white panel at most 1200px wide.
            htmlBuilder.AppendLine(@"        .container {");
            htmlBuilder.AppendLine(@"            max-width: 1200px;");
            htmlBuilder.AppendLine(@"            margin: 0 auto;");
            htmlBuilder.AppendLine(@"            background: white;");
            htmlBuilder.AppendLine(@"            border-radius: 12px;");
            htmlBuilder.AppendLine(@"            box-shadow: 0 10px 40px rgba(0, 0, 0, 0.3);");
            // Clips the header gradient to the rounded corners of the white panel.
            htmlBuilder.AppendLine(@"            overflow: hidden;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .header {");
            htmlBuilder.AppendLine(@"            background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);");
            htmlBuilder.AppendLine(@"            color: white;");
            htmlBuilder.AppendLine(@"            padding: 40px 20px;");
            htmlBuilder.AppendLine(@"            text-align: center;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .header h1 {");
            htmlBuilder.AppendLine(@"            font-size: 2.5em;");
            htmlBuilder.AppendLine(@"            margin-bottom: 10px;");
            htmlBuilder.AppendLine(@"            font-family: -apple-system, BlinkMacSystemFont, 'Segoe UI', 'Helvetica Neue', sans-serif, 'Apple Color Emoji', 'Segoe UI Emoji', 'Segoe UI Symbol';");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .header p {");
            htmlBuilder.AppendLine(@"            font-size: 1.1em;");
            htmlBuilder.AppendLine(@"            opacity: 0.9;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .controls {");
            htmlBuilder.AppendLine(@"            display: flex;");
            htmlBuilder.AppendLine(@"            justify-content: center;");
            htmlBuilder.AppendLine(@"            gap: 15px;");
            // Lets the select drop below the search box on narrow windows.
            htmlBuilder.AppendLine(@"            flex-wrap: wrap;");
            htmlBuilder.AppendLine(@"            padding: 20px;");
            htmlBuilder.AppendLine(@"            background: #f5f5f5;");
            htmlBuilder.AppendLine(@"            border-bottom: 1px solid #ddd;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .controls input, .controls select {");
            htmlBuilder.AppendLine(@"            padding: 10px 15px;");
            htmlBuilder.AppendLine(@"            border: 1px solid #ddd;");
            htmlBuilder.AppendLine(@"            border-radius: 6px;");
            htmlBuilder.AppendLine(@"            font-size: 1em;");
            htmlBuilder.AppendLine(@"            font-family: -apple-system, BlinkMacSystemFont, 'Segoe UI', 'Helvetica Neue', sans-serif, 'Apple Color Emoji', 'Segoe UI Emoji', 'Segoe UI Symbol';");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .controls input {");
            // The search box takes the free width, never below 200px, while the select keeps its
            // natural size.
            htmlBuilder.AppendLine(@"            flex: 1;");
            htmlBuilder.AppendLine(@"            min-width: 200px;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .content {");
            htmlBuilder.AppendLine(@"            padding: 30px;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            // One card per snippet; the bottom margin separates cards, and hidden cards take no
            // space because the script sets display to none.
            htmlBuilder.AppendLine(@"        .code-fragment {");
            htmlBuilder.AppendLine(@"            margin-bottom: 40px;");
            htmlBuilder.AppendLine(@"            border: 1px solid #e0e0e0;");
            htmlBuilder.AppendLine(@"            border-radius: 8px;");
            htmlBuilder.AppendLine(@"            overflow: hidden;");
            htmlBuilder.AppendLine(@"            box-shadow: 0 2px 10px rgba(0, 0, 0, 0.1);");
            // Animates the hover lift defined in .code-fragment:hover.
            htmlBuilder.AppendLine(@"            transition: transform 0.3s, box-shadow 0.3s;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .code-fragment:hover {");
            htmlBuilder.AppendLine(@"            transform: translateY(-5px);");
            htmlBuilder.AppendLine(@"            box-shadow: 0 5px 20px rgba(0, 0, 0, 0.15);");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .fragment-header {");
            htmlBuilder.AppendLine(@"            background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);");
            htmlBuilder.AppendLine(@"            color: white;");
            htmlBuilder.AppendLine(@"            padding: 15px 20px;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .fragment-header h2 {");
            htmlBuilder.AppendLine(@"            margin: 0;");
            htmlBuilder.AppendLine(@"            font-size: 1.5em;");
            htmlBuilder.AppendLine(@"            font-family: -apple-system, BlinkMacSystemFont, 'Segoe UI', 'Helvetica Neue', sans-serif, 'Apple Color Emoji', 'Segoe UI Emoji', 'Segoe UI Symbol';");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .fragment-body {");
            htmlBuilder.AppendLine(@"            padding: 20px;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .description {");
            htmlBuilder.AppendLine(@"            margin-bottom: 20px;");
            htmlBuilder.AppendLine(@"            padding: 15px;");
            htmlBuilder.AppendLine(@"            background: #f9f9f9;");
            htmlBuilder.AppendLine(@"            border-left: 4px solid #667eea;");
            htmlBuilder.AppendLine(@"            border-radius: 4px;");
            htmlBuilder.AppendLine(@"            line-height: 1.6;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .code-block {");
            htmlBuilder.AppendLine(@"            background: #2d2d2d;");
            htmlBuilder.AppendLine(@"            border-radius: 6px;");
            // The pre element does not wrap lines, so long code lines scroll horizontally inside
            // the block instead of widening the card.
            htmlBuilder.AppendLine(@"            overflow-x: auto;");
            htmlBuilder.AppendLine(@"            margin-bottom: 15px;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .code-block pre {");
            htmlBuilder.AppendLine(@"            margin: 0;");
            htmlBuilder.AppendLine(@"            padding: 15px;");
            htmlBuilder.AppendLine(@"            color: #e8e8e8;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .code-block code {");
            htmlBuilder.AppendLine(@"            font-family: 'Courier New', Courier, monospace;");
            htmlBuilder.AppendLine(@"            font-size: 0.95em;");
            htmlBuilder.AppendLine(@"            line-height: 1.5;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .meta {");
            htmlBuilder.AppendLine(@"            display: grid;");
            // Fits as many columns of at least 200px as the width allows: with the full 1200px
            // container, minus 60px content padding, 2px card border and 40px body padding, 1098px
            // remain; five columns need 1060px including four 15px gaps, while six need 1275px, so
            // five columns are used.
            htmlBuilder.AppendLine(@"            grid-template-columns: repeat(auto-fit, minmax(200px, 1fr));");
            htmlBuilder.AppendLine(@"            gap: 15px;");
            htmlBuilder.AppendLine(@"            margin-top: 15px;");
            htmlBuilder.AppendLine(@"            padding-top: 15px;");
            htmlBuilder.AppendLine(@"            border-top: 1px solid #eee;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .meta-item {");
            htmlBuilder.AppendLine(@"            font-size: 0.9em;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .meta-label {");
            htmlBuilder.AppendLine(@"            font-weight: bold;");
            htmlBuilder.AppendLine(@"            color: #667eea;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .meta-value {");
            htmlBuilder.AppendLine(@"            color: #555;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .tags {");
            htmlBuilder.AppendLine(@"            display: flex;");
            htmlBuilder.AppendLine(@"            flex-wrap: wrap;");
            htmlBuilder.AppendLine(@"            gap: 8px;");
            htmlBuilder.AppendLine(@"            margin-top: 10px;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .tag {");
            htmlBuilder.AppendLine(@"            display: inline-block;");
            htmlBuilder.AppendLine(@"            background: #e0e7ff;");
            htmlBuilder.AppendLine(@"            color: #667eea;");
            htmlBuilder.AppendLine(@"            padding: 5px 12px;");
            htmlBuilder.AppendLine(@"            border-radius: 20px;");
            htmlBuilder.AppendLine(@"            font-size: 0.85em;");
            htmlBuilder.AppendLine(@"            font-weight: 500;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        .no-results {");
            htmlBuilder.AppendLine(@"            text-align: center;");
            htmlBuilder.AppendLine(@"            padding: 40px;");
            htmlBuilder.AppendLine(@"            color: #999;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        /* Highlight.js angepasste Farben */");
            // Overrides the theme's background and base text with !important so highlighted blocks
            // keep the same dark grey as .code-block; token colours still come from the theme.
            htmlBuilder.AppendLine(@"        .hljs {");
            htmlBuilder.AppendLine(@"            background: #2d2d2d !important;");
            htmlBuilder.AppendLine(@"            color: #e8e8e8 !important;");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"    </style>");
            htmlBuilder.AppendLine(@"</head>");
            htmlBuilder.AppendLine(@"<body>");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"    <div class=""container"">");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        <!-- Header -->");
            htmlBuilder.AppendLine(@"        <div class=""header"">");
            htmlBuilder.AppendLine(@"            <h1>&#x1F4BB; Code Fragments</h1>");
            // Stamps the local time of generation in day.month.year order with 24-hour time.
            htmlBuilder.AppendLine($"            <p>Generiert am {DateTime.Now:dd.MM.yyyy HH:mm:ss}</p>");
            htmlBuilder.AppendLine(@"        </div>");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        <!-- Suchfilter -->");
            htmlBuilder.AppendLine(@"        <div class=""controls"">");
            // The script reads this input by id on every keystroke.
            htmlBuilder.AppendLine(@"            <input type=""text"" id=""searchInput"" placeholder=""&#x1F50D; Suche nach Title, Description, Code..."">");
            htmlBuilder.AppendLine(@"            <select id=""categoryFilter"">");
            // An empty value means no category filter; the script treats an empty selection as
            // matching every card.
            htmlBuilder.AppendLine(@"                <option value="""">&#x1F3F7;&#xFE0F; Alle Kategorien</option>");

            // Kategorien sammeln und als Optionen hinzufügen
            foreach (var category in fragments
                .Select(f => f.Category)
                .Distinct()
                .OrderBy(c => c))
            {
                // Null or empty categories get no option, yet such cards still show under the
                // all-categories entry. Distinct ran before this check and is case-sensitive, so
                // "Sql" and "SQL" become two options; the script compares lower-cased values, so
                // either option shows the cards of both.
                if (!string.IsNullOrEmpty(category))
                {
                    // Escaped the same way as the data-category attribute below, so once the
                    // browser decodes both, the option value and the card attribute compare equal.
                    string escapedOption = System.Security.SecurityElement.Escape(category);
                    htmlBuilder.AppendLine($@"                <option value=""{escapedOption}"">{escapedOption}</option>");
                }
            }

            htmlBuilder.AppendLine(@"            </select>");
            htmlBuilder.AppendLine(@"        </div>");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        <!-- Code Fragments -->");
            htmlBuilder.AppendLine(@"        <div class=""content"" id=""fragmentsContainer"">");

            // Jedes Fragment als HTML-Element generieren
            foreach (var fragment in fragments.OrderBy(f => f.Title))
            {
                // Detection runs on the raw code, before escaping turns angle brackets into
                // entities.
                string language = DetectLanguage(fragment.Code);
                // Escaping makes <, >, & and quotes display as text in the page; highlight.js
                // later reads the decoded text content.
                string escapedCode = System.Security.SecurityElement.Escape(fragment.Code);
                string escapedTitle = System.Security.SecurityElement.Escape(fragment.Title);
                // Escaping happens first, so any markup typed in the description is shown
                // literally and only the anchors added by the link conversion remain live tags.
                // The conversion still matches because brackets, parentheses, # and digits are not
                // escaped.
                string escapedDescription = ConvertMarkdownLinksToHtml(System.Security.SecurityElement.Escape(fragment.Description));
                // The same escaped category feeds both the data attribute and the visible meta
                // row.
                string escapedCategory = System.Security.SecurityElement.Escape(fragment.Category);
                string escapedCreator = System.Security.SecurityElement.Escape(fragment.CreatorName);
                string escapedFilePath = System.Security.SecurityElement.Escape(fragment.FilePath);

                // The card id is the snippet id, which is what a converted #number description
                // link jumps to; data-category is what the filter script compares.
                htmlBuilder.AppendLine($@"            <div class=""code-fragment"" id=""{fragment.ID}"" data-category=""{escapedCategory}"">");
                htmlBuilder.AppendLine($@"                <div class=""fragment-header"">");
                htmlBuilder.AppendLine($@"                    <h2>{escapedTitle}</h2>");
                htmlBuilder.AppendLine($@"                </div>");
                htmlBuilder.AppendLine($@"                <div class=""fragment-body"">");

                // No description block is emitted when it is empty, which is why the script looks
                // it up with optional chaining.
                if (!string.IsNullOrEmpty(escapedDescription))
                {
                    htmlBuilder.AppendLine($@"                    <div class=""description"">");
                    htmlBuilder.AppendLine($@"                        {escapedDescription}");
                    htmlBuilder.AppendLine($@"                    </div>");
                }

                htmlBuilder.AppendLine($@"                    <div class=""code-block"">");
                // The language-X class tells highlightAll which grammar to use instead of
                // auto-detecting.
                htmlBuilder.AppendLine($@"                        <pre><code class=""language-{language}"">{escapedCode}</code></pre>");
                htmlBuilder.AppendLine($@"                    </div>");

                htmlBuilder.AppendLine($@"                    <div class=""meta"">");
                htmlBuilder.AppendLine($@"                        <div class=""meta-item""><span class=""meta-label"">Kategorie:</span> <span class=""meta-value"">{escapedCategory}</span></div>");
                htmlBuilder.AppendLine($@"                        <div class=""meta-item""><span class=""meta-label"">Creator:</span> <span class=""meta-value"">{escapedCreator}</span></div>");
                // Only the date part of CreateDate is shown, as day.month.year.
                htmlBuilder.AppendLine($@"                        <div class=""meta-item""><span class=""meta-label"">Erstellt:</span> <span class=""meta-value"">{fragment.CreateDate:dd.MM.yyyy}</span></div>");

                // The file row appears only when a path is set, so the grid holds three or four
                // items per card.
                if (!string.IsNullOrEmpty(escapedFilePath))
                {
                    htmlBuilder.AppendLine($@"                        <div class=""meta-item""><span class=""meta-label"">Datei:</span> <span class=""meta-value"">{escapedFilePath}</span></div>");
                }

                if (!string.IsNullOrEmpty(fragment.Tags))
                {
                    // Spans from the first to the last grid line, so the tags always take a full
                    // row below the other items.
                    htmlBuilder.AppendLine($@"                        <div style=""grid-column: 1 / -1;"">");
                    htmlBuilder.AppendLine($@"                            <span class=""meta-label"">Tags:</span>");
                    htmlBuilder.AppendLine($@"                            <div class=""tags"">");
                    // Semicolons separate tags; empty pieces are dropped and each piece is trimmed,
                    // so "ui; drag;;tiles" gives three tags: ui, drag and tiles.
                    foreach (var tag in fragment.Tags.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string escapedTag = System.Security.SecurityElement.Escape(tag.Trim());
                        htmlBuilder.AppendLine($@"                                <span class=""tag"">{escapedTag}</span>");
                    }
                    htmlBuilder.AppendLine($@"                            </div>");
                    htmlBuilder.AppendLine($@"                        </div>");
                }

                htmlBuilder.AppendLine($@"                    </div>");
                htmlBuilder.AppendLine($@"                </div>");
                htmlBuilder.AppendLine($@"            </div>");
            }

            // Closes the fragments container and then the outer panel.
            htmlBuilder.AppendLine(@"        </div>");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"    </div>");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"    <!-- Highlight.js Script (CDN) -->");
            // The scripts sit at the end of the body so every card already exists when they run;
            // no load event is awaited.
            htmlBuilder.AppendLine(@"    <script src=""https://cdnjs.cloudflare.com/ajax/libs/highlight.js/11.8.0/highlight.min.js""></script>");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"    <!-- Initalisiere Highlight.js -->");
            htmlBuilder.AppendLine(@"    <script>");
            // Highlights every pre code element using its language class; it changes only the
            // markup inside the code element, not its text content.
            htmlBuilder.AppendLine(@"        hljs.highlightAll();");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        // Suchfunktion");
            htmlBuilder.AppendLine(@"        const searchInput = document.getElementById('searchInput');");
            htmlBuilder.AppendLine(@"        const categoryFilter = document.getElementById('categoryFilter');");
            // Cards are collected once; the page is static, so no later additions need to be
            // picked up.
            htmlBuilder.AppendLine(@"        const fragments = document.querySelectorAll('.code-fragment');");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"        function filterFragments() {");
            htmlBuilder.AppendLine(@"            const searchTerm = searchInput.value.toLowerCase();");
            // Both sides are lower-cased, so category matching ignores case but is otherwise
            // exact.
            htmlBuilder.AppendLine(@"            const selectedCategory = categoryFilter.value.toLowerCase();");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"            fragments.forEach(fragment => {");
            // The title comes from the h2 in the card header, as text without markup.
            htmlBuilder.AppendLine(@"                const title = fragment.querySelector('.fragment-header h2').textContent.toLowerCase();");
            // Cards without a description have no .description element; the fallback empty string
            // keeps includes working.
            htmlBuilder.AppendLine(@"                const description = fragment.querySelector('.description')?.textContent.toLowerCase() || '';");
            // textContent returns the plain code even after highlighting has wrapped tokens in
            // spans, so searching still sees the original text.
            htmlBuilder.AppendLine(@"                const code = fragment.querySelector('code').textContent.toLowerCase();");
            htmlBuilder.AppendLine(@"                const category = fragment.getAttribute('data-category').toLowerCase();");
            htmlBuilder.AppendLine(@"");
            // An empty search matches everything; otherwise a card matches when the term is a
            // substring of title, description or code, e.g. "join" finds a card whose code
            // contains "String.Join", since both are lower-cased.
            htmlBuilder.AppendLine(@"                const matchesSearch = !searchTerm || title.includes(searchTerm) || description.includes(searchTerm) || code.includes(searchTerm);");
            // With a category chosen, a card shows only if its attribute equals the option value;
            // both filters must pass for the card to stay visible.
            htmlBuilder.AppendLine(@"                const matchesCategory = !selectedCategory || category === selectedCategory;");
            htmlBuilder.AppendLine(@"");
            // Cards are hidden rather than removed, so clearing the filters brings them back.
            htmlBuilder.AppendLine(@"                fragment.style.display = (matchesSearch && matchesCategory) ? 'block' : 'none';");
            htmlBuilder.AppendLine(@"            });");
            htmlBuilder.AppendLine(@"        }");
            htmlBuilder.AppendLine(@"");
            // The input event fires on every change of the text and the change event fires when
            // another category is chosen; both rerun the whole filter.
            htmlBuilder.AppendLine(@"        searchInput.addEventListener('input', filterFragments);");
            htmlBuilder.AppendLine(@"        categoryFilter.addEventListener('change', filterFragments);");
            htmlBuilder.AppendLine(@"    </script>");
            htmlBuilder.AppendLine(@"");
            htmlBuilder.AppendLine(@"</body>");
            htmlBuilder.AppendLine(@"</html>");

            // Overwrites any existing file; I/O errors propagate to the caller, and the export
            // manager turns them into a message box.
            System.IO.File.WriteAllText(outputPath, htmlBuilder.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Erkennt die Programmiersprache basierend auf Schlüsselwörtern im Code.
        /// </summary>
        private static string DetectLanguage(string code)
        {
            // Empty or missing code falls back to C#, the same as the final default.
            if (string.IsNullOrEmpty(code))
                return "csharp";

            // Lower-casing makes every keyword test case-insensitive, and trimming lets the JSON
            // and XML StartsWith tests ignore leading whitespace. The tests below run in a fixed
            // order and the first hit wins: "SELECT id FROM t" becomes "select id from t" and
            // stops at the SQL test, "  [1,2]" becomes "[1,2]" and reaches the JSON test, and a
            // script containing "using " in a comment is labelled C# before the JavaScript test is
            // reached.
            code = code.ToLower().Trim();

            // C# / .NET
            if (code.Contains("using ") || code.Contains("namespace ") || code.Contains("public class "))
                return "csharp";

            // SQL
            if (code.Contains("select ") || code.Contains("insert into") ||
                code.Contains("update ") || code.Contains("delete from") ||
                code.Contains("create procedure"))
                return "sql";

            // JavaScript
            if (code.Contains("function ") || code.Contains("const ") ||
                code.Contains("var ") || code.Contains("javascript"))
                return "javascript";

            // HTML
            if (code.Contains("<html") || code.Contains("<body") || code.Contains("<!doctype"))
                return "html";

            // JSON
            if (code.StartsWith("{") || code.StartsWith("["))
                return "json";

            // Python
            if (code.Contains("def ") || code.Contains("import ") || code.Contains("class "))
                return "python";

            // XML
            if (code.StartsWith("<?xml") || (code.Contains("<") && code.Contains("/>")))
                return "xml";

            // Default: C#
            return "csharp";
        }

        /// <summary>
        /// Konvertiert Markdown-Links [Text](#zahl) zu HTML-Anker-Links.
        /// </summary>
        private static string ConvertMarkdownLinksToHtml(string text)
        {
            // Empty or missing text is returned unchanged. The pattern below accepts only
            // non-empty link text without ] and a purely numeric anchor: "[Siehe Beispiel](#42)"
            // becomes a link to the card with id 42, while "[x](#abc)" stays as typed.
            if (string.IsNullOrEmpty(text))
                return text;

            // Regex um Markdown-Links zu finden: [Text](#zahl)
            var regex = new System.Text.RegularExpressions.Regex(@"\[([^\]]+)\]\(#(\d+)\)");

            // Ersetze mit HTML-Ankern: <a href="#zahl">Text</a>
            return regex.Replace(text, @"<a href=""#$2"" style=""color: #667eea; text-decoration: none; font-weight: 500; border-bottom: 1px dotted #667eea; cursor: pointer;"">$1</a>");
        }
    }
}
