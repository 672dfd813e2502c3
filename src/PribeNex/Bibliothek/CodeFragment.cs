/*
 * Holds one snippet as the browser reads it from the CodeFragments table, with the category
 * already resolved to its name; the editor, the HTML page and the export read the same fields.
 */
using System;

namespace PribeNex.Bibliothek
{
    /// <summary>
    /// Modell für Code Fragments
    /// </summary>
    public class CodeFragment
    {
        public string ID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }
        public string Category { get; set; }
        public string CreatorName { get; set; }
        public string FilePath { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Mit Semikolon getrennt, z. B. "C#;IO;StreamReader".
        /// </summary>
        public string Tags { get; set; }
    }
}
