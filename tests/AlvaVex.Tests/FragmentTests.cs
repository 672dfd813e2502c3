/*
 * Browsing, adding, editing and deleting fragments in the main window, with the
 * editor and the message boxes answered as a user would.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PribeNex;
using PribeNex.Bibliothek;
using Xunit;

namespace AlvaVex.Tests
{
    public class FragmentTests
    {
        /// <summary>
        /// The fragment list is found by its control name codeFragmentsListBox.
        /// </summary>
        private static ListBox Liste(Form browser) => Umgebung.Finde<ListBox>(browser, "codeFragmentsListBox");

        [Fact]
        public void Browser_ListetNachTitelUndZeigtDetailsDesGewaehlten()
        {
            // A deleted category leaves its fragments without a category name.
            new CategoryManager(Umgebung.NeueDatenbank()).DeleteCategory(3);

            using (var browser = new CodeFragmentsBrowserForm())
            {
                browser.Show();
                // All seven titles are listed in alphabetical order, including those whose
                // category was deleted.
                Assert.Equal(new[]
                {
                    "Liste gruppieren und sortieren (LINQ)", "PowerShell: Alte Dateien aufräumen", "SQL-Abfrage mit Parameter ausführen",
                    "T-SQL: Datensatz einfügen oder aktualisieren (MERGE)", "Textdatei zeilenweise einlesen", "Willkommen bei AlvaVex",
                    "WinForms: Ordner auswählen lassen"
                }, Liste(browser).Items.Cast<string>());

                // Index 4 is "Textdatei zeilenweise einlesen", whose category is C#.
                Liste(browser).SelectedIndex = 4;
                Assert.Equal("C#", Umgebung.Finde<TextBox>(browser, "txtCategory").Text);
                Assert.StartsWith("Liest eine Textdatei", Umgebung.Finde<TextBox>(browser, "txtDescription").Text);
                Assert.StartsWith("using System;", Umgebung.Finde<RichTextBox>(browser, "txtCode").Text);

                Liste(browser).SelectedIndex = 0;
                // The first title's category was deleted, so the field is empty; this also proves
                // the field is cleared instead of keeping C# from the previous selection.
                Assert.Equal(string.Empty, Umgebung.Finde<TextBox>(browser, "txtCategory").Text);
            }
        }

        [Fact]
        public void Neu_VerlangtTitelUndSpeichertMitNaechsterId()
        {
            var datenbank = new SqlDatenbank(Umgebung.NeueDatenbank());
            using (var browser = new CodeFragmentsBrowserForm())
            using (var dialoge = new ModaleDialoge(
                editor =>
                {
                    // Saving with an empty title brings up the Validierung box answered by the
                    // second handler; only then are the fields filled and saved again.
                    Umgebung.Knopf(editor, "Speichern").PerformClick();
                    Umgebung.Finde<TextBox>(editor, "textBoxTitle").Text = "Aaa Kachel";
                    // WinForms is picked by name in the combo box and stored below as category 5.
                    Umgebung.Finde<ComboBox>(editor, "comboBoxCategory").SelectedItem = "WinForms";
                    Umgebung.Finde<TextBox>(editor, "textBoxTags").Text = "ui; drag";
                    Umgebung.Knopf(editor, "Speichern").PerformClick();
                },
                ModaleDialoge.Antwort(DialogResult.OK)))
            {
                browser.Show();
                Umgebung.Knopf(browser, "+ Neu").PerformClick();

                // Exactly one validation box appears, so the second save with a title goes through
                // without further dialogs.
                Assert.Equal(new[] { "Neues Code Fragment", "Validierung" }, dialoge.Titel);
                // "Aaa Kachel" sorts before all samples, so after the refresh it sits at index 0.
                Liste(browser).SelectedIndex = 0;
                Assert.Equal("Aaa Kachel", Liste(browser).SelectedItem);
                Assert.Equal("WinForms", Umgebung.Finde<TextBox>(browser, "txtCategory").Text);
            }

            var zeile = datenbank.ExecuteQuery("SELECT Id, Category, CreatorName, Tags FROM CodeFragments WHERE Title = 'Aaa Kachel'").Single();
            // The new row takes the next Id after the samples 1 to 7.
            Assert.Equal(8L, zeile["Id"]);
            Assert.Equal(5, zeile["Category"]);
            // The creator is taken from the Windows user name of the running process.
            Assert.Equal(Environment.UserName, zeile["CreatorName"]);
            Assert.Equal("ui; drag", zeile["Tags"]);
        }

        [Fact]
        public void Bearbeiten_AendertGewaehltesFragment()
        {
            var datenbank = new SqlDatenbank(Umgebung.NeueDatenbank());
            // LastUpdateDate must be no earlier than one second before the edit started.
            DateTime vorher = DateTime.Now.AddSeconds(-1);
            using (var browser = new CodeFragmentsBrowserForm())
            using (var dialoge = new ModaleDialoge(
                ModaleDialoge.Antwort(DialogResult.OK),
                editor =>
                {
                    Umgebung.Finde<TextBox>(editor, "textBoxTitle").Text = "Willkommen!";
                    Umgebung.Knopf(editor, "Speichern").PerformClick();
                }))
            {
                browser.Show();
                // Without a selection, Bearbeiten only shows a Warnung box and opens no editor.
                Umgebung.Knopf(browser, "Bearbeiten").PerformClick();
                // Index 5 is "Willkommen bei AlvaVex", which is stored with Id 7.
                Liste(browser).SelectedIndex = 5;
                Umgebung.Knopf(browser, "Bearbeiten").PerformClick();

                Assert.Equal(new[] { "Warnung", "Code Fragment bearbeiten" }, dialoge.Titel);
                Assert.Contains("Willkommen!", Liste(browser).Items.Cast<string>());
            }

            var zeile = datenbank.ExecuteQuery("SELECT Title, Category, LastUpdateDate FROM CodeFragments WHERE Id = 7").Single();
            Assert.Equal("Willkommen!", zeile["Title"]);
            // The category is left unchanged at 1 when only the title is edited.
            Assert.Equal(1, zeile["Category"]);
            Assert.True((DateTime)zeile["LastUpdateDate"] >= vorher);
        }

        [Fact]
        public void Loeschen_NurNachBestaetigung()
        {
            var datenbank = new SqlDatenbank(Umgebung.NeueDatenbank());
            using (var browser = new CodeFragmentsBrowserForm())
            using (var dialoge = new ModaleDialoge(
                ModaleDialoge.Antwort(DialogResult.OK),
                ModaleDialoge.Antwort(DialogResult.No),
                ModaleDialoge.Antwort(DialogResult.Yes),
                ModaleDialoge.Antwort(DialogResult.OK)))
            {
                browser.Show();
                Button loeschen = Umgebung.Knopf(browser, "Löschen");
                // The first click has no selection and only raises the Warnung box.
                loeschen.PerformClick();
                Liste(browser).SelectedIndex = 1;
                // The confirmation is answered No, so all seven rows remain.
                loeschen.PerformClick();
                Assert.Equal(7, datenbank.ExecuteQuery("SELECT Id FROM CodeFragments").Count);
                // This time the confirmation is answered Yes, and the deletion is followed by an
                // Erfolg box.
                loeschen.PerformClick();

                Assert.Equal(new[] { "Warnung", "Bestätigung", "Bestätigung", "Erfolg" }, dialoge.Titel);
                Assert.DoesNotContain("PowerShell: Alte Dateien aufräumen", Liste(browser).Items.Cast<string>());
                Assert.Equal(6, Liste(browser).Items.Count);
            }

            // The fragment at index 1, "PowerShell: Alte Dateien aufräumen", is stored as Id 6.
            Assert.Empty(datenbank.ExecuteQuery("SELECT Id FROM CodeFragments WHERE Id = 6"));
        }
    }
}
