/*
 * The database setup on the first start, on the SQL Server stand-in: finding the instance,
 * creating database, tables, procedure and sample data once, remembering the connection, asking
 * for a server when none answers, and the administrator script on a permission error.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using PribeNex;
using PribeNex.Bibliothek;
using Xunit;

namespace AlvaVex.Tests
{
    public class DatenbankTests
    {
        /// <summary>
        /// Gives a test its own empty folder, points SQLSERVER_ERSATZ_ORDNER at it and deletes
        /// HKCU\SOFTWARE\AlvaVex, so no connection string remembered by an earlier test is reused.
        /// </summary>
        private static string NeueWurzel()
        {
            string wurzel = Umgebung.NeuerOrdner();
            Environment.SetEnvironmentVariable("SQLSERVER_ERSATZ_ORDNER", wurzel);
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\AlvaVex", false);
            return wurzel;
        }

        [Fact]
        public void ErsterStart_LegtDatenbankEinmalAnUndMerktVerbindung()
        {
            // The SQLEXPRESS subfolder is what makes the default instance .\SQLEXPRESS reachable;
            // without it no server answers, as the next test shows.
            Directory.CreateDirectory(Path.Combine(NeueWurzel(), "SQLEXPRESS"));

            Assert.True(DatabaseInitializer.Initialisieren());
            // The second start must succeed too, and the seven Ids checked below show it added no
            // duplicate rows.
            Assert.True(DatabaseInitializer.Initialisieren());

            using (RegistryKey schluessel = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\AlvaVex"))
            {
                // The remembered connection string names the local SQLEXPRESS instance, the
                // AlvaVex catalog and a five-second timeout.
                Assert.Equal(@"Data Source=.\SQLEXPRESS;Initial Catalog=AlvaVex;Integrated Security=True;Connect Timeout=5",
                    schluessel.GetValue("ConnectionString"));
            }

            string connectionString = DatabaseInitializer.ConnectionString;
            // The six sample categories come back ordered by name.
            Assert.Equal(new[] { "Allgemein", "C#", "LINQ", "PowerShell", "SQL Server", "WinForms" },
                new CategoryManager(connectionString).GetAllActiveCategories().Select(c => c.Name));
            var datenbank = new SqlDatenbank(connectionString);
            // Ids come back boxed as long, so the expected values 1 to 7 are boxed as long too;
            // boxed ints would not compare equal.
            Assert.Equal(Enumerable.Range(1, 7).Select(i => (object)(long)i), datenbank.ExecuteQuery("SELECT Id FROM CodeFragments ORDER BY Id").Select(z => z["Id"]));
            // With Ids 1 to 7 present, the next Id reported for CodeFragments is 8.
            Assert.Equal(8, datenbank.GetNextTan("CodeFragments"));
        }

        [Fact]
        public void OhneErreichbarenServer_FragtBisZumAbbruch()
        {
            // No instance folder exists in the new root, so no server answers.
            NeueWurzel();
            Assert.False(DatabaseInitializer.VerwendeServer(@".\SQLEXPRESS"));
            // A blank server name is refused just like an unreachable one.
            Assert.False(DatabaseInitializer.VerwendeServer("  "));

            // Dialogs are answered in order: the server chooser gets the missing instance
            // .\NIRGENDS and OK, the connection error box OK, and the second chooser Cancel, which
            // ends the asking.
            using (var dialoge = new ModaleDialoge(
                dialog =>
                {
                    Umgebung.Alle<TextBox>(dialog).Single().Text = @".\NIRGENDS";
                    Umgebung.Knopf(dialog, "OK").PerformClick();
                },
                ModaleDialoge.Antwort(DialogResult.OK),
                ModaleDialoge.Antwort(DialogResult.Cancel)))
            {
                Assert.False(DatabaseInitializer.Initialisieren());
                // One connection failure produces exactly one error box between the two choosers.
                Assert.Equal(new[] { "SQL-Server auswaehlen", "Datenbankverbindung", "SQL-Server auswaehlen" }, dialoge.Titel);
            }
        }

        [Fact]
        public void OhneRechtZumAnlegen_ZeigtAdministratorSkript()
        {
            // The instance refuses the database file: a folder stands where it would go.
            Directory.CreateDirectory(Path.Combine(NeueWurzel(), "SQLEXPRESS", "AlvaVex.sqlite"));

            // The permission box with the administrator script is answered OK, then the server
            // chooser that follows is cancelled.
            using (var dialoge = new ModaleDialoge(ModaleDialoge.Antwort(DialogResult.OK), ModaleDialoge.Antwort(DialogResult.Cancel)))
            {
                Assert.False(DatabaseInitializer.Initialisieren());
                // The permission box comes first, before any server chooser is shown.
                Assert.Equal(new[] { "Datenbankberechtigung", "SQL-Server auswaehlen" }, dialoge.Titel);
            }
        }
    }
}
