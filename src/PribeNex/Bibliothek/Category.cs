/*
 * Holds one category row as read from the Categories table; ToString returns Name, so a list
 * showing Category objects displays the name.
 */
using System;

namespace PribeNex.Bibliothek
{
    /// <summary>
    /// Modell für Kategorien
    /// </summary>
    public class Category
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime CreatedDate { get; set; }
        public bool IsActive { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
