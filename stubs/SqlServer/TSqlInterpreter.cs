/*
 * Stand-in for SQL Server: runs a T-SQL batch on one SQLite connection. The batch is split into
 * tokens; control statements (BEGIN … END, IF … ELSE, DECLARE, SET, EXEC of sp_executesql or of a
 * stored procedure, CREATE DATABASE, CREATE PROCEDURE) are carried out here, and every query,
 * expression and condition is translated token by token into SQLite's dialect and run there:
 * N'…' becomes '…', dbo. falls away, TOP n becomes LIMIT n, GETDATE, ISNULL, QUOTENAME, DB_ID
 * and OBJECT_ID become SQLite expressions, and + between text operands becomes ||. Variables are
 * bound as SQLite parameters. CREATE TABLE turns IDENTITY into a trigger, text columns compare
 * without case as under SQL Server's default collation, and the schema "sys" (objects, databases)
 * is an attached in-memory catalogue filled before each statement that reads it. Procedures are
 * kept in the database file in the table __prozeduren.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    internal sealed class TSqlInterpreter
    {
        internal sealed class Ergebnis
        {
            public List<string> Spalten = new List<string>();
            public List<object[]> Zeilen = new List<object[]>();
        }

        internal sealed class Lauf
        {
            public List<Ergebnis> Ergebnisse = new List<Ergebnis>();
            public int GeaenderteZeilen = -1;
        }

        private enum Art { Wort, Variable, Text, Zahl, Bezeichner, Zeichen }

        private sealed class Token
        {
            public Art Art;
            public string Wert;
            public string Quelle;
            public int Anfang, Ende;

            public bool Ist(string wort) => (Art == Art.Wort) && string.Equals(Wert, wort, StringComparison.OrdinalIgnoreCase);
            public bool IstZeichen(string zeichen) => Art == Art.Zeichen && Wert == zeichen;
        }

        /// <summary>Variables of one batch, procedure call or sp_executesql call, with their declared types.</summary>
        private sealed class Bereich
        {
            public Dictionary<string, object> Werte;
            public Dictionary<string, string> Typen = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        private static readonly string[] Anweisungsanfaenge =
            { "BEGIN", "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "DECLARE", "EXEC", "EXECUTE", "CREATE", "IF" };

        private static readonly string[] Textarten = { "NVARCHAR", "VARCHAR", "NCHAR", "CHAR", "NTEXT", "TEXT" };

        private readonly SqliteConnection _sqlite;
        private readonly string _instanzOrdner;
        private Lauf _lauf;

        public TSqlInterpreter(SqliteConnection sqlite, string instanzOrdner)
        {
            _sqlite = sqlite;
            _instanzOrdner = instanzOrdner;
            Sqlite("ATTACH DATABASE ':memory:' AS sys; "
                + "CREATE TABLE sys.objects (object_id INT, name NVARCHAR COLLATE NOCASE, type NVARCHAR); "
                + "CREATE TABLE sys.databases (database_id INT, name NVARCHAR COLLATE NOCASE); "
                + "CREATE TABLE IF NOT EXISTS main.__prozeduren (name NVARCHAR COLLATE NOCASE PRIMARY KEY, parameter NVARCHAR, rumpf NVARCHAR)", null).ExecuteNonQuery();
        }

        public Lauf FuehreAus(string sql, Dictionary<string, object> variablen)
        {
            _lauf = new Lauf();
            FuehreStapelAus(sql, new Bereich { Werte = variablen });
            return _lauf;
        }

        private void FuehreStapelAus(string sql, Bereich bereich)
        {
            List<Token> t = Zerlege(sql);
            int i = 0;
            while (i < t.Count)
            {
                i = Anweisung(t, i, t.Count, bereich, true);
            }
        }

        #region Zerlegung

        private static List<Token> Zerlege(string sql)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int anfang = i;
                char naechstes = i + 1 < sql.Length ? sql[i + 1] : '\0';

                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }

                if (c == '-' && naechstes == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    continue;
                }

                if (c == '/' && naechstes == '*')
                {
                    int ende = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = ende < 0 ? sql.Length : ende + 2;
                    continue;
                }

                Token token = new Token { Quelle = sql, Anfang = anfang };
                if (c == '\'' || ((c == 'N' || c == 'n') && naechstes == '\''))
                {
                    // Two quotes in a row stand for one inside the literal.
                    i = sql.IndexOf('\'', i) + 1;
                    StringBuilder text = new StringBuilder();
                    while (true)
                    {
                        int ende = sql.IndexOf('\'', i);
                        if (ende < 0)
                        {
                            throw new SqlException(105, "Unclosed quotation mark after the character string '" + sql.Substring(i) + "'.");
                        }

                        text.Append(sql, i, ende - i);
                        i = ende + 1;
                        if (i < sql.Length && sql[i] == '\'')
                        {
                            text.Append('\'');
                            i++;
                            continue;
                        }

                        break;
                    }

                    token.Art = Art.Text;
                    token.Wert = text.ToString();
                }
                else if (c == '[')
                {
                    // A bracket that is never closed makes IndexOf return -1 and Substring throw
                    // ArgumentOutOfRangeException here, not the SqlException that SQL Server
                    // raises for a syntax error.
                    int ende = sql.IndexOf(']', i);
                    token.Art = Art.Bezeichner;
                    token.Wert = sql.Substring(i + 1, ende - i - 1);
                    i = ende + 1;
                }
                else if (c == '@' || c == '#' || c == '_' || char.IsLetter(c))
                {
                    i++;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    token.Art = c == '@' ? Art.Variable : Art.Wort;
                    token.Wert = sql.Substring(anfang, i - anfang);
                }
                else if (char.IsDigit(c))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    token.Art = Art.Zahl;
                    token.Wert = sql.Substring(anfang, i - anfang);
                }
                else
                {
                    string zwei = sql.Substring(i, Math.Min(2, sql.Length - i));
                    token.Art = Art.Zeichen;
                    token.Wert = zwei == "<=" || zwei == ">=" || zwei == "<>" || zwei == "!=" || zwei == "||" ? zwei : c.ToString();
                    i += token.Wert.Length;
                }

                token.Ende = i;
                tokens.Add(token);
            }

            return tokens;
        }

        private static int SchliessendeKlammer(List<Token> t, int offen)
        {
            int tiefe = 0;
            for (int i = offen; i < t.Count; i++)
            {
                if (t[i].IstZeichen("(")) tiefe++;
                if (t[i].IstZeichen(")") && --tiefe == 0) return i;
            }

            throw new SqlException(102, "Incorrect syntax near '('.");
        }

        /// <summary>Splits [von, bis) at the commas outside parentheses.</summary>
        private static List<int[]> TeileAnKommas(List<Token> t, int von, int bis)
        {
            List<int[]> teile = new List<int[]>();
            int anfang = von, tiefe = 0;
            for (int i = von; i < bis; i++)
            {
                if (t[i].IstZeichen("(")) tiefe++;
                else if (t[i].IstZeichen(")")) tiefe--;
                else if (t[i].IstZeichen(",") && tiefe == 0)
                {
                    teile.Add(new[] { anfang, i });
                    anfang = i + 1;
                }
            }

            if (bis > anfang) teile.Add(new[] { anfang, bis });
            return teile;
        }

        /// <summary>The first token in [von, bis) outside parentheses that fits, or bis.</summary>
        private static int AusserhalbVonKlammern(List<Token> t, int von, int bis, Func<Token, bool> passt)
        {
            int tiefe = 0;
            for (int i = von; i < bis; i++)
            {
                if (tiefe == 0 && passt(t[i])) return i;
                if (t[i].IstZeichen("(")) tiefe++;
                if (t[i].IstZeichen(")")) tiefe--;
            }

            return bis;
        }

        /// <summary>Reads a possibly qualified name (dbo.Name, [Name]) and gives its last part.</summary>
        private static string LeseName(List<Token> t, ref int i)
        {
            string name = t[i++].Wert;
            while (i + 1 < t.Count && t[i].IstZeichen("."))
            {
                name = t[i + 1].Wert;
                i += 2;
            }

            return name;
        }

        #endregion

        #region Anweisungen

        /// <summary>
        /// Reads one statement from i and carries it out when ausfuehren is set; gives the index
        /// after it. IF and BEGIN read their inner statements in the same way, so a branch that is
        /// not taken is still read to its end.
        /// </summary>
        private int Anweisung(List<Token> t, int i, int bis, Bereich bereich, bool ausfuehren)
        {
            if (t[i].IstZeichen(";"))
            {
                return i + 1;
            }

            // Every BEGIN opens a statement block here, so BEGIN TRAN, BEGIN TRANSACTION and BEGIN
            // TRY are read as blocks. SQL Server treats them as a transaction or an error-handling
            // block.
            if (t[i].Ist("BEGIN"))
            {
                int j = i + 1;
                while (j < bis && !t[j].Ist("END"))
                {
                    j = Anweisung(t, j, bis, bereich, ausfuehren);
                }

                if (j >= bis)
                {
                    throw new SqlException(102, "Incorrect syntax near 'BEGIN'.");
                }

                return j + 1;
            }

            if (t[i].Ist("IF"))
            {
                int bedingungEnde = AusserhalbVonKlammern(t, i + 1, bis, x => Anweisungsanfaenge.Any(x.Ist));

                bool wahr = ausfuehren && Bedingung(t, i + 1, bedingungEnde, bereich);
                int j = Anweisung(t, bedingungEnde, bis, bereich, wahr);
                if (j < bis && t[j].Ist("ELSE"))
                {
                    j = Anweisung(t, j + 1, bis, bereich, ausfuehren && !wahr);
                }

                return j;
            }

            int anweisungsEnde = EinfachesEnde(t, i, bis);
            if (ausfuehren)
            {
                EinfacheAnweisung(t, i, anweisungsEnde, bereich);
            }

            return anweisungsEnde;
        }

        /// <summary>
        /// A simple statement ends at a semicolon, at END or ELSE outside a CASE, or where a
        /// statement that cannot continue it begins; CREATE PROCEDURE ends with the batch.
        /// </summary>
        private static int EinfachesEnde(List<Token> t, int i, int bis)
        {
            // CREATE PROCEDURE takes the rest of the batch as its body.
            if (t[i].Ist("CREATE") && i + 1 < bis && (t[i + 1].Ist("PROCEDURE") || t[i + 1].Ist("PROC")))
            {
                return bis;
            }

            bool zuweisung = t[i].Ist("DECLARE") || t[i].Ist("SET") || t[i].Ist("EXEC") || t[i].Ist("EXECUTE");
            int tiefe = 0, fallTiefe = 0;
            for (int j = i + 1; j < bis; j++)
            {
                Token token = t[j];
                if (token.IstZeichen("(")) tiefe++;
                else if (token.IstZeichen(")")) tiefe--;
                else if (token.Ist("CASE")) fallTiefe++;
                else if (token.Ist("END") && fallTiefe > 0) fallTiefe--;
                else if (tiefe == 0 && (token.IstZeichen(";") || token.Ist("END") || token.Ist("ELSE")
                    || token.Ist("DECLARE") || token.Ist("IF") || token.Ist("EXEC") || token.Ist("EXECUTE")
                    || token.Ist("BEGIN") || token.Ist("CREATE")
                    || (token.Ist("SET") && !t[i].Ist("UPDATE"))
                    || (zuweisung && (token.Ist("SELECT") || token.Ist("INSERT") || token.Ist("UPDATE") || token.Ist("DELETE")))))
                {
                    return j;
                }
            }

            return bis;
        }

        private void EinfacheAnweisung(List<Token> t, int von, int bis, Bereich bereich)
        {
            Token erstes = t[von];

            if (erstes.Ist("DECLARE"))
            {
                Deklariere(t, von + 1, bis, bereich);
            }
            else if (erstes.Ist("SET"))
            {
                // SET NOCOUNT ON and other session options have no effect here.
                if (t[von + 1].Art == Art.Variable)
                {
                    Weise(t[von + 1].Wert, Wert(t, von + 3, bis, bereich), bereich);
                }
            }
            else if (erstes.Ist("EXEC") || erstes.Ist("EXECUTE"))
            {
                RufeAuf(t, von + 1, bis, bereich);
            }
            else if (erstes.Ist("CREATE") && t[von + 1].Ist("DATABASE"))
            {
                int i = von + 2;
                ErstelleDatenbank(LeseName(t, ref i));
            }
            else if (erstes.Ist("CREATE") && (t[von + 1].Ist("PROCEDURE") || t[von + 1].Ist("PROC")))
            {
                ErstelleProzedur(t, von + 2, bis);
            }
            else if (erstes.Ist("CREATE") && t[von + 1].Ist("TABLE"))
            {
                ErstelleTabelle(t, von + 2, bis, bereich);
            }
            else if (erstes.Ist("SELECT") && t[von + 1].Art == Art.Variable && t[von + 2].IstZeichen("="))
            {
                WeiseAusAbfrageZu(t, von, bis, bereich);
            }
            else if (erstes.Ist("SELECT"))
            {
                _lauf.Ergebnisse.Add(Abfrage(Uebersetze(t, von, bis, bereich), bereich));
            }
            else if (erstes.Ist("INSERT") || erstes.Ist("UPDATE") || erstes.Ist("DELETE"))
            {
                int zeilen = Sqlite(Uebersetze(t, von, bis, bereich), bereich).ExecuteNonQuery();
                // Counts add up even after SET NOCOUNT ON, which this stub ignores. Under SQL
                // Server that option stops row counts from being reported.
                _lauf.GeaenderteZeilen = Math.Max(_lauf.GeaenderteZeilen, 0) + zeilen;
            }
            else
            {
                throw new SqlException(102, "Incorrect syntax near '" + erstes.Wert + "'.");
            }
        }

        /// <summary>DECLARE @a TYP [= Ausdruck] [, @b TYP [= Ausdruck]] …</summary>
        private void Deklariere(List<Token> t, int von, int bis, Bereich bereich)
        {
            foreach (int[] teil in TeileAnKommas(t, von, bis))
            {
                int i = teil[0];
                string name = t[i++].Wert;
                if (t[i].Ist("AS")) i++;

                // Only the type name is kept, not a declared length. A text longer than
                // NVARCHAR(n) is stored whole here, while SQL Server cuts it to n characters on
                // assignment.
                bereich.Typen[name] = t[i].Wert.ToUpperInvariant();
                bereich.Werte[name] = DBNull.Value;
                while (i < teil[1] && !t[i].IstZeichen("=")) i++;

                if (i < teil[1])
                {
                    Weise(name, Wert(t, i + 1, teil[1], bereich), bereich);
                }
            }
        }

        private void Weise(string name, object wert, Bereich bereich)
        {
            if (!bereich.Werte.ContainsKey(name))
            {
                throw new SqlException(137, "Must declare the scalar variable \"" + name + "\".");
            }

            string typ;
            bereich.Typen.TryGetValue(name, out typ);
            bereich.Werte[name] = Wandle(wert, typ);
        }

        /// <summary>Gives a value the .NET type that SQL Server hands out for the declared type.</summary>
        private static object Wandle(object wert, string typ)
        {
            if (wert == null || wert is DBNull || typ == null)
            {
                return wert ?? DBNull.Value;
            }

            switch (typ)
            {
                case "INT":
                    // Text that is not a number makes Convert throw FormatException here, where
                    // SQL Server raises a conversion error as a SqlException.
                    return Convert.ToInt32(wert, CultureInfo.InvariantCulture);
                case "BIGINT":
                    return Convert.ToInt64(wert, CultureInfo.InvariantCulture);
                case "BIT":
                    return Convert.ToBoolean(wert, CultureInfo.InvariantCulture);
                case "DATETIME":
                    return Convert.ToDateTime(wert, CultureInfo.InvariantCulture);
            }

            return Textarten.Contains(typ) ? Convert.ToString(wert, CultureInfo.InvariantCulture) : wert;
        }

        /// <summary>SELECT @a = Ausdruck [, @b = Ausdruck] [FROM …]: the last row sets the variables.</summary>
        private void WeiseAusAbfrageZu(List<Token> t, int von, int bis, Bereich bereich)
        {
            int fromIndex = AusserhalbVonKlammern(t, von + 1, bis, x => x.Ist("FROM"));

            List<string> namen = new List<string>();
            StringBuilder sql = new StringBuilder("SELECT ");
            foreach (int[] teil in TeileAnKommas(t, von + 1, fromIndex))
            {
                namen.Add(t[teil[0]].Wert);
                sql.Append(namen.Count > 1 ? ", " : string.Empty).Append(Uebersetze(t, teil[0] + 2, teil[1], bereich));
            }

            sql.Append(' ').Append(Uebersetze(t, fromIndex, bis, bereich));
            Ergebnis ergebnis = Abfrage(sql.ToString(), bereich);
            if (ergebnis.Zeilen.Count > 0)
            {
                object[] letzte = ergebnis.Zeilen[ergebnis.Zeilen.Count - 1];
                for (int i = 0; i < namen.Count; i++)
                {
                    Weise(namen[i], letzte[i], bereich);
                }
            }
        }

        /// <summary>
        /// EXEC sp_executesql @stmt [, @params, args…] or EXEC procedure [args…]. Arguments are
        /// "@param = value" or positional; "@param = @var OUTPUT" copies the value back.
        /// </summary>
        private void RufeAuf(List<Token> t, int von, int bis, Bereich aufrufer)
        {
            int i = von;
            string name = LeseName(t, ref i);
            List<int[]> argumente = TeileAnKommas(t, i, bis);
            string rumpf, parameterText;

            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                rumpf = Convert.ToString(Wert(t, argumente[0][0], argumente[0][1], aufrufer));
                parameterText = argumente.Count > 1 ? Convert.ToString(Wert(t, argumente[1][0], argumente[1][1], aufrufer)) : string.Empty;
                argumente = argumente.Skip(2).ToList();
            }
            else
            {
                SqliteCommand suche = Sqlite("SELECT parameter, rumpf FROM main.__prozeduren WHERE name = @name", null);
                suche.Parameters.Add(new SqliteParameter("@name", name));
                Ergebnis prozedur = Lies(suche);
                if (prozedur.Zeilen.Count == 0)
                {
                    throw new SqlException(2812, "Could not find stored procedure '" + name + "'.");
                }

                parameterText = (string)prozedur.Zeilen[0][0];
                rumpf = (string)prozedur.Zeilen[0][1];
            }

            // The parameter list declares the callee's variables, each with its type.
            List<Token> definitionen = Zerlege(parameterText);
            List<int[]> parameter = TeileAnKommas(definitionen, 0, definitionen.Count);
            Bereich aufgerufen = new Bereich { Werte = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) };
            foreach (int[] p in parameter)
            {
                aufgerufen.Typen[definitionen[p[0]].Wert] = definitionen[p[0] + 1].Wert.ToUpperInvariant();
                // A parameter given no argument stays NULL, and a default written in the parameter
                // list is never read. SQL Server reports that a parameter was expected but not
                // supplied when it has no default.
                aufgerufen.Werte[definitionen[p[0]].Wert] = DBNull.Value;
            }

            List<KeyValuePair<string, string>> rueckgaben = new List<KeyValuePair<string, string>>();
            for (int a = 0; a < argumente.Count; a++)
            {
                int anfang = argumente[a][0], ende = argumente[a][1];
                bool ausgabe = t[ende - 1].Ist("OUTPUT") || t[ende - 1].Ist("OUT");
                if (ausgabe) ende--;

                string ziel;
                if (t[anfang].Art == Art.Variable && t[anfang + 1].IstZeichen("="))
                {
                    ziel = t[anfang].Wert;
                    anfang += 2;
                }
                else if (a < parameter.Count)
                {
                    ziel = definitionen[parameter[a][0]].Wert;
                }
                else
                {
                    throw new SqlException(8144, "Procedure or function " + name + " has too many arguments specified.");
                }

                Weise(ziel, Wert(t, anfang, ende, aufrufer), aufgerufen);
                if (ausgabe)
                {
                    // The value is copied back whether or not the procedure declared this
                    // parameter OUTPUT. SQL Server rejects an OUTPUT argument for a parameter that
                    // was not declared as one.
                    rueckgaben.Add(new KeyValuePair<string, string>(ziel, t[anfang].Wert));
                }
            }

            FuehreStapelAus(rumpf, aufgerufen);

            foreach (KeyValuePair<string, string> rueckgabe in rueckgaben)
            {
                Weise(rueckgabe.Value, aufgerufen.Werte[rueckgabe.Key], aufrufer);
            }
        }

        private void ErstelleDatenbank(string name)
        {
            string datei = SqlConnection.DatenbankDatei(_instanzOrdner, name);
            if (File.Exists(datei))
            {
                throw new SqlException(1801, "Database '" + name + "' already exists. Choose a different database name.");
            }

            try
            {
                File.WriteAllBytes(datei, new byte[0]);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
            {
                throw new SqlException(262, "CREATE DATABASE permission denied in database 'master'.");
            }
        }

        /// <summary>CREATE PROCEDURE name @p TYP [OUTPUT], … AS rumpf: kept as text until it is called.</summary>
        private void ErstelleProzedur(List<Token> t, int von, int bis)
        {
            int i = von;
            string name = LeseName(t, ref i);
            int als = i;
            while (als < bis && !t[als].Ist("AS")) als++;

            if (als + 1 >= bis)
            {
                throw new SqlException(102, "Incorrect syntax near '" + name + "'.");
            }

            string quelle = t[von].Quelle;
            SqliteCommand befehl = Sqlite("INSERT INTO main.__prozeduren (name, parameter, rumpf) VALUES (@name, @parameter, @rumpf)", null);
            befehl.Parameters.Add(new SqliteParameter("@name", name));
            befehl.Parameters.Add(new SqliteParameter("@parameter", als > i ? quelle.Substring(t[i].Anfang, t[als - 1].Ende - t[i].Anfang) : string.Empty));
            befehl.Parameters.Add(new SqliteParameter("@rumpf", quelle.Substring(t[als + 1].Anfang, t[bis - 1].Ende - t[als + 1].Anfang)));
            try
            {
                befehl.ExecuteNonQuery();
            }
            catch (SqliteException)
            {
                throw new SqlException(2714, "There is already an object named '" + name + "' in the database.");
            }
        }

        /// <summary>
        /// IDENTITY(seed, step) becomes a trigger that numbers each row inserted without a value;
        /// text columns get COLLATE NOCASE.
        /// </summary>
        private void ErstelleTabelle(List<Token> t, int von, int bis, Bereich bereich)
        {
            int i = von;
            string tabelle = LeseName(t, ref i);
            int zu = SchliessendeKlammer(t, i);
            List<Token> neu = new List<Token>(t.GetRange(von - 2, i - von + 3));
            string identitaet = null, saat = null, schritt = null;

            foreach (int[] spalte in TeileAnKommas(t, i + 1, zu))
            {
                List<Token> teile = t.GetRange(spalte[0], spalte[1] - spalte[0]);
                int position = teile.FindIndex(x => x.Ist("IDENTITY"));
                if (position > 0)
                {
                    identitaet = teile[0].Wert;
                    saat = teile[position + 2].Wert;
                    schritt = teile[position + 4].Wert;
                    teile.RemoveRange(position, 6);
                    int nicht = teile.FindIndex(x => x.Ist("NOT"));
                    if (nicht >= 0 && teile[nicht + 1].Ist("NULL")) teile.RemoveRange(nicht, 2);
                }

                if (teile.Count > 1 && Textarten.Any(teile[1].Ist))
                {
                    int nachTyp = teile.Count > 2 && teile[2].IstZeichen("(") ? 5 : 2;
                    // SQLite's NOCASE folds only ASCII letters and still compares trailing spaces.
                    // SQL Server's default case-insensitive collation also matches non-ASCII
                    // letters regardless of case and ignores trailing spaces in equality tests.
                    teile.Insert(nachTyp, new Token { Art = Art.Wort, Wert = "COLLATE NOCASE" });
                }

                if (neu.Count > i - von + 3) neu.Add(new Token { Art = Art.Zeichen, Wert = "," });
                neu.AddRange(teile);
            }

            neu.AddRange(t.GetRange(zu, bis - zu));
            Sqlite(Uebersetze(neu, 0, neu.Count, bereich), bereich).ExecuteNonQuery();

            if (identitaet != null)
            {
                // The trigger recomputes MAX + step on each insert. If the highest row is deleted,
                // its value is handed out again, which SQL Server's identity never does. An
                // explicit value in the column is also accepted without IDENTITY_INSERT, which SQL
                // Server refuses.
                Sqlite(string.Format(
                    "CREATE TRIGGER \"{0}_IDENTITY\" AFTER INSERT ON \"{0}\" WHEN NEW.\"{1}\" IS NULL BEGIN "
                    + "UPDATE \"{0}\" SET \"{1}\" = (SELECT IFNULL(MAX(\"{1}\"), {2} - {3}) + {3} FROM \"{0}\") WHERE rowid = NEW.rowid; END",
                    tabelle, identitaet, saat, schritt), null).ExecuteNonQuery();
            }
        }

        #endregion

        #region Ausdruecke und SQLite

        private object Wert(List<Token> t, int von, int bis, Bereich bereich)
        {
            object wert = Sqlite("SELECT " + Uebersetze(t, von, bis, bereich), bereich).ExecuteScalar();
            return wert ?? DBNull.Value;
        }

        private bool Bedingung(List<Token> t, int von, int bis, Bereich bereich)
        {
            return Convert.ToInt64(Sqlite("SELECT CASE WHEN " + Uebersetze(t, von, bis, bereich) + " THEN 1 ELSE 0 END", bereich).ExecuteScalar()) == 1;
        }

        /// <summary>Translates the tokens [von, bis) into SQLite's dialect.</summary>
        private static string Uebersetze(List<Token> t, int von, int bis, Bereich bereich)
        {
            StringBuilder sql = new StringBuilder();
            // One entry per open parenthesis: the LIMIT that a TOP inside it asks for.
            Stack<string> grenzen = new Stack<string>();
            grenzen.Push(null);

            for (int i = von; i < bis; i++)
            {
                Token token = t[i];
                string teil = token.Wert;

                switch (token.Art)
                {
                    case Art.Text:
                        teil = "'" + token.Wert.Replace("'", "''") + "'";
                        break;

                    case Art.Bezeichner:
                        teil = "\"" + token.Wert.Replace("\"", "\"\"") + "\"";
                        break;

                    case Art.Variable:
                        if (!bereich.Werte.ContainsKey(token.Wert))
                        {
                            throw new SqlException(137, "Must declare the scalar variable \"" + token.Wert + "\".");
                        }
                        break;

                    case Art.Zeichen:
                        // Only a literal, a QUOTENAME call or a variable that currently holds a
                        // string makes + a concatenation. Two text columns joined with + are added
                        // as numbers by SQLite, where SQL Server concatenates them.
                        if (token.Wert == "+" && ((i > von && IstText(t[i - 1], bereich)) || (i + 1 < bis && IstText(t[i + 1], bereich))))
                        {
                            teil = "||";
                        }
                        else if (token.Wert == "(")
                        {
                            grenzen.Push(null);
                        }
                        else if (token.Wert == ")" && grenzen.Count > 1)
                        {
                            string grenze = grenzen.Pop();
                            teil = grenze != null ? " LIMIT " + grenze + ")" : ")";
                        }
                        break;

                    case Art.Wort:
                        bool aufruf = i + 1 < bis && t[i + 1].IstZeichen("(");
                        if (token.Ist("dbo") && i + 1 < bis && t[i + 1].IstZeichen("."))
                        {
                            i++;
                            continue;
                        }

                        if (token.Ist("TOP"))
                        {
                            bool klammer = t[i + 1].IstZeichen("(");
                            grenzen.Pop();
                            grenzen.Push(t[klammer ? i + 2 : i + 1].Wert);
                            i += klammer ? 3 : 1;
                            continue;
                        }

                        if (aufruf && Textarten.Any(token.Ist) && t[i + 2].Ist("MAX"))
                        {
                            // NVARCHAR(MAX): SQLite knows no length limit anyway.
                            i += 3;
                        }
                        else if (aufruf && token.Ist("GETDATE"))
                        {
                            // SQLite's datetime gives text to the whole second. SQL Server's
                            // GETDATE returns a datetime value with fractions of a second.
                            teil = "datetime('now', 'localtime')";
                            i += 2;
                        }
                        else if (token.Ist("ISNULL"))
                        {
                            teil = "IFNULL";
                        }
                        else if (aufruf && (token.Ist("QUOTENAME") || token.Ist("DB_ID") || token.Ist("OBJECT_ID")))
                        {
                            int zu = SchliessendeKlammer(t, i + 1);
                            List<string> argumente = TeileAnKommas(t, i + 2, zu).Select(a => Uebersetze(t, a[0], a[1], bereich)).ToList();
                            teil = Funktion(token.Wert.ToUpperInvariant(), argumente);
                            i = zu;
                        }
                        break;
                }

                sql.Append(teil).Append(' ');
            }

            if (grenzen.Peek() != null)
            {
                sql.Append("LIMIT ").Append(grenzen.Peek());
            }

            return sql.ToString();
        }

        private static string Funktion(string name, List<string> a)
        {
            switch (name)
            {
                case "QUOTENAME":
                    return "('[' || replace(" + a[0] + ", ']', ']]') || ']')";
                case "DB_ID":
                    return "(SELECT database_id FROM sys.databases WHERE name = " + a[0] + ")";
                default:
                    // OBJECT_ID(N'dbo.Name' [, N'U']): the schema part is dropped.
                    return "(SELECT object_id FROM sys.objects WHERE name = substr(" + a[0] + ", instr(" + a[0] + ", '.') + 1)"
                        + (a.Count > 1 ? " AND type = " + a[1] : string.Empty) + ")";
            }
        }

        /// <summary>Whether the operand next to a + is text, which makes the + a concatenation.</summary>
        private static bool IstText(Token token, Bereich bereich)
        {
            object wert;
            return token.Art == Art.Text || token.Ist("QUOTENAME")
                || (token.Art == Art.Variable && bereich.Werte.TryGetValue(token.Wert, out wert) && wert is string);
        }

        /// <summary>
        /// Creates a SQLite command with the batch variables it names as parameters; a statement
        /// that reads the sys catalogue first gets it filled with the current tables, procedures
        /// and databases.
        /// </summary>
        private SqliteCommand Sqlite(string sql, Bereich bereich)
        {
            SqliteCommand befehl = _sqlite.CreateCommand();
            if (bereich != null && Regex.IsMatch(sql, @"\bsys\s*\.", RegexOptions.IgnoreCase))
            {
                befehl.CommandText = "DELETE FROM sys.objects; DELETE FROM sys.databases; "
                    + "INSERT INTO sys.objects SELECT rowid, name, 'U' FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%' AND name NOT LIKE '\\_\\_%' ESCAPE '\\'; "
                    + "INSERT INTO sys.objects SELECT 1000000 + rowid, name, 'P' FROM main.__prozeduren; "
                    + "INSERT INTO sys.databases VALUES (1, 'master');";
                befehl.ExecuteNonQuery();

                // Apart from master, every database is numbered from 5 in file-name order. SQL
                // Server also lists tempdb, model and msdb, with ids 2 to 4.
                int nummer = 5;
                foreach (string datei in Directory.GetFiles(_instanzOrdner, "*.sqlite").OrderBy(d => d))
                {
                    befehl.CommandText = "INSERT INTO sys.databases VALUES (" + nummer++ + ", @name)";
                    befehl.Parameters.Add(new SqliteParameter("@name", Path.GetFileNameWithoutExtension(datei)));
                    befehl.ExecuteNonQuery();
                    befehl.Parameters.Clear();
                }
            }

            if (bereich != null)
            {
                foreach (string name in Regex.Matches(sql, @"@[\w@#$]+").Cast<Match>().Select(m => m.Value).Distinct())
                {
                    object wert;
                    if (bereich.Werte.TryGetValue(name, out wert))
                    {
                        befehl.Parameters.Add(new SqliteParameter(name, wert));
                    }
                }
            }

            befehl.CommandText = sql;
            return befehl;
        }

        private Ergebnis Abfrage(string sql, Bereich bereich)
        {
            return Lies(Sqlite(sql, bereich));
        }

        private static Ergebnis Lies(SqliteCommand befehl)
        {
            Ergebnis ergebnis = new Ergebnis();
            using (SqliteDataReader leser = befehl.ExecuteReader())
            {
                for (int i = 0; i < leser.FieldCount; i++)
                {
                    ergebnis.Spalten.Add(leser.GetName(i));
                }

                while (leser.Read())
                {
                    object[] zeile = new object[leser.FieldCount];
                    leser.GetValues(zeile);
                    ergebnis.Zeilen.Add(zeile);
                }
            }

            return ergebnis;
        }

        #endregion
    }
}
