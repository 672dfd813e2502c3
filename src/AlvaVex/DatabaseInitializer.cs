/*
 * Finds a SQL Server instance the current Windows user can reach, creates the application database
 * there, and caches and saves the working connection string in a static field and under HKCU.
 * Initialisieren tries candidates in a fixed order: the server from the stored connection string,
 * instances listed in the local machine registry, then fixed local names and LocalDB. Each
 * candidate goes through VersucheEinrichtung, which connects to master to create the database and
 * then to the database itself to run the schema and sample-data batches. The first success is
 * cached and saved. If every candidate fails, an administrator script is shown when a permission
 * error was seen, and then the user is asked for a server name in a loop. ConnectionString starts
 * this whole search lazily on first read, so that first read may open message boxes and a dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AlvaVex
{
    /// <summary>
    /// Verbindet die Anwendung mit dem SQL Server und legt die benötigte Datenbank an.
    ///
    /// Der Server wird automatisch gesucht (zuletzt verwendeter Server, lokale Instanzen aus der Registry,
    /// .\SQLEXPRESS, (localdb)\MSSQLLocalDB, Windows-Authentifizierung). Ist kein Zugriff moeglich,
    /// fragt das Programm den Benutzer – die Verbindung wird danach in der HKCU-Registry
    /// gespeichert und beim naechsten Start direkt genutzt.
    /// </summary>
    public static class DatabaseInitializer
    {
        /// <summary>
        /// Name of the database created on the chosen server and used as Initial Catalog of the
        /// saved connection string; it is also inserted in brackets into the administrator script.
        /// </summary>
        private const string DatenbankName = "AlvaVex";

        /// <summary>
        /// HKCU subkey and value name under which the last working connection string is kept; both
        /// reading and writing go through these two constants.
        /// </summary>
        private const string RegistryPfad = @"SOFTWARE\AlvaVex";
        private const string RegistryWert = "ConnectionString";

        /// <summary>LocalDB als Ersatz fuer SQL-Express-Instanzen mit Berechtigungsproblemen.</summary>
        private const string LocalDbServer = @"(localdb)\MSSQLLocalDB";

        /// <summary>
        /// Connection string of the last successful setup; null until Initialisieren,
        /// VerwendeServer or the server dialog succeeds, and only replaced by a later success.
        /// </summary>
        private static string _connectionString;

        /// <summary>Der Name der zuletzt verwendeten SQL-Server-Instanz (zum Anzeigen in der Oberflaeche).</summary>
        public static string AktuellerServer
        {
            // Reads the Data Source from the cached string, or from the registry value when
            // nothing is cached yet, without starting a search; gives an empty string when neither
            // holds a parsable connection string, as on a first run before any setup.
            get
            {
                return LeseServerAus(_connectionString ?? LeseGespeichertenConnectionString()) ?? string.Empty;
            }
        }

        public static string ConnectionString
        {
            get
            {
                // The first read runs the full search. If Initialisieren ends with false because
                // the user cancels, the field stays null, null is returned, and the next read
                // starts the search again.
                if (string.IsNullOrEmpty(_connectionString))
                {
                    Initialisieren();
                }

                return _connectionString;
            }
        }

        public static bool Initialisieren()
        {
            // Keeps only the latest permission message. If .\SQLEXPRESS refuses CREATE DATABASE
            // and LocalDB later refuses too, the LocalDB text is shown. A later candidate that
            // merely cannot connect leaves the earlier text in place.
            string letzterRechteFehler = null;

            foreach (string server in ErmittleServerKandidaten())
            {
                string connectionString;
                string rechteFehler;

                // The first candidate that both creates or finds the database and runs the schema
                // wins; saving its string makes it the first candidate on the next start.
                if (VersucheEinrichtung(server, out connectionString, out rechteFehler))
                {
                    _connectionString = connectionString;
                    SpeichereConnectionString(connectionString);
                    return true;
                }

                if (rechteFehler != null)
                {
                    letzterRechteFehler = rechteFehler;
                }
            }

            // The help appears only after every candidate, LocalDB included, has failed, which is
            // what its message text assumes.
            if (letzterRechteFehler != null)
            {
                ZeigeRechteHilfe(letzterRechteFehler);
            }

            // The dialog loop decides the final result: false only when the user cancels or enters
            // nothing.
            return FrageBenutzerNachServer();
        }

        /// <summary>
        /// Verwendet den angegebenen Server sofort, ohne Suche und Rueckfrage
        /// (Einstellungsdialog). Die Datenbank wird dabei bei Bedarf angelegt.
        /// </summary>
        public static bool VerwendeServer(string server)
        {
            // Empty or whitespace names fail at once without any connection attempt; other names
            // are trimmed, so the saved connection string holds the trimmed name.
            if (string.IsNullOrWhiteSpace(server))
            {
                return false;
            }

            string connectionString;
            string rechteFehler;

            if (VersucheEinrichtung(server.Trim(), out connectionString, out rechteFehler))
            {
                _connectionString = connectionString;
                SpeichereConnectionString(connectionString);
                return true;
            }

            // On failure neither the cached nor the stored connection string changes, and no
            // permission help or dialog appears; the caller only sees false.
            return false;
        }

        /// <summary>
        /// The order of this list is the order of attempts in Initialisieren.
        /// </summary>
        private static IEnumerable<string> ErmittleServerKandidaten()
        {
            List<string> kandidaten = new List<string>();

            void Hinzufuegen(string server)
            {
                // List.Contains compares exactly and case-sensitively, so one server spelled in
                // two ways would be tried twice; blank entries, such as the null from a missing
                // stored value, are dropped.
                if (!string.IsNullOrWhiteSpace(server) && !kandidaten.Contains(server))
                {
                    kandidaten.Add(server);
                }
            }

            // Zuletzt erfolgreich verwendeter Server (zuverlaessigste Quelle).
            Hinzufuegen(LeseServerAus(LeseGespeichertenConnectionString()));

            // Alle lokal installierten SQL-Server-Instanzen aus der Registry.
            foreach (string instanz in LeseLokaleInstanzen())
            {
                Hinzufuegen(instanz);
            }

            // Uebliche lokale Namen als Rueckfall.
            Hinzufuegen(@".\SQLEXPRESS");
            Hinzufuegen(@".\SQLEXPRESS01");
            Hinzufuegen(".");
            Hinzufuegen(LocalDbServer);

            // Example: with stored server .\SQLEXPRESS and registry instances SQLEXPRESS and
            // MSSQLSERVER, the duplicates are skipped and the list becomes .\SQLEXPRESS, .,
            // .\SQLEXPRESS01, (localdb)\MSSQLLocalDB.
            return kandidaten;
        }

        private static IEnumerable<string> LeseLokaleInstanzen()
        {
            List<string> instanzen = new List<string>();

            // Reading both the 64-bit and the 32-bit view of HKLM lists instances registered in
            // either view; names found in both are added once.
            RegistryView[] sichten = { RegistryView.Registry64, RegistryView.Registry32 };

            foreach (RegistryView sicht in sichten)
            {
                try
                {
                    using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, sicht))
                    using (RegistryKey schluessel = hklm.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL"))
                    {
                        // A view without this key is skipped; continue still disposes both keys
                        // through the using blocks.
                        if (schluessel == null)
                        {
                            continue;
                        }

                        foreach (string instanzname in schluessel.GetValueNames())
                        {
                            // Each value name is an instance name: MSSQLSERVER, compared without
                            // case, becomes the default-instance name ".", and any other name N
                            // becomes .\N, e.g. SQLEXPRESS gives .\SQLEXPRESS.
                            string server = string.Equals(instanzname, "MSSQLSERVER", StringComparison.OrdinalIgnoreCase)
                                ? "."
                                : @".\" + instanzname;

                            if (!instanzen.Contains(server))
                            {
                                instanzen.Add(server);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Wenn die Registry nicht lesbar ist, laufen die uebrigen Kandidaten als Rueckfall.
                }
            }

            return instanzen;
        }

        /// <summary>
        /// Versucht, den Server zu verwenden und – falls noetig – die Datenbank anzulegen.
        /// Bei fehlenden Berechtigungen wird der Grund zurueckgegeben, damit der Benutzer
        /// eine verstaendliche Meldung bekommt.
        /// </summary>
        private static bool VersucheEinrichtung(string server, out string connectionString, out string rechteFehler)
        {
            // Both outputs are cleared first so every return path leaves them defined;
            // rechteFehler is set only for a permission error while creating the database,
            // connectionString only on full success.
            connectionString = null;
            rechteFehler = null;

            try
            {
                // The first connection targets master because the application database may not
                // exist yet; the five-second connect timeout from BaueConnectionString keeps
                // unreachable candidates from stalling the search for long.
                using (SqlConnection verbindung = new SqlConnection(BaueConnectionString(server, "master")))
                {
                    verbindung.Open();

                    // Only a permission error from the database creation becomes a message; any
                    // other SqlException passes to the outer catch and ends as a plain false.
                    try
                    {
                        ErstelleDatenbankFallsNoetig(verbindung);
                    }
                    catch (SqlException ex) when (IstRechteFehler(ex))
                    {
                        rechteFehler = "Auf der Instanz '" + server + "' fehlt die Berechtigung zum Anlegen einer Datenbank.";
                        return false;
                    }
                }

                // After the master connection is closed, a second connection opens the application
                // database directly to run the schema under the same Windows login.
                string verbindungsText = BaueConnectionString(server, DatenbankName);

                using (SqlConnection verbindung = new SqlConnection(verbindungsText))
                {
                    verbindung.Open();
                    // An error in a schema block fails the whole attempt even though the database
                    // may already exist; the sample data run inside ErstelleSchema cannot cause
                    // this because its errors are swallowed.
                    ErstelleSchema(verbindung);
                }

                connectionString = verbindungsText;
                return true;
            }
            catch (Exception)
            {
                // Connection errors, timeouts and schema errors all end here with both outputs
                // null, so the caller moves on to the next candidate.
                return false;
            }
        }

        /// <summary>
        /// Fehlernummern 262, 229, 230, 15247 und 916 weisen auf fehlende Berechtigungen hin.
        /// </summary>
        private static bool IstRechteFehler(SqlException ex)
        {
            // A SqlException can carry several errors; one matching number among them is enough.
            foreach (SqlError fehler in ex.Errors)
            {
                if (fehler.Number == 262 || fehler.Number == 229 || fehler.Number == 230
                    || fehler.Number == 15247 || fehler.Number == 916)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Zeigt die notwendigen Administratorschritte in einer Meldung an
        /// und legt sie in die Zwischenablage.
        /// </summary>
        private static void ZeigeRechteHilfe(string fehlertext)
        {
            string anleitung =
                "USE master;" + Environment.NewLine +
                "CREATE DATABASE [" + DatenbankName + "];" + Environment.NewLine +
                "CREATE LOGIN [" + Environment.UserDomainName + "\\" + Environment.UserName + "] FROM WINDOWS;" + Environment.NewLine +
                "USE [" + DatenbankName + "];" + Environment.NewLine +
                "CREATE USER [" + Environment.UserDomainName + "\\" + Environment.UserName + "] FOR LOGIN [" + Environment.UserDomainName + "\\" + Environment.UserName + "];" + Environment.NewLine +
                "ALTER ROLE db_owner ADD MEMBER [" + Environment.UserDomainName + "\\" + Environment.UserName + "];";

            string meldung =
                fehlertext + Environment.NewLine + Environment.NewLine +
                "Es konnte auch keine lokale Ersatzdatenbank (LocalDB) verwendet werden." + Environment.NewLine + Environment.NewLine +
                "Ein Administrator kann das Problem einmalig mit diesem Skript beheben " +
                "(es wurde bereits in die Zwischenablage kopiert und kann im SQL Server Management Studio eingefügt werden):" +
                Environment.NewLine + Environment.NewLine + anleitung;

            try
            {
                // Setting the clipboard can throw, for example when another process holds it; the
                // message box is shown either way.
                System.Windows.Forms.Clipboard.SetText(anleitung);
            }
            catch (Exception)
            {
                // Die Zwischenablage muss nicht zwingend funktionieren.
            }

            // The box blocks until dismissed, after which Initialisieren goes on to the server
            // dialog.
            System.Windows.Forms.MessageBox.Show(
                meldung,
                "Datenbankberechtigung",
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Information);
        }

        private static string BaueConnectionString(string server, string datenbank)
        {
            // Every connection uses Windows authentication and a five-second connect timeout; the
            // builder formats server and database into valid key=value syntax.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
            {
                DataSource = server,
                InitialCatalog = datenbank,
                IntegratedSecurity = true,
                ConnectTimeout = 5
            };

            return builder.ConnectionString;
        }

        private static void ErstelleDatenbankFallsNoetig(SqlConnection verbindung)
        {
            // CREATE DATABASE cannot take its name from a variable, so the statement is built with
            // QUOTENAME and run through sp_executesql; the DB_ID check makes later calls do
            // nothing when the database already exists.
            const string sql = @"
IF DB_ID(@Name) IS NULL
BEGIN
    DECLARE @Sql NVARCHAR(MAX) = N'CREATE DATABASE ' + QUOTENAME(@Name);
    EXEC sp_executesql @Sql;
END";

            using (SqlCommand befehl = new SqlCommand(sql, verbindung))
            {
                befehl.Parameters.AddWithValue("@Name", DatenbankName);
                // Allows up to 60 seconds, twice the default command timeout, for creating the
                // database.
                befehl.CommandTimeout = 60;
                befehl.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Legt Tabellen, Prozedur und Standard-Kategorien an und fuegt danach die
        /// Beispieldaten ein. Die Anweisungen sind idempotent, bestehende Daten bleiben erhalten.
        /// </summary>
        private static void ErstelleSchema(SqlConnection verbindung)
        {
            // The blocks run one by one as separate batches on the same open connection, in the
            // order SchemaBloecke yields them; an exception in any block skips the rest and
            // propagates to VersucheEinrichtung.
            foreach (string block in SchemaBloecke())
            {
                using (SqlCommand befehl = new SqlCommand(block, verbindung))
                {
                    befehl.CommandTimeout = 60;
                    befehl.ExecuteNonQuery();
                }
            }

            // Sample data runs last because it looks up category ids by name and needs the default
            // categories inserted by the final schema block.
            FuegeBeispielDatenEin(verbindung);
        }

        /// <summary>
        /// Fuegt die fertigen Code-Fragmente ein, falls noch keine Fragmente vorhanden sind.
        /// Ein Fehler hierbei darf den Programmstart nicht verhindern.
        /// </summary>
        private static void FuegeBeispielDatenEin(SqlConnection verbindung)
        {
            try
            {
                // Any error in this batch is ignored, so setup still succeeds without samples; the
                // batch itself inserts only while CodeFragments is empty.
                using (SqlCommand befehl = new SqlCommand(BeispielDatenBlock(), verbindung))
                {
                    befehl.CommandTimeout = 60;
                    befehl.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                // Beispieldaten sind optional und duerfen nicht blockieren.
            }
        }

        /// <summary>
        /// Die einzelnen Abschnitte des Datenbankskripts, idempotent formuliert.
        /// </summary>
        private static IEnumerable<string> SchemaBloecke()
        {
            // Order matters: Categories must exist before the last block inserts the default
            // categories, and the sample data needs both tables. Each CREATE is guarded by an
            // existence check, so an existing table keeps its columns and rows even if they differ
            // from this definition.
            yield return @"
IF OBJECT_ID(N'dbo.Categories', N'U') IS NULL
BEGIN
    CREATE TABLE dbo.Categories
    (
        Id          INT IDENTITY(1,1) NOT NULL CONSTRAINT PK_Categories PRIMARY KEY,
        Name        NVARCHAR(255)     NOT NULL,
        Description NVARCHAR(MAX)     NULL,
        CreatedDate DATETIME          NOT NULL CONSTRAINT DF_Categories_CreatedDate DEFAULT (GETDATE()),
        IsActive    BIT               NOT NULL CONSTRAINT DF_Categories_IsActive DEFAULT (1)
    );
END";

            // CodeFragments.Id has no IDENTITY; new ids come from GetNextTan in the next block,
            // which returns MAX(Id)+1 of the table named in @TargetTable: with sample ids 1 to 7
            // it returns 8, and for an empty table ISNULL gives 1. That procedure is created
            // through sp_executesql because CREATE PROCEDURE must start its own batch, which is
            // also why its inner quotes are doubled.
            yield return @"
IF OBJECT_ID(N'dbo.CodeFragments', N'U') IS NULL
BEGIN
    CREATE TABLE dbo.CodeFragments
    (
        Id             BIGINT        NOT NULL CONSTRAINT PK_CodeFragments PRIMARY KEY,
        Title          NVARCHAR(255) NULL,
        Description    NVARCHAR(MAX) NULL,
        Code           NVARCHAR(MAX) NULL,
        Category       INT           NULL,
        CreatorName    NVARCHAR(255) NULL,
        FilePath       NVARCHAR(MAX) NULL,
        CreateDate     DATETIME      NOT NULL CONSTRAINT DF_CodeFragments_CreateDate DEFAULT (GETDATE()),
        Tags           NVARCHAR(MAX) NULL,
        LastUpdateDate DATETIME      NULL
    );
END";

            // Naechste freie Fragment-Nummer (Tabelle + Einzelwert) wird per Prozedur vergeben.
            yield return @"
IF NOT EXISTS (SELECT 1 FROM sys.objects WHERE object_id = OBJECT_ID(N'dbo.GetNextTan') AND type = N'P')
BEGIN
    EXEC sp_executesql N'
CREATE PROCEDURE dbo.GetNextTan
    @TargetTable NVARCHAR(255),
    @NextTan     BIGINT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;

    DECLARE @Sql NVARCHAR(MAX) =
        N''SELECT @Result = ISNULL(MAX(Id), 0) + 1 FROM '' + QUOTENAME(@TargetTable);

    EXEC sp_executesql @Sql, N''@Result BIGINT OUTPUT'', @Result = @NextTan OUTPUT;

    SET @NextTan = ISNULL(@NextTan, 1);
END';
END";

            // Standard-Kategorien werden nur angelegt, wenn noch keine Kategorien vorhanden sind.
            yield return @"
IF NOT EXISTS (SELECT 1 FROM dbo.Categories)
BEGIN
    INSERT INTO dbo.Categories (Name, Description) VALUES
        (N'Allgemein',  N'Nicht zugeordnete Code Fragments'),
        (N'C#',         N'C#- und .NET-Snippets'),
        (N'LINQ',       N'Abfragen mit LINQ to Objects'),
        (N'SQL Server', N'T-SQL-Abfragen und Datenbankaufgaben'),
        (N'WinForms',   N'Windows Forms Oberflächen'),
        (N'PowerShell', N'Skripte für die Windows-Automatisierung');
END";
        }

        /// <summary>
        /// Sieben fertige Code-Fragmente als Einstiegshilfe (nur wenn noch keine Fragmente
        /// vorhanden sind).
        /// </summary>
        private static string BeispielDatenBlock()
        {
            // Category ids are looked up by name, so a renamed default category leaves its
            // variable NULL and that fragment is stored without a category. Ids 1 to 7 are fixed
            // literals, which relies on the emptiness check at the top. Inside this C# verbatim
            // string a doubled quote yields one double quote, so the stored snippets contain
            // normal quotation marks.
            return @"
IF NOT EXISTS (SELECT 1 FROM dbo.CodeFragments)
BEGIN
    DECLARE @Ersteller NVARCHAR(255) = N'AlvaVex';

    DECLARE @Allgemein  INT = (SELECT Id FROM dbo.Categories WHERE Name = N'Allgemein');
    DECLARE @CSharp     INT = (SELECT Id FROM dbo.Categories WHERE Name = N'C#');
    DECLARE @Linq       INT = (SELECT Id FROM dbo.Categories WHERE Name = N'LINQ');
    DECLARE @Sql        INT = (SELECT Id FROM dbo.Categories WHERE Name = N'SQL Server');
    DECLARE @WinForms   INT = (SELECT Id FROM dbo.Categories WHERE Name = N'WinForms');
    DECLARE @PowerShell INT = (SELECT Id FROM dbo.Categories WHERE Name = N'PowerShell');

    INSERT INTO dbo.CodeFragments
        (Id, Title, Description, Code, Category, CreatorName, FilePath, CreateDate, Tags, LastUpdateDate)
    VALUES
    (1,
     N'Textdatei zeilenweise einlesen',
     N'Liest eine Textdatei mit expliziter UTF-8-Kodierung ein und gibt jede Zeile aus. Der StreamReader wird per using sicher geschlossen.',
     N'using System;
using System.IO;
using System.Text;

public static void DateiLesen(string pfad)
{
    if (!File.Exists(pfad))
    {
        Console.WriteLine(""Datei nicht gefunden: "" + pfad);
        return;
    }

    using (var reader = new StreamReader(pfad, Encoding.UTF8))
    {
        string zeile;
        while ((zeile = reader.ReadLine()) != null)
        {
            Console.WriteLine(zeile);
        }
    }
}',
     @CSharp, @Ersteller, N'', GETDATE(), N'C#;IO;StreamReader;Datei', GETDATE()),

    (2,
     N'Liste gruppieren und sortieren (LINQ)',
     N'Gruppiert eine Objektliste nach einer Eigenschaft, zählt die Treffer je Gruppe und sortiert absteigend nach Anzahl.',
     N'using System;
using System.Collections.Generic;
using System.Linq;

public static void GruppenAusgeben(IEnumerable<string> woerter)
{
    var gruppen = woerter
        .Where(w => !string.IsNullOrWhiteSpace(w))
        .GroupBy(w => w.Substring(0, 1).ToUpperInvariant())
        .Select(g => new { Buchstabe = g.Key, Anzahl = g.Count() })
        .OrderByDescending(g => g.Anzahl)
        .ThenBy(g => g.Buchstabe);

    foreach (var gruppe in gruppen)
    {
        Console.WriteLine($""{gruppe.Buchstabe}: {gruppe.Anzahl}"");
    }
}',
     @Linq, @Ersteller, N'', GETDATE(), N'C#;LINQ;GroupBy;OrderBy', GETDATE()),

    (3,
     N'SQL-Abfrage mit Parameter ausführen',
     N'Sicherer SELECT mit SqlParameter gegen SQL-Injection. Verbindung und Reader werden per using freigegeben.',
     N'using System;
using System.Data;
using System.Data.SqlClient;

public static void FragmenteSuchen(string connectionString, string suchbegriff)
{
    const string sql = @""SELECT Id, Title, CreateDate
                         FROM dbo.CodeFragments
                         WHERE Title LIKE @Suche
                         ORDER BY Title"";

    using (var verbindung = new SqlConnection(connectionString))
    using (var befehl = new SqlCommand(sql, verbindung))
    {
        befehl.Parameters.Add(""@Suche"", SqlDbType.NVarChar, 255).Value = ""%"" + suchbegriff + ""%"";

        verbindung.Open();

        using (var reader = befehl.ExecuteReader())
        {
            while (reader.Read())
            {
                Console.WriteLine($""{reader.GetInt64(0)} - {reader.GetString(1)}"");
            }
        }
    }
}',
     @CSharp, @Ersteller, N'', GETDATE(), N'C#;ADO.NET;SqlCommand;Parameter', GETDATE()),

    (4,
     N'T-SQL: Datensatz einfügen oder aktualisieren (MERGE)',
     N'Klassisches Upsert-Muster: Eine vorhandene Zeile wird aktualisiert, eine fehlende neu angelegt.',
     N'MERGE dbo.Categories AS ziel
USING (SELECT @Name AS Name, @Beschreibung AS Description) AS quelle
    ON ziel.Name = quelle.Name
WHEN MATCHED THEN
    UPDATE SET ziel.Description = quelle.Description,
               ziel.IsActive    = 1
WHEN NOT MATCHED BY TARGET THEN
    INSERT (Name, Description, CreatedDate, IsActive)
    VALUES (quelle.Name, quelle.Description, GETDATE(), 1);',
     @Sql, @Ersteller, N'', GETDATE(), N'SQL;T-SQL;MERGE;Upsert', GETDATE()),

    (5,
     N'WinForms: Ordner auswählen lassen',
     N'Öffnet den Ordner-Auswahldialog, merkt sich den zuletzt gewählten Pfad und legt den Ordner bei Bedarf an.',
     N'using System.IO;
using System.Windows.Forms;

private string OrdnerWaehlen(string startPfad)
{
    using (var dialog = new FolderBrowserDialog())
    {
        dialog.Description = ""Bitte Zielordner auswählen"";
        dialog.ShowNewFolderButton = true;

        if (Directory.Exists(startPfad))
        {
            dialog.SelectedPath = startPfad;
        }

        if (dialog.ShowDialog(this) != DialogResult.OK)
        {
            return startPfad;
        }

        Directory.CreateDirectory(dialog.SelectedPath);
        return dialog.SelectedPath;
    }
}',
     @WinForms, @Ersteller, N'', GETDATE(), N'C#;WinForms;Dialog;Ordner', GETDATE()),

    (6,
     N'PowerShell: Alte Dateien aufräumen',
     N'Löscht in einem Ordner alle Dateien, die älter als eine angegebene Anzahl Tage sind. Mit -WhatIf gefahrlos testbar.',
     N'param(
    [Parameter(Mandatory = $true)]
    [string]$Ordner,

    [int]$AelterAlsTage = 30
)

$grenze = (Get-Date).AddDays(-$AelterAlsTage)

Get-ChildItem -Path $Ordner -File -Recurse |
    Where-Object { $_.LastWriteTime -lt $grenze } |
    ForEach-Object {
        Write-Host ""Lösche: $($_.FullName)""
        Remove-Item -Path $_.FullName -Force -WhatIf
    }',
     @PowerShell, @Ersteller, N'', GETDATE(), N'PowerShell;Dateien;Aufräumen', GETDATE()),

    (7,
     N'Willkommen bei AlvaVex',
     N'Kurze Einführung: So verwalten Sie Ihre eigenen Snippets. Dieses Fragment können Sie jederzeit löschen.',
     N'So arbeiten Sie mit AlvaVex:

1. ""+ Neu""              legt ein neues Code Fragment an.
2. ""Bearbeiten""          ändert das markierte Fragment.
3. ""Kategorien""          verwaltet Ihre Kategorien.
4. ""HTML aktualisieren""  erzeugt eine übersichtliche HTML-Datei aller Fragmente.
5. ""Im Browser öffnen""   zeigt diese HTML-Datei an.
6. ""Einstellungen""       legt Ausgabeordner und SQL-Server fest.

Tipp: Vergeben Sie Tags (mit Semikolon getrennt),
dann finden Sie Ihre Fragmente später deutlich schneller wieder.',
     @Allgemein, @Ersteller, N'', GETDATE(), N'Hilfe;Einstieg;Anleitung', GETDATE());
END";
        }

        /// <summary>
        /// Zeigt ein Anmeldefenster mit dem erkannten Standardwert und verbindet
        /// sich mit der angegebenen Instanz – bis eine Verbindung gelingt oder der
        /// Benutzer das Fenster abbricht.
        /// </summary>
        private static bool FrageBenutzerNachServer()
        {
            // Loops until a setup succeeds or the user gives up; after each failure the warning
            // appears and the dialog opens again with its default text, not the last entry.
            while (true)
            {
                string server = ZeigeServerDialog();

                // Both Cancel, which returns null, and an empty or whitespace entry end the loop
                // with false.
                if (string.IsNullOrWhiteSpace(server))
                {
                    return false; // Anwendung nicht mit fehlender Datenbank starten
                }

                string connectionString;
                string rechteFehler;

                // rechteFehler is not evaluated here, so a permission problem gets the same
                // unreachable warning as any other failure.
                if (VersucheEinrichtung(server.Trim(), out connectionString, out rechteFehler))
                {
                    _connectionString = connectionString;
                    SpeichereConnectionString(connectionString);
                    return true;
                }

                MessageBox.Show(
                    "Die SQL-Server-Instanz '" + server + "' konnte nicht erreicht werden.\n" +
                    "\n" +
                    "Bitte pruefen Sie den Namen sowie die laufenden SQL-Server-Dienste.",
                    "Datenbankverbindung",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        private static string ZeigeServerDialog()
        {
            // All controls are disposed when the method returns; the entered text is read inside
            // the using block, before disposal.
            using (Form fenster = new Form())
            using (Label hinweis = new Label())
            using (TextBox eingabe = new TextBox())
            using (Button ok = new Button())
            using (Button abbrechen = new Button())
            {
                fenster.Text = "SQL-Server auswaehlen";
                fenster.FormBorderStyle = FormBorderStyle.FixedDialog;
                fenster.StartPosition = FormStartPosition.CenterScreen;
                fenster.MinimizeBox = false;
                fenster.MaximizeBox = false;
                fenster.ClientSize = new Size(430, 140);

                hinweis.SetBounds(12, 12, 406, 45);
                hinweis.Text = "Es wurde keine erreichbare SQL-Server-Instanz gefunden.\n" +
                               "Bitte geben Sie die Instanz an. Die Datenbank 'AlvaVex' wird bei Bedarf angelegt.";

                eingabe.SetBounds(12, 62, 406, 22);
                // Default suggestion is this computer's name followed by \SQLEXPRESS.
                eingabe.Text = Environment.MachineName + @"\SQLEXPRESS";

                ok.SetBounds(252, 98, 80, 26);
                ok.Text = "OK";
                // The DialogResult set on each button closes the modal form with that result, with
                // no click handler needed.
                ok.DialogResult = DialogResult.OK;

                abbrechen.SetBounds(338, 98, 80, 26);
                abbrechen.Text = "Abbrechen";
                abbrechen.DialogResult = DialogResult.Cancel;

                fenster.Controls.AddRange(new Control[] { hinweis, eingabe, ok, abbrechen });
                // Enter acts as OK and Escape as Abbrechen; closing through the title bar also
                // yields Cancel, so anything but OK returns null. The text is returned untrimmed,
                // and callers trim it.
                fenster.AcceptButton = ok;
                fenster.CancelButton = abbrechen;

                return fenster.ShowDialog() == DialogResult.OK ? eingabe.Text : null;
            }
        }

        private static string LeseGespeichertenConnectionString()
        {
            try
            {
                // OpenSubKey returns null when the key does not exist yet, which the
                // null-conditional turns into a null result; a value that is not a string also
                // gives null through the as cast.
                using (RegistryKey schluessel = Registry.CurrentUser.OpenSubKey(RegistryPfad))
                {
                    return schluessel?.GetValue(RegistryWert) as string;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void SpeichereConnectionString(string connectionString)
        {
            try
            {
                // CreateSubKey opens the key for writing or creates it, so the first successful
                // setup creates it under HKCU.
                using (RegistryKey schluessel = Registry.CurrentUser.CreateSubKey(RegistryPfad))
                {
                    schluessel?.SetValue(RegistryWert, connectionString, RegistryValueKind.String);
                }
            }
            catch (Exception)
            {
                // Fehlende Speichermoeglichkeit darf das Programm nicht blockieren –
                // die Verbindung wird dann beim naechsten Start erneut gesucht.
            }
        }

        private static string LeseServerAus(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                return null;
            }

            try
            {
                // Returns only the Data Source part, e.g. .\SQLEXPRESS from "Data
                // Source=.\SQLEXPRESS;Initial Catalog=AlvaVex;..."; a string the builder
                // cannot parse yields null instead of an exception, so a damaged stored value only
                // drops that candidate.
                return new SqlConnectionStringBuilder(connectionString).DataSource;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
