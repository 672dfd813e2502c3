/*
 * Lets the user edit two settings in a modal dialog: the export folder, read from and written back
 * to AppSettings.AusgabeOrdner, and the SQL Server instance, read from
 * DatabaseInitializer.AktuellerServer. The constructor builds every control by hand with absolute
 * bounds and fills both text boxes with the current values. The connect button calls
 * DatabaseInitializer.VerwendeServer, and its handler only reports the bool result in the status
 * label. The OK handler saves the folder first and then switches the server if the name changed.
 * Any failure on OK sets DialogResult back to None, so the dialog stays open with the user's
 * input.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlvaVex
{
    public class EinstellungenForm : Form
    {
        /// <summary>
        /// These three are fields because the click handlers read or update them after
        /// construction; the other controls are only needed inside the constructor.
        /// </summary>
        private readonly TextBox _txtOrdner = new TextBox();
        private readonly TextBox _txtServer = new TextBox();
        private readonly Label _lblStatus = new Label();

        public EinstellungenForm()
        {
            Text = "Einstellungen";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(500, 250);

            Label lblOrdner = new Label();
            lblOrdner.SetBounds(12, 15, 300, 18);
            lblOrdner.Text = "Ausgabeordner für HTML/PDF:";

            _txtOrdner.SetBounds(12, 36, 380, 22);
            _txtOrdner.Text = AppSettings.AusgabeOrdner;

            Button btnDurchsuchen = new Button();
            btnDurchsuchen.SetBounds(400, 35, 88, 24);
            btnDurchsuchen.Text = "Durchsuchen…";
            btnDurchsuchen.Click += BtnDurchsuchen_Click;

            Button btnStandard = new Button();
            btnStandard.SetBounds(12, 64, 150, 24);
            btnStandard.Text = "Standardordner verwenden";
            btnStandard.Click += delegate
            {
                // This only fills the text box; nothing is stored until OK succeeds.
                _txtOrdner.Text = AppSettings.StandardAusgabeOrdner;
            };

            Label lblServer = new Label();
            lblServer.SetBounds(12, 104, 300, 18);
            lblServer.Text = "SQL-Server-Instanz:";

            _txtServer.SetBounds(12, 125, 380, 22);
            _txtServer.Text = DatabaseInitializer.AktuellerServer;

            Button btnTesten = new Button();
            btnTesten.SetBounds(400, 124, 88, 24);
            btnTesten.Text = "Verbinden";
            btnTesten.Click += BtnTesten_Click;

            _lblStatus.SetBounds(12, 153, 476, 34);
            _lblStatus.ForeColor = Color.DimGray;
            _lblStatus.Text = "Die Datenbank wird bei Bedarf automatisch angelegt.";

            Button btnOk = new Button();
            btnOk.SetBounds(322, 205, 80, 28);
            btnOk.Text = "OK";
            // A button's DialogResult is applied to the form before its Click handler runs, so
            // BtnOk_Click can stop the close by setting DialogResult back to None.
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Click += BtnOk_Click;

            Button btnAbbrechen = new Button();
            btnAbbrechen.SetBounds(408, 205, 80, 28);
            btnAbbrechen.Text = "Abbrechen";
            btnAbbrechen.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[]
            {
                lblOrdner, _txtOrdner, btnDurchsuchen, btnStandard,
                lblServer, _txtServer, btnTesten, _lblStatus,
                btnOk, btnAbbrechen
            });

            // Enter runs the same OK path, including its checks, and Escape closes with Cancel
            // without saving anything.
            AcceptButton = btnOk;
            CancelButton = btnAbbrechen;
        }

        private void BtnDurchsuchen_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = "Ordner für die HTML- und PDF-Ausgabe auswählen";
                dialog.ShowNewFolderButton = true;

                // The browser starts at the typed folder only if that folder exists; empty or
                // missing paths leave it at its default start location.
                if (System.IO.Directory.Exists(_txtOrdner.Text))
                {
                    dialog.SelectedPath = _txtOrdner.Text;
                }

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _txtOrdner.Text = dialog.SelectedPath;
                }
            }
        }

        private void BtnTesten_Click(object sender, EventArgs e)
        {
            // The finally block restores the cursor even if VerwendeServer throws; this handler
            // does not catch the exception itself.
            Cursor = Cursors.WaitCursor;
            try
            {
                // The handler's own work is to set the status label's colour and text from the
                // bool result.
                if (DatabaseInitializer.VerwendeServer(_txtServer.Text))
                {
                    _lblStatus.ForeColor = Color.Green;
                    _lblStatus.Text = "Verbindung erfolgreich. Datenbank und Tabellen sind vorhanden.";
                }
                else
                {
                    _lblStatus.ForeColor = Color.Firebrick;
                    _lblStatus.Text = "Die Instanz konnte nicht erreicht werden. Bitte Namen und SQL-Server-Dienst prüfen.";
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The folder is saved before the server is checked. A later server failure
                // therefore keeps the dialog open with the new folder already stored. If this
                // setter throws, the dialog stays open and the server is not examined.
                AppSettings.AusgabeOrdner = _txtOrdner.Text;
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Der Ausgabeordner konnte nicht gespeichert werden:\n\n" + ex.Message,
                    "Einstellungen",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                return;
            }

            // Blank input, or a name equal to the current server ignoring case, skips the switch.
            // For example, a current ".\SQLEXPRESS" and an entered " .\sqlexpress " trim and
            // compare as equal, so no connection is attempted.
            string server = (_txtServer.Text ?? string.Empty).Trim();
            if (!string.IsNullOrEmpty(server) &&
                !string.Equals(server, DatabaseInitializer.AktuellerServer, StringComparison.OrdinalIgnoreCase))
            {
                if (!DatabaseInitializer.VerwendeServer(server))
                {
                    MessageBox.Show(
                        "Die SQL-Server-Instanz konnte nicht erreicht werden.\n\nDie bisherige Verbindung bleibt bestehen.",
                        "Einstellungen",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    DialogResult = DialogResult.None;
                    return;
                }

                // This message appears only after a successful switch, and the dialog then closes
                // with OK.
                MessageBox.Show(
                    "Die neue Datenbankverbindung wird nach einem Neustart der Anwendung verwendet.",
                    "Einstellungen",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }
    }
}
