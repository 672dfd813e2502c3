/*
 * Runs SQL against one database for the managers and forms: each call opens its own SqlConnection
 * from the connection string, runs one command and closes the connection again. Query results come
 * back as one Dictionary per row, keyed by column name, with each value as the reader gives it
 * (NULL stays DBNull). Insert and Update pass their values as parameters; errors go to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace PribeNex
{
    /// <summary>
    /// Dictionary-basierte Zugriffe auf die SQL-Server-Datenbank.
    /// </summary>
    public class SqlDatenbank
    {
        private readonly string _connectionString;

        public SqlDatenbank(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Führt eine Abfrage aus und liefert jede Zeile als Dictionary (Spaltenname → Wert).
        /// </summary>
        public List<Dictionary<string, object>> ExecuteQuery(string sql)
        {
            return Ausfuehren(sql, null, befehl =>
            {
                // UPDATE statements from CategoryManager come through here too and give no rows.
                var zeilen = new List<Dictionary<string, object>>();
                using (SqlDataReader reader = befehl.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var zeile = new Dictionary<string, object>();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            zeile[reader.GetName(i)] = reader.GetValue(i);
                        }
                        zeilen.Add(zeile);
                    }
                }
                return zeilen;
            });
        }

        /// <summary>
        /// Fügt eine Zeile ein; die Werte werden als Parameter übergeben.
        /// </summary>
        public int Insert(string table, Dictionary<string, object> data)
        {
            string sql = $"INSERT INTO {table} ({string.Join(", ", data.Keys)}) VALUES ({string.Join(", ", data.Keys.Select(k => "@" + k))})";
            return Ausfuehren(sql, data, befehl => befehl.ExecuteNonQuery());
        }

        /// <summary>
        /// Ändert die Zeile mit der angegebenen Id; die Werte werden als Parameter übergeben.
        /// </summary>
        public int Update(string table, Dictionary<string, object> data, object id)
        {
            string sql = $"UPDATE {table} SET {string.Join(", ", data.Keys.Select(k => k + " = @" + k))} WHERE Id = @Id";
            var werte = new Dictionary<string, object>(data) { ["Id"] = id };
            return Ausfuehren(sql, werte, befehl => befehl.ExecuteNonQuery());
        }

        /// <summary>
        /// Löscht die Zeilen, auf die die WHERE-Bedingung zutrifft.
        /// </summary>
        public int Delete(string table, string whereClause)
        {
            return Ausfuehren($"DELETE FROM {table} WHERE {whereClause}", null, befehl => befehl.ExecuteNonQuery());
        }

        /// <summary>
        /// Nächste freie Id der Tabelle aus der Prozedur dbo.GetNextTan.
        /// </summary>
        public long GetNextTan(string table)
        {
            const string sql = @"
DECLARE @NextTan BIGINT;
EXEC dbo.GetNextTan @TargetTable = @Tabelle, @NextTan = @NextTan OUTPUT;
SELECT @NextTan;";
            var werte = new Dictionary<string, object> { { "Tabelle", table } };
            return Ausfuehren(sql, werte, befehl => Convert.ToInt64(befehl.ExecuteScalar()));
        }

        /// <summary>
        /// Baut eine SELECT-Abfrage; leere Teile (null) werden weggelassen.
        /// </summary>
        public string BuildSqlQuery(string table, List<string> columns, bool distinct, int? top, string join,
            string where, List<string> groupBy, string having, Dictionary<string, string> orderBy)
        {
            var sql = new StringBuilder("SELECT ");
            if (distinct) sql.Append("DISTINCT ");
            if (top.HasValue) sql.Append("TOP ").Append(top.Value).Append(' ');
            sql.Append(columns != null && columns.Count > 0 ? string.Join(", ", columns) : "*");
            sql.Append(" FROM ").Append(table);
            if (!string.IsNullOrWhiteSpace(join)) sql.Append(' ').Append(join);
            if (!string.IsNullOrWhiteSpace(where)) sql.Append(" WHERE ").Append(where);
            if (groupBy != null && groupBy.Count > 0) sql.Append(" GROUP BY ").Append(string.Join(", ", groupBy));
            if (!string.IsNullOrWhiteSpace(having)) sql.Append(" HAVING ").Append(having);
            if (orderBy != null && orderBy.Count > 0) sql.Append(" ORDER BY ").Append(string.Join(", ", orderBy.Select(o => o.Key + " " + o.Value)));
            return sql.ToString();
        }

        private T Ausfuehren<T>(string sql, Dictionary<string, object> parameter, Func<SqlCommand, T> ausfuehren)
        {
            using (var verbindung = new SqlConnection(_connectionString))
            using (var befehl = new SqlCommand(sql, verbindung))
            {
                if (parameter != null)
                {
                    foreach (var wert in parameter)
                    {
                        befehl.Parameters.AddWithValue("@" + wert.Key, wert.Value ?? DBNull.Value);
                    }
                }

                verbindung.Open();
                return ausfuehren(befehl);
            }
        }
    }
}
