/*
 * Stand-in for SQL Server: the System.Data.SqlClient members that AlvaVex calls, and only those.
 * An instance is a folder below one root folder (SQLSERVER_ERSATZ_ORDNER, by default
 * ~/.sqlserver-ersatz): ".\SQLEXPRESS" is the folder SQLEXPRESS, "." is MSSQLSERVER, and a remote
 * "HOST\NAME" is HOST_NAME. Each database is one SQLite file in that folder, opened through
 * Mono.Data.Sqlite; "master" is the instance itself. A missing folder behaves like an unreachable
 * server, a missing database file like error 4060. Every command text runs through
 * TSqlInterpreter, which executes the T-SQL on SQLite.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : IDisposable
    {
        private SqliteConnection _sqlite;

        private readonly string _connectionString;

        internal TSqlInterpreter Interpreter { get; private set; }

        public SqlConnection(string connectionString)
        {
            _connectionString = connectionString;
        }

        public void Open()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(_connectionString);
            string ordner = InstanzOrdner(builder.DataSource);

            if (!Directory.Exists(ordner))
            {
                throw new SqlException(53, "A network-related or instance-specific error occurred while establishing a connection to SQL Server. "
                    + "The server '" + builder.DataSource + "' was not found or was not accessible.");
            }

            // master has no file of its own: its catalogue is the folder, its tables live in memory.
            string datenbank = builder.InitialCatalog;
            string datei = ":memory:";
            if (!string.IsNullOrEmpty(datenbank) && !string.Equals(datenbank, "master", StringComparison.OrdinalIgnoreCase))
            {
                datei = DatenbankDatei(ordner, datenbank);
                if (!File.Exists(datei))
                {
                    throw new SqlException(4060, "Cannot open database \"" + datenbank + "\" requested by the login. The login failed.");
                }
            }

            _sqlite = new SqliteConnection("Data Source=" + datei);
            _sqlite.Open();
            Interpreter = new TSqlInterpreter(_sqlite, ordner);
        }

        public void Dispose()
        {
            _sqlite?.Dispose();
            _sqlite = null;
            Interpreter = null;
        }

        internal static string DatenbankDatei(string ordner, string datenbank)
        {
            return Path.Combine(ordner, datenbank + ".sqlite");
        }

        /// <summary>
        /// Local host names (".", "(local)", "localhost", this machine) name an instance folder
        /// by the instance alone, so "HOST\SQLEXPRESS" on this machine is ".\SQLEXPRESS".
        /// </summary>
        internal static string InstanzOrdner(string server)
        {
            string wurzel = Environment.GetEnvironmentVariable("SQLSERVER_ERSATZ_ORDNER");
            if (string.IsNullOrEmpty(wurzel))
            {
                wurzel = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sqlserver-ersatz");
            }

            string name = (server ?? string.Empty).Trim();
            int trenner = name.IndexOf('\\');
            string host = trenner < 0 ? name : name.Substring(0, trenner);
            string instanz = trenner < 0 ? "MSSQLSERVER" : name.Substring(trenner + 1);
            bool lokal = host == "." || host.Equals("(local)", StringComparison.OrdinalIgnoreCase)
                || host.Equals("localhost", StringComparison.OrdinalIgnoreCase)
                || host.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase);

            return Path.Combine(wurzel, (lokal ? instanz : host + "_" + instanz).ToUpperInvariant());
        }
    }

    public sealed class SqlConnectionStringBuilder
    {
        public string DataSource { get; set; }
        public string InitialCatalog { get; set; }
        public bool IntegratedSecurity { get; set; }
        public int ConnectTimeout { get; set; } = 15;

        public SqlConnectionStringBuilder()
        {
        }

        public SqlConnectionStringBuilder(string connectionString)
        {
            foreach (string teil in (connectionString ?? string.Empty).Split(';'))
            {
                if (string.IsNullOrWhiteSpace(teil))
                {
                    continue;
                }

                int gleich = teil.IndexOf('=');
                if (gleich < 0)
                {
                    throw new ArgumentException("Format of the initialization string does not conform to specification starting at index 0.");
                }

                string schluessel = teil.Substring(0, gleich).Trim().ToLowerInvariant();
                string wert = teil.Substring(gleich + 1).Trim();
                switch (schluessel)
                {
                    case "data source":
                        DataSource = wert;
                        break;
                    case "initial catalog":
                        InitialCatalog = wert;
                        break;
                    case "integrated security":
                        IntegratedSecurity = wert.Equals("true", StringComparison.OrdinalIgnoreCase);
                        break;
                    case "connect timeout":
                        ConnectTimeout = int.Parse(wert);
                        break;
                    default:
                        throw new ArgumentException("Keyword not supported: '" + schluessel + "'.");
                }
            }
        }

        public string ConnectionString
        {
            get
            {
                return "Data Source=" + DataSource + ";Initial Catalog=" + InitialCatalog
                    + ";Integrated Security=" + (IntegratedSecurity ? "True" : "False") + ";Connect Timeout=" + ConnectTimeout;
            }
        }
    }

    public sealed class SqlCommand : IDisposable
    {
        private readonly string _commandText;
        private readonly SqlConnection _connection;

        public int CommandTimeout { get; set; } = 30;
        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        public SqlCommand(string commandText, SqlConnection connection)
        {
            _commandText = commandText;
            _connection = connection;
        }

        public int ExecuteNonQuery()
        {
            return Ausfuehren().GeaenderteZeilen;
        }

        public object ExecuteScalar()
        {
            List<TSqlInterpreter.Ergebnis> ergebnisse = Ausfuehren().Ergebnisse;
            return ergebnisse.Count > 0 && ergebnisse[0].Zeilen.Count > 0 ? ergebnisse[0].Zeilen[0][0] : null;
        }

        public SqlDataReader ExecuteReader()
        {
            List<TSqlInterpreter.Ergebnis> ergebnisse = Ausfuehren().Ergebnisse;
            return new SqlDataReader(ergebnisse.Count > 0 ? ergebnisse[0] : new TSqlInterpreter.Ergebnis());
        }

        private TSqlInterpreter.Lauf Ausfuehren()
        {
            if (_connection?.Interpreter == null)
            {
                throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection.");
            }

            // The command's parameters are the batch's first variables.
            Dictionary<string, object> variablen = new Dictionary<string, object>(Parameters.Werte, StringComparer.OrdinalIgnoreCase);

            try
            {
                return _connection.Interpreter.FuehreAus(_commandText, variablen);
            }
            catch (SqliteException ex)
            {
                throw new SqlException(0, ex.Message);
            }
        }

        public void Dispose()
        {
        }
    }

    public sealed class SqlParameterCollection
    {
        internal Dictionary<string, object> Werte { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void AddWithValue(string parameterName, object value)
        {
            Werte[parameterName.StartsWith("@") ? parameterName : "@" + parameterName] = value ?? DBNull.Value;
        }
    }

    /// <summary>
    /// Reads the first result set of the batch, already complete when the reader is handed out.
    /// </summary>
    public sealed class SqlDataReader : IDisposable
    {
        private readonly TSqlInterpreter.Ergebnis _ergebnis;
        private int _zeile = -1;

        internal SqlDataReader(TSqlInterpreter.Ergebnis ergebnis)
        {
            _ergebnis = ergebnis;
        }

        public int FieldCount => _ergebnis.Spalten.Count;

        public bool Read()
        {
            return ++_zeile < _ergebnis.Zeilen.Count;
        }

        public string GetName(int i)
        {
            return _ergebnis.Spalten[i];
        }

        public object GetValue(int i)
        {
            return _ergebnis.Zeilen[_zeile][i];
        }

        public void Dispose()
        {
        }
    }

    public sealed class SqlException : Exception
    {
        public SqlErrorCollection Errors { get; }

        internal SqlException(int nummer, string meldung) : base(meldung)
        {
            Errors = new SqlErrorCollection(new SqlError(nummer));
        }
    }

    public sealed class SqlError
    {
        public int Number { get; }

        internal SqlError(int nummer)
        {
            Number = nummer;
        }
    }

    public sealed class SqlErrorCollection : IEnumerable
    {
        private readonly List<SqlError> _fehler;

        internal SqlErrorCollection(params SqlError[] fehler)
        {
            _fehler = new List<SqlError>(fehler);
        }

        public IEnumerator GetEnumerator()
        {
            return _fehler.GetEnumerator();
        }
    }
}
