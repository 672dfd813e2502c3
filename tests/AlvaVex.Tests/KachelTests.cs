/*
 * The fragment tile on a form that holds it: title and tooltip, the drag threshold, and
 * the colour stored per category in the settings.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AlvaVex.Tests
{
    public class KachelTests
    {
        private sealed class Kachel : CodeFragmentControl
        {
            public bool ZiehtGleich => (bool)typeof(CodeFragmentControl).GetField("isDragging", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
            public void Druecke(int x, int y) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            public void Bewege(int x, int y) => OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0));
        }

        [Fact]
        public void Kachel_TitelTooltipUndZiehschwelle()
        {
            using (var form = new Form())
            {
                var kachel = new Kachel { Title = "Datei lesen", Description = "Liest zeilenweise", Id = "1" };
                form.Controls.Add(kachel);
                form.Show();

                Label titel = Umgebung.Finde<Label>(kachel, "titleLabel");
                var tooltip = (ToolTip)typeof(CodeFragmentControl).GetField("toolTip1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(kachel);
                Assert.Equal("Datei lesen", titel.Text);
                Assert.Equal("Liest zeilenweise", tooltip.GetToolTip(titel));
                Assert.Equal("1", kachel.Tag);

                // Up to 5 pixels on each axis the press stays a click; 6 on one axis starts the drag.
                kachel.Druecke(10, 10);
                kachel.Bewege(14, 15);
                Assert.True(kachel.ZiehtGleich);
                kachel.Bewege(16, 12);
                Assert.False(kachel.ZiehtGleich);
            }
        }

        [Fact]
        public void FarbeAendern_BleibtJeKategorieGespeichert()
        {
            Properties.Settings.Default["C#Color"] = Color.Red;

            using (var form = new Form())
            using (var dialoge = new ModaleDialoge(ModaleDialoge.Antwort(DialogResult.OK)))
            {
                var kachel = new CodeFragmentControl { Title = "Abfrage", Category = "SQL Server", CategoryColor = Color.Red };
                form.Controls.Add(kachel);
                form.Show();
                kachel.ContextMenuStrip.Items[0].PerformClick();
                Assert.Single(dialoge.Titel);
                Assert.NotEqual(Color.Red.ToArgb(), kachel.CategoryColor.ToArgb());

                // A new settings object reads the saved file, as the next start does.
                var naechsterStart = (Properties.Settings)Activator.CreateInstance(typeof(Properties.Settings), true);
                Assert.Equal(Color.Red.ToArgb(), ((Color)naechsterStart["C#Color"]).ToArgb());
                Assert.Equal(kachel.CategoryColor.ToArgb(), ((Color)naechsterStart["SQL ServerColor"]).ToArgb());
            }
        }
    }
}
