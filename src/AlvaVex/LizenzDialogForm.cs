/*
 * Shows the result of a licence check, passed in as LizenzErgebnis, and collects the user's
 * response. Load applies the DesignSystem styling and resets every control to one baseline. It
 * then changes the message, the button captions and the e-mail input to match DialogModus, and
 * finally shows the privacy hint or removes it and shrinks the window. After the dialog closes,
 * the caller reads DialogResult and EingegebeneEmail. FormClosing makes sure the result is never
 * None.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using PribeNex;

namespace AlvaVex
{
    public class LizenzDialogForm : Form
    {
        /// <summary>
        /// This is read only in Load, which reads DialogModus from it, so the argument must not be
        /// null.
        /// </summary>
        private readonly LizenzErgebnis _ergebnis;
        private const string DatenschutzUrl = "https://codefragments.example/datenschutz/";

        /// <summary>
        /// This stays null unless OK is clicked while the e-mail field is visible; it then holds
        /// the trimmed text, which may be empty.
        /// </summary>
        public string EingegebeneEmail { get; private set; }
        public bool WebseiteOeffnen { get; private set; }

        public LizenzDialogForm(LizenzErgebnis ergebnis)
        {
            // InitializeComponent must run first because it creates lnkDatenschutz, which the
            // handler wiring below uses.
            InitializeComponent();
            _ergebnis = ergebnis;
            EingegebeneEmail = null;

            Load += LizenzDialogForm_Load;
            Shown += LizenzDialogForm_Shown;
            FormClosing += LizenzDialogForm_FormClosing;
            lnkDatenschutz.LinkClicked += LnkDatenschutz_LinkClicked;
        }

        private void LnkDatenschutz_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Any failure to open the address is ignored silently, unlike the website button,
            // which reports the error.
            try { Process.Start(DatenschutzUrl); }
            catch { }
        }

        /// <summary>
        /// When the hint is hidden, the window is shortened by the distance from the bottom of the
        /// e-mail box to the bottom of the hint. With the designer layout that is (110+52) −
        /// (78+22) = 62 pixels, so a client height of 305 becomes 243.
        /// </summary>
        private void KonfiguriereDatenschutzHinweis(bool anzeigen)
        {
            lnkDatenschutz.Visible = anzeigen;
            if (!anzeigen)
            {
                // Ohne den Hinweis darf kein leerer Bereich stehen bleiben:
                // die Buttons schließen wieder direkt unter dem Hauptinhalt an.
                int ersparnis = lnkDatenschutz.Bottom - txtEmail.Bottom;
                ClientSize = new Size(ClientSize.Width, ClientSize.Height - ersparnis);
                return;
            }
            const string text =
                "Ihre E-Mail-Adresse und eine Gerätekennung werden gespeichert, um Ihnen eine kostenlose Lizenz zuzuteilen. " +
                "Wir verwenden die Adresse nicht für Werbung und geben sie nicht weiter. " +
                "Näheres unter https://codefragments.example/datenschutz/";
            lnkDatenschutz.Text = text;
            // The clickable range is found by searching the text for the constant, so both must
            // contain exactly the same address. If it is not found, LinkArea(0, 0) leaves no
            // clickable part.
            int index = text.IndexOf(DatenschutzUrl, StringComparison.Ordinal);
            lnkDatenschutz.LinkArea = index >= 0
                ? new LinkArea(index, DatenschutzUrl.Length)
                : new LinkArea(0, 0);
        }

        private void LizenzDialogForm_Shown(object sender, EventArgs e)
        {
            // This is done in Shown rather than Load because focus can only move once the form is
            // visible; a visible e-mail box therefore does not start with focus.
            btnOk.Focus();
        }

        private void LizenzDialogForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing without a button leaves no result; mapping None to Cancel gives the caller a
            // defined outcome.
            if (DialogResult == System.Windows.Forms.DialogResult.None)
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        private void LizenzDialogForm_Load(object sender, EventArgs e)
        {
            ApplyDesignSystem();

            // 🔹 Standardtexte und Buttons
            lblTitel.Text = "Lizenzstatus";
            // Every mode starts from this baseline, so the switch below only lists how each mode
            // differs.
            btnOk.Visible = true;
            btnOk.Text = "OK";
            btnAbbrechen.Visible = true;
            btnWebseite.Visible = true;
            txtEmail.Visible = false;
            lblEmail.Visible = false;

            // 🔹 Modus auswerten
            switch (_ergebnis.DialogModus)
            {
                case LizenzDialogModus.FreieLizenzGueltig:
                    txtNachricht.Text = "✅ Lizenz gültig – Vollversion";
                    btnOk.Text = "✔️ Weiter";
                    break;

                case LizenzDialogModus.TestlizenzGueltig:
                    // GueltigBis is nullable; with no date, the null-conditional gives null and
                    // the sentence ends after "bis".
                    txtNachricht.Text = $"⏳ Testlizenz gültig bis {_ergebnis.GueltigBis?.ToShortDateString()}";
                    btnOk.Text = "✔️ Weiter";
                    break;

                case LizenzDialogModus.TestlizenzAbgelaufen:
                    txtNachricht.Text = "Die Testlizenz ist abgelaufen.\nDu kannst die Webseite aufrufen.";
                    btnOk.Text = "Beenden";
                    btnWebseite.Visible = true;
                    btnAbbrechen.Visible = true;
                    break;

                // Both modes share one registration view, and only this view shows the e-mail
                // input that btnOk_Click reads.
                case LizenzDialogModus.KeineLizenz:
                case LizenzDialogModus.FreieLizenzAbgelaufen:
                    txtNachricht.Text = "Es wurde keine Lizenz gefunden.\nBitte registriere dich.";
                    btnOk.Text = "Registrieren";
                    btnAbbrechen.Visible = true;

                    // E-Mail-Eingabe aktivieren
                    txtEmail.Visible = true;
                    lblEmail.Visible = true;
                    break;

                case LizenzDialogModus.Registriert:
                    txtNachricht.Text = "🎉 Registrierung war erfolgreich.";
                    btnOk.Text = "✔️ OK";
                    break;

                case LizenzDialogModus.RegistriertFehler:
                    txtNachricht.Text = "❌ Registrierung fehlgeschlagen.";
                    btnOk.Text = "✔️ OK";
                    break;

                case LizenzDialogModus.ServerFehler:
                    // The reason from the result is used when present; otherwise a generic text is
                    // shown.
                    txtNachricht.Text = _ergebnis.Grund ?? "Kommunikationsfehler.";
                    btnOk.Text = "Schließen";
                    break;

                // Modes not listed keep the baseline caption "OK".
                default:
                    txtNachricht.Text = _ergebnis.Grund ?? "Unbekannter Lizenzstatus";
                    break;
            }

            KonfiguriereDatenschutzHinweis(txtEmail.Visible);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The visibility set in Load decides whether an address is captured, so other modes
            // leave EingegebeneEmail null.
            if (txtEmail.Visible)
            {
                EingegebeneEmail = txtEmail.Text.Trim();
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void btnAbbrechen_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void btnWebseite_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.codefragments.example");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Öffnen der Webseite:\n" + ex.Message,
                                "Fehler",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This runs from Load, after InitializeComponent, so the DesignSystem fonts and colours
        /// replace the designer values.
        /// </summary>
        private void ApplyDesignSystem()
        {
            // Farbige Header für Titel-Panel
            this.BackColor = DesignSystem.BG_LIGHT;
            this.Font = DesignSystem.GetBodyFont();

            // Header-Label
            lblTitel.Font = DesignSystem.GetTitleFont();
            lblTitel.ForeColor = DesignSystem.BG_WHITE;

            // TextBox
            txtNachricht.Font = DesignSystem.GetBodyFont();
            txtNachricht.ForeColor = DesignSystem.TEXT_SECONDARY;
            txtNachricht.BackColor = DesignSystem.BG_WHITE;
            txtNachricht.ReadOnly = true;
            txtNachricht.BorderStyle = BorderStyle.FixedSingle;

            // Labels
            lblEmail.Font = DesignSystem.GetBodyFont();
            lblEmail.ForeColor = DesignSystem.TEXT_PRIMARY;

            // Eingabefelder
            txtEmail.Font = DesignSystem.GetBodyFont();
            txtEmail.BackColor = DesignSystem.BG_WHITE;
            txtEmail.BorderStyle = BorderStyle.FixedSingle;

            // Buttons
            DesignSystem.StyleButtonPrimary(btnOk);
            DesignSystem.StyleButtonSecondary(btnWebseite);
            DesignSystem.StyleButtonNeutral(btnAbbrechen);
        }

        /// <summary>
        /// When disposing, this releases the components container; base.Dispose releases the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The content panel is added first, so it sits at the front of the z-order and is docked
        /// last. It therefore fills only the space left by the header at the top and the button
        /// panel at the bottom. The e-mail, hint, cancel and website controls start hidden, and
        /// Load decides which ones appear.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LizenzDialogForm));
            this.lblTitel = new Label();
            this.txtNachricht = new TextBox();
            this.btnOk = new Button();
            this.btnAbbrechen = new Button();
            this.btnWebseite = new Button();
            this.lblEmail = new Label();
            this.txtEmail = new TextBox();
            this.lnkDatenschutz = new LinkLabel();
            this.panelHeader = new Panel();
            this.panelContent = new Panel();
            this.panelButtons = new Panel();
            this.panelHeader.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            
            // lblTitel
            this.lblTitel.AutoSize = true;
            this.lblTitel.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            this.lblTitel.ForeColor = Color.White;
            this.lblTitel.Location = new Point(20, 15);
            this.lblTitel.Name = "lblTitel";
            this.lblTitel.Size = new Size(119, 25);
            this.lblTitel.TabIndex = 0;
            this.lblTitel.Text = "Lizenzstatus";
           
            // txtNachricht
            this.txtNachricht.BackColor = Color.FromArgb(245, 245, 245);
            this.txtNachricht.BorderStyle = BorderStyle.FixedSingle;
            this.txtNachricht.Font = new Font("Segoe UI", 9F);
            this.txtNachricht.Location = new Point(15, 15);
            this.txtNachricht.Multiline = true;
            this.txtNachricht.Name = "txtNachricht";
            this.txtNachricht.ReadOnly = true;
            this.txtNachricht.Size = new Size(420, 55);
            this.txtNachricht.TabIndex = 1;
            
            // btnOk
            this.btnOk.BackColor = Color.FromArgb(76, 175, 80); // Grün
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatStyle = FlatStyle.Flat;
            this.btnOk.Font = new Font("Segoe UI", 8F);
            this.btnOk.ForeColor = Color.White;
            this.btnOk.Location = new Point(347, 10);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(80, 28);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "✔️ Weiter";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            
            // btnAbbrechen
            this.btnAbbrechen.BackColor = Color.FromArgb(158, 158, 158); // Grau
            this.btnAbbrechen.FlatAppearance.BorderSize = 0;
            this.btnAbbrechen.FlatStyle = FlatStyle.Flat;
            this.btnAbbrechen.Font = new Font("Segoe UI", 8F);
            this.btnAbbrechen.ForeColor = Color.White;
            this.btnAbbrechen.Location = new Point(237, 10);
            this.btnAbbrechen.Name = "btnAbbrechen";
            this.btnAbbrechen.Size = new Size(89, 28);
            this.btnAbbrechen.TabIndex = 5;
            this.btnAbbrechen.Text = "⛔ Abbrechen";
            this.btnAbbrechen.UseVisualStyleBackColor = false;
            this.btnAbbrechen.Visible = false;
            this.btnAbbrechen.Click += new EventHandler(this.btnAbbrechen_Click);
            
            // btnWebseite
            this.btnWebseite.BackColor = Color.FromArgb(33, 150, 243); // Blau
            this.btnWebseite.FlatAppearance.BorderSize = 0;
            this.btnWebseite.FlatStyle = FlatStyle.Flat;
            this.btnWebseite.Font = new Font("Segoe UI", 8F);
            this.btnWebseite.ForeColor = Color.White;
            this.btnWebseite.Location = new Point(10, 10);
            this.btnWebseite.Name = "btnWebseite";
            this.btnWebseite.Size = new Size(100, 28);
            this.btnWebseite.TabIndex = 6;
            this.btnWebseite.Text = "🌐 Webseite";
            this.btnWebseite.UseVisualStyleBackColor = false;
            this.btnWebseite.Visible = false;
            this.btnWebseite.Click += new EventHandler(this.btnWebseite_Click);

            // lblEmail
            this.lblEmail.AutoSize = true;
            this.lblEmail.Font = new Font("Segoe UI", 8F);
            this.lblEmail.ForeColor = Color.FromArgb(33, 33, 33);
            this.lblEmail.Location = new Point(15, 80);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new Size(42, 13);
            this.lblEmail.TabIndex = 2;
            this.lblEmail.Text = "E-Mail:";
            this.lblEmail.Visible = false;
            
            // txtEmail
            this.txtEmail.BorderStyle = BorderStyle.FixedSingle;
            this.txtEmail.Font = new Font("Segoe UI", 8F);
            this.txtEmail.Location = new Point(70, 78);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new Size(365, 22);
            this.txtEmail.TabIndex = 3;
            this.txtEmail.Visible = false;

            // lnkDatenschutz
            this.lnkDatenschutz.AutoSize = false;
            this.lnkDatenschutz.Font = new Font("Segoe UI", 7.5F);
            this.lnkDatenschutz.ForeColor = Color.FromArgb(100, 100, 100);
            this.lnkDatenschutz.LinkColor = Color.FromArgb(33, 150, 243);
            this.lnkDatenschutz.Location = new Point(15, 110);
            this.lnkDatenschutz.Name = "lnkDatenschutz";
            this.lnkDatenschutz.Size = new Size(420, 52);
            this.lnkDatenschutz.TabIndex = 4;
            this.lnkDatenschutz.TabStop = false;
            this.lnkDatenschutz.Visible = false;

            // panelHeader
            this.panelHeader.BackColor = Color.FromArgb(33, 150, 243); // Blau
            this.panelHeader.Controls.Add(this.lblTitel);
            this.panelHeader.Dock = DockStyle.Top;
            this.panelHeader.Location = new Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Padding = new Padding(20, 10, 20, 10);
            this.panelHeader.Size = new Size(450, 50);
            this.panelHeader.TabIndex = 10;
            
            // panelContent
            this.panelContent.BackColor = Color.White;
            this.panelContent.Controls.Add(this.lnkDatenschutz);
            this.panelContent.Controls.Add(this.txtEmail);
            this.panelContent.Controls.Add(this.lblEmail);
            this.panelContent.Controls.Add(this.txtNachricht);
            this.panelContent.Dock = DockStyle.Fill;
            this.panelContent.Location = new Point(0, 50);
            this.panelContent.Name = "panelContent";
            this.panelContent.Padding = new Padding(15);
            this.panelContent.Size = new Size(450, 140);
            this.panelContent.TabIndex = 11;
            
            // panelButtons
            this.panelButtons.BackColor = Color.FromArgb(245, 245, 245);
            this.panelButtons.Controls.Add(this.btnWebseite);
            this.panelButtons.Controls.Add(this.btnAbbrechen);
            this.panelButtons.Controls.Add(this.btnOk);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Location = new Point(0, 190);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Padding = new Padding(10);
            this.panelButtons.Size = new Size(450, 50);
            this.panelButtons.TabIndex = 12;

            // LizenzDialogForm
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(450, 305);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelHeader);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = global::AlvaVex.Properties.Resources.MTrayIcon1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LizenzDialogForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Lizenzprüfung";
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// These are created by InitializeComponent; Load and the click handlers change their
        /// Visible and Text values for each licence mode.
        /// </summary>
        private IContainer components;
        private Label lblTitel;
        private TextBox txtNachricht;
        private Button btnOk;
        private Button btnAbbrechen;
        private Button btnWebseite;
        private Label lblEmail;
        private TextBox txtEmail;
        private LinkLabel lnkDatenschutz;
        private Panel panelHeader;
        private Panel panelContent;
        private Panel panelButtons;

        #endregion
    }
}
