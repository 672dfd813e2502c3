/*
 * Keeps the export folder in a per-user registry value under the current user's hive, falling back
 * to a CodeFragmente folder in the user's Documents when the value is missing or blank. Both
 * reading and writing create the folder along the way, and every registry or file-system failure
 * is swallowed, so callers always get a path.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace AlvaVex
{
    public static class AppSettings
    {
        internal const string RegistryPfad = @"SOFTWARE\AlvaVex";
        private const string WertAusgabeOrdner = "AusgabeOrdner";

        public static string StandardAusgabeOrdner =>
            Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "CodeFragmente");

        public static string AusgabeOrdner
        {
            get
            {
                string wert = LeseWert(WertAusgabeOrdner);
                // A blank stored value counts as unset; the default is returned but not written
                // back.
                if (string.IsNullOrWhiteSpace(wert))
                    wert = StandardAusgabeOrdner;

                StelleOrdnerSicher(wert);
                return wert;
            }
            set
            {
                string ordner = string.IsNullOrWhiteSpace(value) ? StandardAusgabeOrdner : value.Trim();
                StelleOrdnerSicher(ordner);
                SchreibeWert(WertAusgabeOrdner, ordner);
            }
        }

        public static string HtmlAusgabeDatei => Path.Combine(AusgabeOrdner, "codeFragments.html");

        /// <summary>
        /// Creation errors are ignored, so the returned path may still not exist.
        /// </summary>
        private static void StelleOrdnerSicher(string ordner)
        {
            try
            {
                if (!Directory.Exists(ordner))
                    Directory.CreateDirectory(ordner);
            }
            catch (Exception)
            {
            }
        }

        private static string LeseWert(string name)
        {
            try
            {
                // Null when the key is absent or the value is not a string.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPfad))
                    return key?.GetValue(name) as string;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void SchreibeWert(string name, string wert)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPfad))
                    key?.SetValue(name, wert, RegistryValueKind.String);
            }
            catch (Exception)
            {
            }
        }
    }
}
