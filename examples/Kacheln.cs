/*
 * Example host for the fragment tile (CodeFragmentControl): a form with two tiles of different
 * categories and a drop target that takes a dropped tile and shows its title and id. Hovering a
 * title shows the description; "Farbe ändern" in the context menu stores the colour per category
 * in the user settings. Build and start: see README, section "Beispiel: Kacheln".
 */
using AlvaVex;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlvaVex.Beispiele
{
    internal static class Kacheln
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();

            FlowLayoutPanel kachelLeiste = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 60 };
            kachelLeiste.Controls.Add(new CodeFragmentControl
            {
                Title = "Liste filtern",
                Description = "Where und ToList auf einer Liste",
                Category = "LINQ",
                CategoryColor = DesignSystem.PRIMARY_LIGHT,
                Id = "1"
            });
            kachelLeiste.Controls.Add(new CodeFragmentControl
            {
                Title = "Top 10 Zeilen",
                Description = "SELECT TOP 10 * FROM Tabelle",
                Category = "SQL",
                CategoryColor = DesignSystem.SUCCESS_COLOR,
                Id = "2"
            });

            // Ablagefläche: nimmt eine gezogene Kachel an und zeigt Titel und Id
            Label ablage = new Label
            {
                Dock = DockStyle.Fill,
                AllowDrop = true,
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = DesignSystem.BG_LIGHT,
                Font = DesignSystem.GetBodyFont(),
                Text = "Kachel hierher ziehen",
                TextAlign = ContentAlignment.MiddleCenter
            };
            ablage.DragEnter += (sender, e) =>
            {
                e.Effect = e.Data.GetDataPresent(typeof(CodeFragmentControl)) ? DragDropEffects.Copy : DragDropEffects.None;
            };
            ablage.DragDrop += (sender, e) =>
            {
                CodeFragmentControl kachel = (CodeFragmentControl)e.Data.GetData(typeof(CodeFragmentControl));
                ablage.Text = "Abgelegt: " + kachel.Title + " (Id " + kachel.Id + ")";
            };

            Form form = new Form { Text = "AlvaVex – Kacheln", ClientSize = new Size(420, 220) };
            form.Controls.Add(ablage);
            form.Controls.Add(kachelLeiste);
            Application.Run(form);
        }
    }
}
