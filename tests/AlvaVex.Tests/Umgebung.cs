/*
 * What the tests share: a fresh SQL Server stand-in instance set up by the program's own
 * DatabaseInitializer, a fresh output folder, controls looked up by name, and ModaleDialoge, which
 * answers the modal dialogs a test opens (message boxes, the editor) one step per dialog, so that
 * no box stays open. The tests run one after another: the program keeps its connection and
 * settings in static state and in the registry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlvaVex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlvaVex.Tests
{
    internal static class Umgebung
    {
        /// <summary>
        /// Points the SQL Server stand-in at a new root holding the instance .\SQLEXPRESS and sets
        /// the database up there; gives the connection string the program then uses.
        /// </summary>
        public static string NeueDatenbank()
        {
            string wurzel = NeuerOrdner();
            Directory.CreateDirectory(Path.Combine(wurzel, "SQLEXPRESS"));
            Environment.SetEnvironmentVariable("SQLSERVER_ERSATZ_ORDNER", wurzel);
            Assert.True(DatabaseInitializer.VerwendeServer(@".\SQLEXPRESS"));
            return DatabaseInitializer.ConnectionString;
        }

        public static string NeuerOrdner()
        {
            string ordner = Path.Combine(Path.GetTempPath(), "alvavex-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ordner);
            return ordner;
        }

        public static T Finde<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static Button Knopf(Control form, string text)
        {
            return Alle<Button>(form).Single(b => b.Text.Contains(text));
        }

        public static IEnumerable<T> Alle<T>(Control eltern) where T : Control
        {
            foreach (Control kind in eltern.Controls)
            {
                if (kind is T treffer) yield return treffer;
                foreach (T enkel in Alle<T>(kind)) yield return enkel;
            }
        }
    }

    /// <summary>
    /// Answers each modal dialog that opens while it lives with the next step; dialogs beyond the
    /// steps are cancelled. Titel lists the captions in the order the dialogs appeared.
    /// </summary>
    internal sealed class ModaleDialoge : IDisposable
    {
        private readonly Queue<Action<Form>> _schritte;
        private readonly HashSet<Form> _gesehen = new HashSet<Form>();
        private readonly Timer _timer = new Timer { Interval = 50 };

        public List<string> Titel { get; } = new List<string>();

        public ModaleDialoge(params Action<Form>[] schritte)
        {
            _schritte = new Queue<Action<Form>>(schritte);
            _timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !_gesehen.Contains(f));
                if (dialog == null) return;
                _gesehen.Add(dialog);
                Titel.Add(dialog.Text);
                Action<Form> schritt = _schritte.Count > 0 ? _schritte.Dequeue() : Antwort(DialogResult.Cancel);
                // Posted rather than run in the tick, so that a dialog the step opens gets its own tick.
                dialog.BeginInvoke((Action)(() => schritt(dialog)));
            };
            _timer.Start();
        }

        public static Action<Form> Antwort(DialogResult ergebnis)
        {
            return dialog => dialog.DialogResult = ergebnis;
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
