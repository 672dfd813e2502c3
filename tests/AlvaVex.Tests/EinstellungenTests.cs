/*
 * The settings dialog's output folder and SQL Server instance.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PribeNex;
using Xunit;

namespace AlvaVex.Tests
{
    public class EinstellungenTests
    {
        [Fact]
        public void Ausgabeordner_StandardUndSpeichern()
        {
            // The subfolder neu does not exist yet, so the Directory.Exists check below shows that
            // accepting the dialog creates it.
            string ordner = Path.Combine(Umgebung.NeuerOrdner(), "neu");
            using (var form = new EinstellungenForm())
            {
                form.Show();
                // The output folder is the first TextBox in the form; the server field is the
                // second, found below by position.
                TextBox txtOrdner = Umgebung.Alle<TextBox>(form).First();
                Umgebung.Knopf(form, "Standardordner verwenden").PerformClick();
                // The default button fills in AppSettings.StandardAusgabeOrdner.
                Assert.Equal(AppSettings.StandardAusgabeOrdner, txtOrdner.Text);

                txtOrdner.Text = ordner;
                Umgebung.Knopf(form, "OK").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            // Once the form is disposed, the chosen folder is kept in the settings.
            Assert.Equal(ordner, AppSettings.AusgabeOrdner);
            Assert.True(Directory.Exists(ordner));

            // A blank folder falls back to the default.
            AppSettings.AusgabeOrdner = " ";
            Assert.Equal(AppSettings.StandardAusgabeOrdner, AppSettings.AusgabeOrdner);
        }

        [Fact]
        public void Server_NurErreichbarerWirdUebernommen()
        {
            Umgebung.NeueDatenbank();
            // A second instance folder ZWEITE is created in the same root that NeueDatenbank
            // prepared, so it becomes reachable.
            Directory.CreateDirectory(Path.Combine(System.Environment.GetEnvironmentVariable("SQLSERVER_ERSATZ_ORDNER"), "ZWEITE"));

            using (var form = new EinstellungenForm())
            using (var dialoge = new ModaleDialoge(ModaleDialoge.Antwort(DialogResult.OK), ModaleDialoge.Antwort(DialogResult.OK)))
            {
                form.Show();
                TextBox txtServer = Umgebung.Alle<TextBox>(form).ElementAt(1);
                // The status label is located by the start of its text instead of by a name.
                Label status = Umgebung.Alle<Label>(form).Single(l => l.Text.StartsWith("Die Datenbank wird"));
                Assert.Equal(@".\SQLEXPRESS", txtServer.Text);

                // An unreachable instance: Verbinden writes the failure into the status label.
                txtServer.Text = @".\FEHLT";
                Umgebung.Knopf(form, "Verbinden").PerformClick();
                Assert.StartsWith("Die Instanz konnte nicht erreicht werden", status.Text);
                Umgebung.Knopf(form, "OK").PerformClick();
                // OK with an unreachable server leaves DialogResult at None, so the form stays
                // open.
                Assert.Equal(DialogResult.None, form.DialogResult);

                txtServer.Text = @".\ZWEITE";
                // A reachable instance is accepted on OK and the form closes with OK.
                Umgebung.Knopf(form, "OK").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // Two message boxes titled Einstellungen come up during these steps, both answered
                // OK.
                Assert.Equal(new[] { "Einstellungen", "Einstellungen" }, dialoge.Titel);
            }

            // The new server is kept, and its database was filled with its own seven sample
            // fragments.
            Assert.Equal(@".\ZWEITE", DatabaseInitializer.AktuellerServer);
            Assert.Equal(7, new SqlDatenbank(DatabaseInitializer.ConnectionString).ExecuteQuery("SELECT Id FROM CodeFragments").Count);
        }
    }
}
