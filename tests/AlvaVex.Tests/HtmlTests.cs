/*
 * The HTML page of all fragments, written silently on start and after the settings,
 * on request with a message, and before it is handed to the browser; and what the page holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PribeNex.Bibliothek;
using Xunit;

namespace AlvaVex.Tests
{
    public class HtmlTests
    {
        [Fact]
        public void Browser_SchreibtSeiteBeimStartNachEinstellungenUndAufKnopfdruck()
        {
            Umgebung.NeueDatenbank();
            AppSettings.AusgabeOrdner = Umgebung.NeuerOrdner();
            string neuerOrdner = Path.Combine(Umgebung.NeuerOrdner(), "Ausgabe");

            // The first handler moves the output folder in the settings dialog; the second answers
            // the success box of HTML aktualisieren.
            using (var browser = new CodeFragmentsBrowserForm())
            using (var dialoge = new ModaleDialoge(
                einstellungen =>
                {
                    Umgebung.Alle<TextBox>(einstellungen).First().Text = neuerOrdner;
                    Umgebung.Knopf(einstellungen, "OK").PerformClick();
                },
                ModaleDialoge.Antwort(DialogResult.OK)))
            {
                browser.Show();
                // Showing the browser has already written the page without any dialog, since the
                // titles below list none for it.
                string seite = File.ReadAllText(AppSettings.HtmlAusgabeDatei);
                // Each of the seven samples appears once as a code-fragment element.
                Assert.Equal(7, Regex.Matches(seite, "class=\"code-fragment\"").Count);
                // Categories show up as filter options whose value and text are both the category
                // name.
                Assert.Contains("<option value=\"SQL Server\">SQL Server</option>", seite);
                // Each fragment carries its Id and its category name as a data attribute.
                Assert.Contains("id=\"7\" data-category=\"Allgemein\"", seite);

                Umgebung.Knopf(browser, "Einstellungen").PerformClick();
                // After the settings are accepted, the page is written again as codeFragments.html
                // in the newly chosen folder.
                string datei = Path.Combine(neuerOrdner, "codeFragments.html");
                Assert.True(File.Exists(datei));

                File.Delete(datei);
                // The button rewrites the deleted page and reports it in the only Erfolg box.
                Umgebung.Knopf(browser, "HTML aktualisieren").PerformClick();
                Assert.True(File.Exists(datei));
                Assert.Equal(new[] { "Einstellungen", "Erfolg" }, dialoge.Titel);
            }
        }

        [Fact]
        public void ImBrowserOeffnen_NurMitSeite_RefreshSchreibtSieVorher()
        {
            Umgebung.NeueDatenbank();
            AppSettings.AusgabeOrdner = Umgebung.NeuerOrdner();

            // Mono here cannot hand the page to a browser and reports that in a box, which is
            // answered like every other.
            using (var browser = new CodeFragmentsBrowserForm())
            using (var dialoge = new ModaleDialoge(ModaleDialoge.Antwort(DialogResult.OK), ModaleDialoge.Antwort(DialogResult.OK)))
            {
                browser.Show();
                File.Delete(AppSettings.HtmlAusgabeDatei);
                // With the page missing, opening it in the browser only shows an Info box and
                // writes nothing.
                Umgebung.Knopf(browser, "Im Browser öffnen").PerformClick();
                Assert.Equal(new[] { "Info" }, dialoge.Titel);

                // RefreshAndOpenHtml writes the page first, so it exists even though the handoff
                // itself fails here and uses up the second answer.
                browser.RefreshAndOpenHtml();
                Assert.True(File.Exists(AppSettings.HtmlAusgabeDatei));
            }
        }

        [Fact]
        public void Seite_TeiltTagsAmSemikolonVerlinktNummernUndMaskiert()
        {
            string datei = Path.Combine(Umgebung.NeuerOrdner(), "seite.html");
            CodeFragmentHelper.GenerateHtmlFile(new List<CodeFragment>
            {
                new CodeFragment
                {
                    // The title contains markup, the description has one link to a numeric anchor
                    // and one to a non-numeric one, and the tags contain an empty entry.
                    ID = "3", Title = "A <b>", Description = "[Siehe](#7) und [x](#abc)", Code = "SELECT 1 FROM t",
                    Category = "SQL", Tags = "ui; drag;;tiles", CreateDate = new DateTime(2026, 1, 2)
                }
            }, datei);

            string seite = File.ReadAllText(datei);
            // Tags are split at semicolons, trimmed, and the empty entry between ";;" is dropped.
            Assert.Equal(new[] { "ui", "drag", "tiles" },
                Regex.Matches(seite, "<span class=\"tag\">(.*?)</span>").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Contains("<a href=\"#7\"", seite);
            // Only a link to a numeric anchor becomes an HTML link; the other one stays as literal
            // text.
            Assert.Contains("[x](#abc)", seite);
            // The title is HTML-encoded, so markup inside it is shown instead of interpreted.
            Assert.Contains("<h2>A &lt;b&gt;</h2>", seite);
            // Category SQL becomes the code block class language-sql.
            Assert.Contains("class=\"language-sql\"", seite);
            // The creation date is written as day.month.year, here 02.01.2026.
            Assert.Contains("02.01.2026", seite);

            // An empty list writes nothing and leaves the old page.
            Assert.False(new CodeFragmentExportManager(Path.GetDirectoryName(datei)).GenerateHtmlSilent(new List<CodeFragment>()));
        }
    }
}
