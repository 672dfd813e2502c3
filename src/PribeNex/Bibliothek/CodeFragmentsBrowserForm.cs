/*
 * Shows code fragments read from the CodeFragments table in a list, with the selected fragment's
 * description, category name and code in read-only fields, and lets the user add, edit and delete
 * fragments, manage categories, change settings and export the fragments to HTML. On load it
 * styles the controls, adds a settings button beside the categories button, loads all rows ordered
 * by title, fills the list box and writes the HTML export without opening it. The list box and the
 * codeFragments list are always rebuilt together in the same order, so a list box index is used
 * directly as an index into codeFragments. Add and edit reload everything from the database after
 * their dialog returns OK, while delete removes the row from the database and then from the local
 * list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PribeNex.Bibliothek
{
    public class CodeFragmentsBrowserForm : Form
    {
        /// <summary>
        /// Holds the loaded fragments in list box order; every handler that reads the selection
        /// indexes into this list, so it must only change together with UpdateCodeFragmentsListBox.
        /// </summary>
        private List<CodeFragment> codeFragments;
        /// <summary>
        /// One connection string shared by the database helper, the category lookup, the editor
        /// dialogs and the category dialog.
        /// </summary>
        private string connectionString = AlvaVex.DatabaseInitializer.ConnectionString;

        private SqlDatenbank _sqlDatenbank;

        /// <summary>
        /// Replaced with a new instance after the settings dialog returns OK, before the HTML is
        /// regenerated.
        /// </summary>
        private AlvaVex.CodeFragmentExportManager _exportManager;
        private CategoryManager _categoryManager;

        private System.ComponentModel.IContainer components = null;
        private ListBox codeFragmentsListBox;
        private Button AddCodeFragmentButton;
        private Button EditCodeFragmentButton;
        private Button DeleteCodeFragmentButton;
        private Button ManageCategoriesButton;
        private Button RefreshHtmlButton;
        private Button OpenHtmlButton;
        private Label lblCodeFragments;
        private Label lblDescription;
        private Label lblCategory;
        private Label lblCode;
        private TextBox txtDescription;
        private TextBox txtCategory;
        private RichTextBox txtCode;
        private Panel panelHeader;
        private Label lblTitel;
        private Panel panelButtonContainer;
        private Panel panelListContainer;
        private Panel panelDetailsContainer;

        public CodeFragmentsBrowserForm()
        {
            InitializeComponent();
            codeFragments = new List<CodeFragment>();

            _sqlDatenbank = new SqlDatenbank(connectionString);

            _exportManager = new AlvaVex.CodeFragmentExportManager(null);

            _categoryManager = new CategoryManager(connectionString);
        }

        // CodeFragements Event Handler
        #region

        private void CodeFragmentsBrowserForm_Load(object sender, EventArgs e)
        {
            // Runs before the settings button is built, so the form font set here is the one
            // ManageCategoriesButton inherits and the new button copies.
            ApplyDesignSystem();
            ErstelleEinstellungenButton(); // Programmatisch erstellen
            LoadCodeFragments();
            UpdateCodeFragmentsListBox();
            StyleButtons();
            // Runs after loading so the export receives the fragments just read.
            CreateCodeFragmentsHtml();
        }

        private void ErstelleEinstellungenButton()
        {
            var refBtn = ManageCategoriesButton;
            var settingsBtn = new Button
            {
                Text = "⚙ Einstellungen",
                Name = "SettingsButton",
                BackColor = System.Drawing.Color.FromArgb(96, 125, 139),
                ForeColor = System.Drawing.Color.White,
                FlatStyle = FlatStyle.Flat,
                Margin = refBtn.Margin,
                Font = refBtn.Font,
                TabIndex = 7
            };
            settingsBtn.FlatAppearance.BorderSize = 0;
            // Places the button 6 pixels right of the categories button with the same top and
            // size; with the designer values the categories button spans x 261 to 406, so the new
            // one starts at x 412, y 42, 145 by 28.
            settingsBtn.SetBounds(refBtn.Right + 6, refBtn.Top, refBtn.Width, refBtn.Height);
            settingsBtn.Click += EinstellungenButton_Click;
            // Added to the categories button's own container so it sits in the same panel as the
            // other buttons.
            refBtn.Parent.Controls.Add(settingsBtn);
        }

        private void EinstellungenButton_Click(object sender, EventArgs e)
        {
            using (var form = new AlvaVex.EinstellungenForm())
            {
                // Only an OK result rebuilds the export manager and rewrites the HTML; cancelling
                // leaves both unchanged.
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    _exportManager = new AlvaVex.CodeFragmentExportManager(null);
                    CreateCodeFragmentsHtml();
                }
            }
        }

        private void LoadCodeFragments()
        {
            try
            {
                // The Category column holds a numeric category id, which is turned into a name
                // below.
                var columns = new List<string> { "Id", "Title", "Description", "Code", "Category", "CreatorName", "FilePath", "CreateDate", "Tags" };

                // Sorting by title here is what gives the list box its alphabetical order.
                var orderBy = new Dictionary<string, string> { { "Title", "ASC" } };

                var dt = _sqlDatenbank.ExecuteQuery(
                    _sqlDatenbank.BuildSqlQuery("CodeFragments", columns, false, null, null, null, null, null, orderBy));

                // Cleared only after the query returned, so a failing query keeps the previous
                // list; an exception in a later row leaves the list holding only the rows read so
                // far.
                codeFragments.Clear();
                foreach (var row in dt)
                {
                    string categoryName = string.Empty;
                    int categoryId;
                    // A value such as "3" is looked up and its Name used; a value that is not a
                    // number, or an id with no category, yields an empty name.
                    if (int.TryParse(row["Category"].ToString(), out categoryId))
                    {
                        var category = _categoryManager.GetCategoryById(categoryId);
                        categoryName = category?.Name ?? string.Empty;
                    }

                    var fragment = new CodeFragment
                    {
                        Title = row["Title"].ToString(),
                        Description = row["Description"].ToString(),
                        Code = row["Code"].ToString(),
                        Category = categoryName,
                        CreatorName = row["CreatorName"].ToString(),
                        FilePath = row["FilePath"].ToString(),
                        CreateDate = Convert.ToDateTime(row["CreateDate"]),
                        Tags = row["Tags"].ToString(),
                        ID = row["Id"].ToString()
                    };
                    codeFragments.Add(fragment);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Laden der Code Fragments: " + ex.Message, "Fehler",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// True when the App Paths key for msedge.exe exists under the 32-bit registry view of
        /// HKLM; the key is only tested for presence and then disposed.
        /// </summary>
        public bool IsEdgeInstalled()
        {
            string keyPath = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\msedge.exe";
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyPath))
            {
                return key != null;
            }
        }

        /// <summary>
        /// True when Chrome's uninstall key exists under the 32-bit registry view of HKLM.
        /// </summary>
        public bool IsChromeInstalled()
        {
            string keyPath = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Google Chrome";
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyPath))
            {
                return key != null;
            }
        }

        /// <summary>
        /// True when the Mozilla Firefox key exists under HKLM.
        /// </summary>
        public bool IsFirefoxInstalled()
        {
            string keyPath = @"SOFTWARE\Mozilla\Mozilla Firefox";
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyPath))
            {
                return key != null;
            }
        }

        private void UpdateCodeFragmentsListBox()
        {
            // Rebuilt from codeFragments in order, so list item i always shows
            // codeFragments[i].Title.
            codeFragmentsListBox.Items.Clear();
            foreach (var fragment in codeFragments)
            {
                codeFragmentsListBox.Items.Add(fragment.Title);
            }
        }

        private void codeFragmentsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 (no selection) or one past the list clears the detail fields instead
            // of throwing.
            if (codeFragmentsListBox.SelectedIndex >= 0 && codeFragmentsListBox.SelectedIndex < codeFragments.Count)
            {
                var fragment = codeFragments[codeFragmentsListBox.SelectedIndex];
                txtDescription.Text = fragment.Description;
                txtCategory.Text = fragment.Category;
                txtCode.Text = fragment.Code;
                // Moves the caret to the start so long code is shown from its first line.
                txtCode.SelectionStart = 0;
                txtCode.ScrollToCaret();
            }
            else
            {
                ClearDetails();
            }
        }

        private void codeFragmentsListBox_DoubleClick(object sender, EventArgs e)
        {
            // Reuses the edit handler, but only when an item is selected, so a double-click on
            // empty space shows no warning.
            if (codeFragmentsListBox.SelectedItem != null)
            {
                EditCodeFragmentButton_Click(sender, e);
            }
        }

        private void ClearDetails()
        {
            txtDescription.Text = string.Empty;
            txtCategory.Text = string.Empty;
            txtCode.Text = string.Empty;
        }

        private void StyleButtons()
        {
            AlvaVex.DesignSystem.StyleButtonPrimary(AddCodeFragmentButton);
            AlvaVex.DesignSystem.StyleButtonSecondary(EditCodeFragmentButton);
            AlvaVex.DesignSystem.StyleButtonDanger(DeleteCodeFragmentButton);
            AlvaVex.DesignSystem.StyleButtonSecondary(ManageCategoriesButton);
            AlvaVex.DesignSystem.StyleButtonPrimary(RefreshHtmlButton);
            AlvaVex.DesignSystem.StyleButtonSecondary(OpenHtmlButton);
        }

        private void ApplyDesignSystem()
        {
            // Form Background
            this.BackColor = AlvaVex.DesignSystem.BG_LIGHT;
            // Setting the form font lets child controls without their own font inherit it.
            this.Font = AlvaVex.DesignSystem.GetBodyFont();

            // Labels
            lblCodeFragments.Font = AlvaVex.DesignSystem.GetBodyFont();
            lblCodeFragments.ForeColor = AlvaVex.DesignSystem.TEXT_PRIMARY;
            lblDescription.Font = AlvaVex.DesignSystem.GetBodyFont();
            lblDescription.ForeColor = AlvaVex.DesignSystem.TEXT_PRIMARY;
            lblCategory.Font = AlvaVex.DesignSystem.GetBodyFont();
            lblCategory.ForeColor = AlvaVex.DesignSystem.TEXT_PRIMARY;
            lblCode.Font = AlvaVex.DesignSystem.GetBodyFont();
            lblCode.ForeColor = AlvaVex.DesignSystem.TEXT_PRIMARY;

            // Header Title label
            lblTitel.Font = AlvaVex.DesignSystem.GetTitleFont();
            lblTitel.ForeColor = AlvaVex.DesignSystem.BG_WHITE;

            // ListBox
            codeFragmentsListBox.Font = AlvaVex.DesignSystem.GetBodyFont();
            codeFragmentsListBox.BackColor = AlvaVex.DesignSystem.BG_WHITE;
            codeFragmentsListBox.BorderStyle = BorderStyle.FixedSingle;

            // TextBoxes
            txtDescription.Font = AlvaVex.DesignSystem.GetBodyFont();
            txtDescription.BackColor = AlvaVex.DesignSystem.BG_WHITE;
            // Detail fields are display only; changes go through the editor dialog.
            txtDescription.ReadOnly = true;
            txtDescription.BorderStyle = BorderStyle.FixedSingle;

            txtCategory.Font = AlvaVex.DesignSystem.GetBodyFont();
            txtCategory.BackColor = AlvaVex.DesignSystem.BG_WHITE;
            txtCategory.ReadOnly = true;
            txtCategory.BorderStyle = BorderStyle.FixedSingle;

            // Code RichTextBox
            txtCode.Font = AlvaVex.DesignSystem.GetCodeFont();
            txtCode.BackColor = AlvaVex.DesignSystem.BG_WHITE;
            txtCode.ReadOnly = true;
            txtCode.BorderStyle = BorderStyle.FixedSingle;
        }

        private void AddCodeFragmentButton_Click(object sender, EventArgs e)
        {
            try
            {
                // On OK the whole list is reloaded from the database instead of inserting locally,
                // which keeps the title order; the HTML export is not rewritten here.
                using (var form = new CodeFragmentEditorForm(connectionString))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        LoadCodeFragments();
                        UpdateCodeFragmentsListBox();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Hinzufügen: " + ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void EditCodeFragmentButton_Click(object sender, EventArgs e)
        {
            if (codeFragmentsListBox.SelectedItem != null)
            {
                try
                {
                    int index = codeFragmentsListBox.SelectedIndex;
                    // Guards against a list box that is out of step with codeFragments.
                    if (index >= 0 && index < codeFragments.Count)
                    {
                        // Passes the fragment object from the list; the result is reread from the
                        // database afterwards, not taken from this object.
                        using (var form = new CodeFragmentEditorForm(codeFragments[index], connectionString))
                        {
                            if (form.ShowDialog() == DialogResult.OK)
                            {
                                LoadCodeFragments();
                                UpdateCodeFragmentsListBox();
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Das ausgewählte Code Fragment konnte nicht gefunden werden.", "Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Fehler beim Bearbeiten: " + ex.Message, "Fehler",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("Bitte wählen Sie ein Code Fragment zum Bearbeiten aus.", "Warnung",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void DeleteCodeFragmentButton_Click(object sender, EventArgs e)
        {
            if (codeFragmentsListBox.SelectedItem != null)
            {
                int index = codeFragmentsListBox.SelectedIndex;
                CodeFragment fragment = codeFragments[index];

                if (MessageBox.Show($"Möchten Sie das Code Fragment '{fragment.Title}' wirklich löschen?",
                    "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        // Single quotes in the id are doubled for the SQL literal, so an id a'b
                        // becomes Id = 'a''b'; a null id gives Id = ''.
                        _sqlDatenbank.Delete("CodeFragments", $"Id = '{fragment.ID?.Replace("'", "''")}'");

                        // Removes locally at the same index instead of reloading; both lists stay
                        // in step because the list box is rebuilt right after.
                        codeFragments.RemoveAt(index);
                        UpdateCodeFragmentsListBox();
                        MessageBox.Show("Code Fragment wurde erfolgreich gelöscht.", "Erfolg",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Fehler beim Löschen: " + ex.Message, "Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                MessageBox.Show("Bitte wählen Sie ein Code Fragment zum Löschen aus.", "Warnung",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void CreateCodeFragmentsHtml()
        {
            try
            {
                // The boolean result is ignored here; only exceptions are reported.
                _exportManager.GenerateHtmlSilent(codeFragments);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Generieren der HTML-Datei: " + ex.Message, "Fehler",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reloads from the database before exporting so the opened page matches the current rows.
        /// </summary>
        public void RefreshAndOpenHtml()
        {
            LoadCodeFragments();
            UpdateCodeFragmentsListBox();
            _exportManager.GenerateAndOpenHtml(codeFragments);
        }

        public void RefreshHtmlSilent()
        {
            LoadCodeFragments();
            UpdateCodeFragmentsListBox();
            // A success message only appears when the export reports true; a false result shows
            // nothing.
            if (_exportManager.GenerateHtmlSilent(codeFragments))
            {
                MessageBox.Show("HTML wurde erfolgreich aktualisiert!", "Erfolg",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void RefreshHtmlButton_Click(object sender, EventArgs e)
        {
            RefreshHtmlSilent();
        }

        private void OpenHtmlButton_Click(object sender, EventArgs e)
        {
            // Opens only an existing export file; this button never generates one.
            if (_exportManager.HtmlFileExists())
            {
                _exportManager.OpenHtmlInBrowser();
            }
            else
            {
                MessageBox.Show("HTML-Datei existiert nicht. Bitte generieren Sie zuerst die HTML mit dem 'HTML aktualisieren' Button.",
                    "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ManageCategoriesButton_Click(object sender, EventArgs e)
        {
            using (var form = new CategoryManagerForm(connectionString))
            {
                // Category names already loaded are not refreshed after this dialog closes; they
                // change only on the next LoadCodeFragments.
                form.ShowDialog(this);
            }
        }
        #endregion

        // Designer Code
        #region 
        protected override void Dispose(bool disposing)
        {
            // Releases designer components; the settings button added at runtime is disposed with
            // its parent panel.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking follows the order of Controls.Add: the header and button panel take the top and
        /// bottom first, the 266-pixel list panel then takes the left, and the details panel fills
        /// the rest.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodeFragmentsBrowserForm));
            this.codeFragmentsListBox = new System.Windows.Forms.ListBox();
            this.AddCodeFragmentButton = new System.Windows.Forms.Button();
            this.EditCodeFragmentButton = new System.Windows.Forms.Button();
            this.DeleteCodeFragmentButton = new System.Windows.Forms.Button();
            this.ManageCategoriesButton = new System.Windows.Forms.Button();
            this.RefreshHtmlButton = new System.Windows.Forms.Button();
            this.OpenHtmlButton = new System.Windows.Forms.Button();
            this.lblCodeFragments = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblCode = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.txtCategory = new System.Windows.Forms.TextBox();
            this.txtCode = new System.Windows.Forms.RichTextBox();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.lblTitel = new System.Windows.Forms.Label();
            this.panelButtonContainer = new System.Windows.Forms.Panel();
            this.panelListContainer = new System.Windows.Forms.Panel();
            this.panelDetailsContainer = new System.Windows.Forms.Panel();
            this.panelHeader.SuspendLayout();
            this.panelButtonContainer.SuspendLayout();
            this.panelListContainer.SuspendLayout();
            this.panelDetailsContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // codeFragmentsListBox
            // 
            this.codeFragmentsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.codeFragmentsListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.codeFragmentsListBox.FormattingEnabled = true;
            this.codeFragmentsListBox.Location = new System.Drawing.Point(9, 47);
            this.codeFragmentsListBox.Margin = new System.Windows.Forms.Padding(2);
            this.codeFragmentsListBox.Name = "codeFragmentsListBox";
            this.codeFragmentsListBox.Size = new System.Drawing.Size(240, 204);
            this.codeFragmentsListBox.TabIndex = 0;
            this.codeFragmentsListBox.SelectedIndexChanged += new System.EventHandler(this.codeFragmentsListBox_SelectedIndexChanged);
            this.codeFragmentsListBox.DoubleClick += new System.EventHandler(this.codeFragmentsListBox_DoubleClick);
            // 
            // AddCodeFragmentButton
            // 
            this.AddCodeFragmentButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(175)))), ((int)(((byte)(80)))));
            this.AddCodeFragmentButton.FlatAppearance.BorderSize = 0;
            this.AddCodeFragmentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddCodeFragmentButton.ForeColor = System.Drawing.Color.White;
            this.AddCodeFragmentButton.Location = new System.Drawing.Point(9, 10);
            this.AddCodeFragmentButton.Margin = new System.Windows.Forms.Padding(2);
            this.AddCodeFragmentButton.Name = "AddCodeFragmentButton";
            this.AddCodeFragmentButton.Size = new System.Drawing.Size(82, 28);
            this.AddCodeFragmentButton.TabIndex = 1;
            this.AddCodeFragmentButton.Text = "+ Neu";
            this.AddCodeFragmentButton.UseVisualStyleBackColor = false;
            this.AddCodeFragmentButton.Click += new System.EventHandler(this.AddCodeFragmentButton_Click);
            // 
            // EditCodeFragmentButton
            // 
            this.EditCodeFragmentButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(150)))), ((int)(((byte)(243)))));
            this.EditCodeFragmentButton.FlatAppearance.BorderSize = 0;
            this.EditCodeFragmentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.EditCodeFragmentButton.ForeColor = System.Drawing.Color.White;
            this.EditCodeFragmentButton.Location = new System.Drawing.Point(96, 10);
            this.EditCodeFragmentButton.Margin = new System.Windows.Forms.Padding(2);
            this.EditCodeFragmentButton.Name = "EditCodeFragmentButton";
            this.EditCodeFragmentButton.Size = new System.Drawing.Size(116, 28);
            this.EditCodeFragmentButton.TabIndex = 2;
            this.EditCodeFragmentButton.Text = "✎ Bearbeiten";
            this.EditCodeFragmentButton.UseVisualStyleBackColor = false;
            this.EditCodeFragmentButton.Click += new System.EventHandler(this.EditCodeFragmentButton_Click);
            // 
            // DeleteCodeFragmentButton
            // 
            this.DeleteCodeFragmentButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(67)))), ((int)(((byte)(54)))));
            this.DeleteCodeFragmentButton.FlatAppearance.BorderSize = 0;
            this.DeleteCodeFragmentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DeleteCodeFragmentButton.ForeColor = System.Drawing.Color.White;
            this.DeleteCodeFragmentButton.Location = new System.Drawing.Point(216, 10);
            this.DeleteCodeFragmentButton.Margin = new System.Windows.Forms.Padding(2);
            this.DeleteCodeFragmentButton.Name = "DeleteCodeFragmentButton";
            this.DeleteCodeFragmentButton.Size = new System.Drawing.Size(103, 28);
            this.DeleteCodeFragmentButton.TabIndex = 3;
            this.DeleteCodeFragmentButton.Text = "🗑 Löschen";
            this.DeleteCodeFragmentButton.UseVisualStyleBackColor = false;
            this.DeleteCodeFragmentButton.Click += new System.EventHandler(this.DeleteCodeFragmentButton_Click);
            // 
            // ManageCategoriesButton
            // 
            this.ManageCategoriesButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(150)))), ((int)(((byte)(243)))));
            this.ManageCategoriesButton.FlatAppearance.BorderSize = 0;
            this.ManageCategoriesButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ManageCategoriesButton.ForeColor = System.Drawing.Color.White;
            this.ManageCategoriesButton.Location = new System.Drawing.Point(261, 42);
            this.ManageCategoriesButton.Margin = new System.Windows.Forms.Padding(2);
            this.ManageCategoriesButton.Name = "ManageCategoriesButton";
            this.ManageCategoriesButton.Size = new System.Drawing.Size(145, 28);
            this.ManageCategoriesButton.TabIndex = 6;
            this.ManageCategoriesButton.Text = "📂 Kategorien";
            this.ManageCategoriesButton.UseVisualStyleBackColor = false;
            this.ManageCategoriesButton.Click += new System.EventHandler(this.ManageCategoriesButton_Click);
            // 
            // RefreshHtmlButton
            // 
            this.RefreshHtmlButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(175)))), ((int)(((byte)(80)))));
            this.RefreshHtmlButton.FlatAppearance.BorderSize = 0;
            this.RefreshHtmlButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RefreshHtmlButton.ForeColor = System.Drawing.Color.White;
            this.RefreshHtmlButton.Location = new System.Drawing.Point(9, 42);
            this.RefreshHtmlButton.Margin = new System.Windows.Forms.Padding(2);
            this.RefreshHtmlButton.Name = "RefreshHtmlButton";
            this.RefreshHtmlButton.Size = new System.Drawing.Size(120, 28);
            this.RefreshHtmlButton.TabIndex = 4;
            this.RefreshHtmlButton.Text = "🔄 HTML aktualisieren";
            this.RefreshHtmlButton.UseVisualStyleBackColor = false;
            this.RefreshHtmlButton.Click += new System.EventHandler(this.RefreshHtmlButton_Click);
            // 
            // OpenHtmlButton
            // 
            this.OpenHtmlButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(150)))), ((int)(((byte)(243)))));
            this.OpenHtmlButton.FlatAppearance.BorderSize = 0;
            this.OpenHtmlButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OpenHtmlButton.ForeColor = System.Drawing.Color.White;
            this.OpenHtmlButton.Location = new System.Drawing.Point(135, 42);
            this.OpenHtmlButton.Margin = new System.Windows.Forms.Padding(2);
            this.OpenHtmlButton.Name = "OpenHtmlButton";
            this.OpenHtmlButton.Size = new System.Drawing.Size(120, 28);
            this.OpenHtmlButton.TabIndex = 5;
            this.OpenHtmlButton.Text = "🌐 Im Browser öffnen";
            this.OpenHtmlButton.UseVisualStyleBackColor = false;
            this.OpenHtmlButton.Click += new System.EventHandler(this.OpenHtmlButton_Click);
            // 
            // lblCodeFragments
            // 
            this.lblCodeFragments.AutoSize = true;
            this.lblCodeFragments.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.lblCodeFragments.Location = new System.Drawing.Point(9, 10);
            this.lblCodeFragments.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCodeFragments.Name = "lblCodeFragments";
            this.lblCodeFragments.Size = new System.Drawing.Size(127, 20);
            this.lblCodeFragments.TabIndex = 0;
            this.lblCodeFragments.Text = "Code Fragments:";
            this.lblCodeFragments.Visible = true;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.lblDescription.Location = new System.Drawing.Point(9, 10);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(108, 20);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = "Beschreibung:";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.lblCategory.Location = new System.Drawing.Point(9, 102);
            this.lblCategory.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(81, 20);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Kategorie:";
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.lblCode.Location = new System.Drawing.Point(9, 149);
            this.lblCode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(48, 20);
            this.lblCode.TabIndex = 5;
            this.lblCode.Text = "Code:";
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.BackColor = System.Drawing.Color.White;
            this.txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDescription.Location = new System.Drawing.Point(9, 27);
            this.txtDescription.Margin = new System.Windows.Forms.Padding(2);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(330, 65);
            this.txtDescription.TabIndex = 2;
            // 
            // txtCategory
            // 
            this.txtCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCategory.BackColor = System.Drawing.Color.White;
            this.txtCategory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCategory.Location = new System.Drawing.Point(9, 118);
            this.txtCategory.Margin = new System.Windows.Forms.Padding(2);
            this.txtCategory.Name = "txtCategory";
            this.txtCategory.ReadOnly = true;
            this.txtCategory.Size = new System.Drawing.Size(330, 23);
            this.txtCategory.TabIndex = 4;
            // 
            // txtCode
            // 
            this.txtCode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCode.BackColor = System.Drawing.Color.White;
            this.txtCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCode.Font = new System.Drawing.Font("Consolas", 9F);
            this.txtCode.Location = new System.Drawing.Point(9, 165);
            this.txtCode.Margin = new System.Windows.Forms.Padding(2);
            this.txtCode.Name = "txtCode";
            this.txtCode.ReadOnly = true;
            this.txtCode.Size = new System.Drawing.Size(331, 103);
            this.txtCode.TabIndex = 6;
            this.txtCode.Text = "";
            this.txtCode.WordWrap = false;
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(150)))), ((int)(((byte)(243)))));
            this.panelHeader.Controls.Add(this.lblTitel);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Margin = new System.Windows.Forms.Padding(2);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Padding = new System.Windows.Forms.Padding(11, 8, 11, 8);
            this.panelHeader.Size = new System.Drawing.Size(675, 41);
            this.panelHeader.TabIndex = 100;
            // 
            // lblTitel
            // 
            this.lblTitel.AutoSize = true;
            this.lblTitel.ForeColor = System.Drawing.Color.White;
            this.lblTitel.Location = new System.Drawing.Point(11, 10);
            this.lblTitel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblTitel.Name = "lblTitel";
            this.lblTitel.Size = new System.Drawing.Size(157, 25);
            this.lblTitel.TabIndex = 0;
            this.lblTitel.Text = "Code Fragments";
            // 
            // panelButtonContainer
            // 
            this.panelButtonContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.panelButtonContainer.Controls.Add(this.ManageCategoriesButton);
            this.panelButtonContainer.Controls.Add(this.OpenHtmlButton);
            this.panelButtonContainer.Controls.Add(this.RefreshHtmlButton);
            this.panelButtonContainer.Controls.Add(this.DeleteCodeFragmentButton);
            this.panelButtonContainer.Controls.Add(this.EditCodeFragmentButton);
            this.panelButtonContainer.Controls.Add(this.AddCodeFragmentButton);
            this.panelButtonContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtonContainer.Location = new System.Drawing.Point(0, 341);
            this.panelButtonContainer.Margin = new System.Windows.Forms.Padding(2);
            this.panelButtonContainer.Name = "panelButtonContainer";
            this.panelButtonContainer.Size = new System.Drawing.Size(675, 86);
            this.panelButtonContainer.TabIndex = 4;
            // 
            // panelListContainer
            // 
            this.panelListContainer.BackColor = System.Drawing.Color.White;
            this.panelListContainer.Controls.Add(this.codeFragmentsListBox);
            this.panelListContainer.Controls.Add(this.lblCodeFragments);
            this.panelListContainer.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelListContainer.Location = new System.Drawing.Point(0, 41);
            this.panelListContainer.Margin = new System.Windows.Forms.Padding(2);
            this.panelListContainer.Name = "panelListContainer";
            this.panelListContainer.Padding = new System.Windows.Forms.Padding(8);
            this.panelListContainer.Size = new System.Drawing.Size(266, 300);
            this.panelListContainer.TabIndex = 5;
            // 
            // panelDetailsContainer
            // 
            this.panelDetailsContainer.AutoScroll = true;
            this.panelDetailsContainer.BackColor = System.Drawing.Color.White;
            this.panelDetailsContainer.Controls.Add(this.txtCode);
            this.panelDetailsContainer.Controls.Add(this.lblCode);
            this.panelDetailsContainer.Controls.Add(this.txtCategory);
            this.panelDetailsContainer.Controls.Add(this.lblCategory);
            this.panelDetailsContainer.Controls.Add(this.txtDescription);
            this.panelDetailsContainer.Controls.Add(this.lblDescription);
            this.panelDetailsContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDetailsContainer.Location = new System.Drawing.Point(266, 41);
            this.panelDetailsContainer.Margin = new System.Windows.Forms.Padding(2);
            this.panelDetailsContainer.Name = "panelDetailsContainer";
            this.panelDetailsContainer.Padding = new System.Windows.Forms.Padding(8);
            this.panelDetailsContainer.Size = new System.Drawing.Size(409, 300);
            this.panelDetailsContainer.TabIndex = 6;
            // 
            // CodeFragmentsBrowserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.ClientSize = new System.Drawing.Size(675, 427);
            this.Controls.Add(this.panelDetailsContainer);
            this.Controls.Add(this.panelListContainer);
            this.Controls.Add(this.panelButtonContainer);
            this.Controls.Add(this.panelHeader);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "CodeFragmentsBrowserForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Code Fragments";
            this.Load += new System.EventHandler(this.CodeFragmentsBrowserForm_Load);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelButtonContainer.ResumeLayout(false);
            this.panelListContainer.ResumeLayout(false);
            this.panelListContainer.PerformLayout();
            this.panelDetailsContainer.ResumeLayout(false);
            this.panelDetailsContainer.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
