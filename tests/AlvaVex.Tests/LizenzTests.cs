/*
 * The licence check at start, against the licence server stand-in, which refuses
 * everything, and with no server at all; and the dialog's views.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using LizenzServer;
using PribeNex;
using Xunit;

namespace AlvaVex.Tests
{
    public class LizenzTests
    {
        [Fact]
        public void Start_OhneLizenzUndMitAbgelehnterRegistrierung_OeffnetKeinHauptfenster()
        {
            HttpListener server = LizenzServerErsatz.Starte("http://127.0.0.1:8766/");
            var nachrichten = new List<string>();
            try
            {
                // The same step answers both dialogs: it records the message text, fills in the
                // email only while that box is visible, then clicks OK.
                Action<Form> bestaetige = dialog =>
                {
                    nachrichten.Add(Umgebung.Finde<TextBox>(dialog, "txtNachricht").Text);
                    if (Umgebung.Finde<TextBox>(dialog, "txtEmail").Visible)
                        Umgebung.Finde<TextBox>(dialog, "txtEmail").Text = "test@example.org";
                    Umgebung.Finde<Button>(dialog, "btnOk").PerformClick();
                };
                bool weiter;
                // Each of the two dialogs LizenzPruefen opens uses up one bestaetige step; any
                // further dialog would be cancelled by ModaleDialoge.
                using (var dialoge = new ModaleDialoge(bestaetige, bestaetige))
                {
                    // LizenzPruefen is non-public and static, so it is reached through reflection,
                    // and the object that Invoke returns is cast to bool.
                    weiter = (bool)typeof(Program).GetMethod("LizenzPruefen", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new LizenzPruefung("http://127.0.0.1:8766/") });
                    // Both dialogs carry the same caption: the no-licence prompt first, then the
                    // result of the refused registration.
                    Assert.Equal(new[] { "Lizenzprüfung", "Lizenzprüfung" }, dialoge.Titel);
                }

                Assert.False(weiter);
                Assert.Equal("Es wurde keine Lizenz gefunden.\nBitte registriere dich.", nachrichten[0]);
                Assert.Equal("❌ Registrierung fehlgeschlagen.", nachrichten[1]);
            }
            finally
            {
                // Closing in finally frees port 8766 even when an assertion fails, so the next
                // test can bind it again.
                server.Close();
            }
        }

        [Fact]
        public void Pruefung_ErsatzserverLehntAb_OhneServerFehlerMitGrund()
        {
            HttpListener server = LizenzServerErsatz.Starte("http://127.0.0.1:8766/");
            try
            {
                var pruefung = new LizenzPruefung("http://127.0.0.1:8766/");
                Assert.Equal(LizenzDialogModus.KeineLizenz, pruefung.Pruefe().DialogModus);
                Assert.Equal(LizenzDialogModus.RegistriertFehler, pruefung.Registriere("test@example.org").DialogModus);
            }
            finally
            {
                server.Close();
            }

            // Nothing is expected to listen on port 1, so both calls should fail to connect, and
            // each must map to ServerFehler with a reason.
            var ohneServer = new LizenzPruefung("http://127.0.0.1:1/");
            foreach (LizenzErgebnis ergebnis in new[] { ohneServer.Pruefe(), ohneServer.Registriere("test@example.org") })
            {
                Assert.Equal(LizenzDialogModus.ServerFehler, ergebnis.DialogModus);
                Assert.StartsWith("Der Lizenzserver ist nicht erreichbar", ergebnis.Grund);
            }
        }

        [Fact]
        public void Dialog_ZeigtEmailNurZurRegistrierung()
        {
            using (var registrierung = new LizenzDialogForm(new LizenzErgebnis { DialogModus = LizenzDialogModus.FreieLizenzAbgelaufen }))
            using (var gueltig = new LizenzDialogForm(new LizenzErgebnis { DialogModus = LizenzDialogModus.FreieLizenzGueltig }))
            {
                // The forms are shown first, because a control on a form that was never shown
                // reports Visible as false.
                registrierung.Show();
                gueltig.Show();
                Assert.True(Umgebung.Finde<TextBox>(registrierung, "txtEmail").Visible);
                Assert.False(Umgebung.Finde<TextBox>(gueltig, "txtEmail").Visible);
                // Without the privacy hint the window closes up.
                Assert.True(gueltig.ClientSize.Height < registrierung.ClientSize.Height);

                // The spaces around the address let the assertion below check that
                // EingegebeneEmail comes back trimmed.
                Umgebung.Finde<TextBox>(registrierung, "txtEmail").Text = "  test@example.org ";
                Umgebung.Finde<Button>(registrierung, "btnOk").PerformClick();
                Umgebung.Finde<Button>(gueltig, "btnOk").PerformClick();
                Assert.Equal("test@example.org", registrierung.EingegebeneEmail);
                // With no email field, EingegebeneEmail stays null after OK, while the dialog
                // still ends with DialogResult.OK.
                Assert.Null(gueltig.EingegebeneEmail);
                Assert.Equal(DialogResult.OK, gueltig.DialogResult);
            }
        }
    }
}
