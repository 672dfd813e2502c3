/*
 * Reads and writes the Categories table through one SqlDatenbank built from the connection string,
 * and maps each result row into a Category. GetAllActiveCategories throws its errors on to the
 * caller; every other public method catches all exceptions and reports failure as false or null
 * instead of throwing, and only TryCreateCategory passes the exception text back. Deleting only
 * clears IsActive, and every read filters on IsActive = 1, so
 * deleted rows stay in the table and TryCreateCategory can bring them back by name. Text placed
 * into SQL strings has each single quote doubled before concatenation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PribeNex.Bibliothek
{
    /// <summary>
    /// Manager für Kategorien - CRUD-Operationen
    /// Verwendet Dictionary-basierte Zugriffe auf SqlDatenbank
    /// </summary>
    public class CategoryManager
    {
        private readonly SqlDatenbank _sqlDatabase;

        public CategoryManager(string connectionString)
        {
            _sqlDatabase = new SqlDatenbank(connectionString);
        }

        /// <summary>
        /// Alle aktiven Kategorien abrufen
        /// </summary>
        public List<Category> GetAllActiveCategories()
        {
            // Sorting by name here gives the form its alphabetical list, and the form relies on
            // list positions following this order. Errors are not caught: an empty list here would
            // look the same as a table with no active categories.
            var result = _sqlDatabase.ExecuteQuery(
                "SELECT Id, Name, Description, CreatedDate, IsActive FROM Categories WHERE IsActive = 1 ORDER BY Name ASC");

            // Each column is cast directly; if any cast throws, the whole result is lost rather
            // than that one row skipped.
            return result.Select(row => new Category
            {
                Id = (int)row["Id"],
                Name = row["Name"].ToString(),
                Description = row["Description"]?.ToString() ?? "",
                CreatedDate = (DateTime)row["CreatedDate"],
                IsActive = (bool)row["IsActive"]
            }).ToList();
        }

        /// <summary>
        /// Neue Kategorie erstellen
        /// </summary>
        public bool CreateCategory(string name, string description = "")
        {
            // The discard drops the error text, so callers of this overload only learn true or
            // false.
            return TryCreateCategory(name, description, out _);
        }

        /// <summary>
        /// Neue Kategorie erstellen mit detaillierter Fehlermeldung
        /// </summary>
        public bool TryCreateCategory(string name, string description, out string errorMessage)
        {
            errorMessage = string.Empty;

            try
            {
                // Trimming comes before every check, so "  Books " is compared and stored as
                // "Books"; a null name becomes empty and fails the next check.
                string normalizedName = (name ?? string.Empty).Trim();
                string normalizedDescription = (description ?? string.Empty).Trim();

                if (string.IsNullOrWhiteSpace(normalizedName))
                {
                    errorMessage = "Kategorie-Name ist erforderlich.";
                    return false;
                }

                // Prüfe, ob Name bereits existiert
                string escapedName = normalizedName.Replace("'", "''");
                // Active-duplicate check on the trimmed name: for O'Neil the literal becomes
                // 'O''Neil'. Whether case differences count depends on the column's collation in
                // the database.
                var result = _sqlDatabase.ExecuteQuery(
                    "SELECT TOP 1 Id FROM Categories WHERE Name = '" + escapedName + "' AND IsActive = 1");

                // Any returned row blocks the create, whatever its Id.
                if (result.FirstOrDefault() != null)
                {
                    errorMessage = "Eine aktive Kategorie mit diesem Namen existiert bereits.";
                    return false;
                }

                // Versuche, eine ggf. deaktivierte Kategorie mit demselben Namen zu reaktivieren
                var existingInactiveResult = _sqlDatabase.ExecuteQuery(
                    "SELECT TOP 1 Id FROM Categories WHERE Name = '" + escapedName + "' AND IsActive = 0");
                // If several inactive rows share the name, TOP 1 has no ORDER BY, so which one is
                // reactivated is not defined; the others stay inactive.
                var existingInactive = existingInactiveResult.FirstOrDefault();

                string escapedDescription = normalizedDescription.Replace("'", "''");

                if (existingInactive != null)
                {
                    int inactiveId = (int)existingInactive["Id"];
                    // Reactivation keeps the old Id, Name and CreatedDate and only replaces the
                    // description with the new, trimmed one.
                    var reactivateSql = string.Format(
                        "UPDATE Categories SET IsActive = 1, Description = '{0}' WHERE Id = {1}",
                        escapedDescription, inactiveId);

                    // ExecuteQuery also carries this UPDATE; its returned rows are ignored.
                    _sqlDatabase.ExecuteQuery(reactivateSql);
                }
                else
                {
                    // Id and CreatedDate are left out of the insert, and the values are passed
                    // without quote doubling.
                    var data = new Dictionary<string, object>
                    {
                        { "Name", normalizedName },
                        { "Description", normalizedDescription },
                        { "IsActive", true }
                    };

                    _sqlDatabase.Insert("Categories", data);
                }

                return true;
            }
            catch (Exception ex)
            {
                // This exception text becomes the detail the form shows in its error box.
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Kategorie aktualisieren
        /// </summary>
        public bool UpdateCategory(int id, string name, string description)
        {
            try
            {
                // The name is neither trimmed nor checked against other rows here; a null name
                // throws on Replace and is reported as false.
                string sql = string.Format(
                    "UPDATE Categories SET Name = '{0}', Description = '{1}' WHERE Id = {2}",
                    name.Replace("'", "''"),
                    (description ?? "").Replace("'", "''"),
                    id
                );
                
                // Success only means nothing threw: an id that matches no row still returns true.
                _sqlDatabase.ExecuteQuery(sql);
                
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Kategorie löschen (soft delete)
        /// </summary>
        public bool DeleteCategory(int id)
        {
            try
            {
                // Soft delete: the row stays and only drops out of the IsActive = 1 queries; an
                // unknown id still returns true.
                string sql = string.Format(
                    "UPDATE Categories SET IsActive = 0 WHERE Id = {0}",
                    id
                );
                
                _sqlDatabase.ExecuteQuery(sql);
                
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Kategorie nach Name abrufen
        /// </summary>
        public Category GetCategoryByName(string name)
        {
            try
            {
                // Only an active row matches, so a deleted category with this name gives null just
                // like an absent one; a null name throws inside the try and also gives null.
                var result = _sqlDatabase.ExecuteQuery(
                    "SELECT Id, Name, Description, CreatedDate, IsActive FROM Categories WHERE Name = '" + name.Replace("'", "''") + "' AND IsActive = 1");

                var row = result.FirstOrDefault();
                if (row != null)
                {
                    return new Category
                    {
                        Id = (int)row["Id"],
                        Name = row["Name"].ToString(),
                        Description = row["Description"]?.ToString() ?? "",
                        CreatedDate = (DateTime)row["CreatedDate"],
                        IsActive = (bool)row["IsActive"]
                    };
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Kategorie nach ID abrufen
        /// </summary>
        public Category GetCategoryById(int id)
        {
            try
            {
                // An inactive id returns null, the same as an id that does not exist.
                var result = _sqlDatabase.ExecuteQuery(
                    string.Format("SELECT Id, Name, Description, CreatedDate, IsActive FROM Categories WHERE Id = {0} AND IsActive = 1", id));

                var row = result.FirstOrDefault();
                if (row != null)
                {
                    return new Category
                    {
                        Id = (int)row["Id"],
                        Name = row["Name"].ToString(),
                        Description = row["Description"]?.ToString() ?? "",
                        CreatedDate = (DateTime)row["CreatedDate"],
                        IsActive = (bool)row["IsActive"]
                    };
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
