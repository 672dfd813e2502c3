/*
 * Resolves the HTML export file inside one output folder, writes it through CodeFragmentHelper and
 * hands it to the shell so the default browser opens it. The folder comes from the caller or, when
 * blank, from the stored user setting, and is created in the constructor. Each public operation
 * catches its own exceptions, reports them in a message box and returns false, so callers only see
 * a success flag. A PDF path is derived alongside the HTML path and returned on request.
 */
using PribeNex.Bibliothek;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace AlvaVex
{
    /// <summary>
    /// Verwaltet den Export von Code Fragments als HTML und PDF.
    /// </summary>
    public class CodeFragmentExportManager
    {
        private readonly string _htmlOutputPath;
        private readonly string _pdfOutputPath;

        public CodeFragmentExportManager(string baseOutputPath = null)
        {
            // A null or blank path selects the stored output folder. The CreateDirectory call
            // below is not wrapped in a try, so a folder that cannot be created throws out of the
            // constructor.
            if (string.IsNullOrWhiteSpace(baseOutputPath))
                baseOutputPath = AppSettings.AusgabeOrdner;

            _htmlOutputPath = Path.Combine(baseOutputPath, "codeFragments.html");
            _pdfOutputPath = Path.Combine(baseOutputPath, "codeFragments.pdf");

            // Sicherstellen, dass der Output-Ordner existiert
            Directory.CreateDirectory(baseOutputPath);
        }

        /// <summary>
        /// Generiert eine HTML-Datei mit allen Code Fragments.
        /// </summary>
        public bool GenerateAndOpenHtml(List<CodeFragment> fragments)
        {
            try
            {
                // An empty list is reported to the user and nothing is written, so an older file
                // from a previous run stays as it was.
                if (fragments == null || fragments.Count == 0)
                {
                    MessageBox.Show("Es gibt keine Code Fragments zum Exportieren.", "Info",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                // HTML-Datei generieren
                CodeFragmentHelper.GenerateHtmlFile(fragments, _htmlOutputPath);

                // HTML im Browser öffnen
                Process.Start(new ProcessStartInfo
                {
                    FileName = _htmlOutputPath,
                    UseShellExecute = true
                });

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Fehler beim Generieren der HTML-Datei: {ex.Message}", "Fehler",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Generiert nur die HTML-Datei ohne sie zu öffnen.
        /// </summary>
        public bool GenerateHtmlSilent(List<CodeFragment> fragments)
        {
            try
            {
                // Empty input returns false without a message, while write errors are still shown.
                if (fragments == null || fragments.Count == 0)
                    return false;

                CodeFragmentHelper.GenerateHtmlFile(fragments, _htmlOutputPath);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Fehler beim Generieren der HTML-Datei: {ex.Message}", "Fehler",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Öffnet eine bereits generierte HTML-Datei im Standard-Browser.
        /// </summary>
        public bool OpenHtmlInBrowser()
        {
            try
            {
                // Only checks that a file exists; it may come from an earlier export with
                // different fragments.
                if (!File.Exists(_htmlOutputPath))
                {
                    MessageBox.Show("HTML-Datei wurde noch nicht generiert. Bitte generieren Sie zuerst die HTML.", "Info",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                // UseShellExecute lets Windows open the .html file with its associated default
                // program instead of treating it as an executable.
                Process.Start(new ProcessStartInfo
                {
                    FileName = _htmlOutputPath,
                    UseShellExecute = true
                });

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Fehler beim Öffnen der HTML-Datei: {ex.Message}", "Fehler",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Gibt den Pfad zur HTML-Datei zurück.
        /// </summary>
        public string GetHtmlPath() => _htmlOutputPath;

        /// <summary>
        /// Gibt den Pfad zur PDF-Datei zurück.
        /// </summary>
        public string GetPdfPath() => _pdfOutputPath;

        /// <summary>
        /// Prüft, ob die HTML-Datei vorhanden ist.
        /// </summary>
        public bool HtmlFileExists() => File.Exists(_htmlOutputPath);

        /// <summary>
        /// Löscht die HTML-Datei, falls vorhanden.
        /// </summary>
        public bool DeleteHtmlFile()
        {
            try
            {
                // A missing file counts as success, so the result is true whenever the file is
                // gone afterwards.
                if (File.Exists(_htmlOutputPath))
                {
                    File.Delete(_htmlOutputPath);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Fehler beim Löschen der HTML-Datei: {ex.Message}", "Fehler",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
