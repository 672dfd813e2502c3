/*
 * Edits one snippet in a modal dialog: title, category, description, code, tags and file path.
 * Without a fragment the dialog creates a new row whose Id comes from dbo.GetNextTan, with the
 * current user as creator; with a fragment it updates that row by Id and stamps LastUpdateDate.
 * The category list holds the active categories by name, plus an empty entry for none; on Save the
 * chosen name is looked up again and stored as its Id, or NULL. A successful Save closes with OK,
 * so the browser reloads its list; Cancel closes without writing anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlvaVex;

namespace PribeNex.Bibliothek
{
    /// <summary>
    /// Dialog zum Anlegen und Bearbeiten eines Code Fragments
    /// </summary>
    public class CodeFragmentEditorForm : Form
    {
        private readonly CodeFragment _fragment;
        private readonly SqlDatenbank _sqlDatenbank;
        private readonly CategoryManager _categoryManager;

        private readonly Panel panelHeader = new Panel();
        private readonly Label lblTitel = new Label();
        private readonly TextBox textBoxTitle = new TextBox();
        private readonly ComboBox comboBoxCategory = new ComboBox();
        private readonly TextBox textBoxDescription = new TextBox();
        private readonly TextBox textBoxCode = new TextBox();
        private readonly TextBox textBoxTags = new TextBox();
        private readonly TextBox textBoxFilePath = new TextBox();
        private readonly Button buttonSave = new Button();
        private readonly Button buttonCancel = new Button();
        private readonly List<Label> _labels = new List<Label>();

        public CodeFragmentEditorForm(string connectionString) : this(null, connectionString)
        {
        }

        public CodeFragmentEditorForm(CodeFragment fragment, string connectionString)
        {
            _fragment = fragment;
            _sqlDatenbank = new SqlDatenbank(connectionString);
            _categoryManager = new CategoryManager(connectionString);

            Text = fragment == null ? "Neues Code Fragment" : "Code Fragment bearbeiten";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(560, 515);

            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 41;
            lblTitel.AutoSize = true;
            lblTitel.Location = new Point(12, 8);
            lblTitel.Text = Text;
            panelHeader.Controls.Add(lblTitel);

            FuegeFeldHinzu("Titel:", textBoxTitle, "textBoxTitle", 12, 53, 536, 23);
            FuegeFeldHinzu("Kategorie:", comboBoxCategory, "comboBoxCategory", 12, 101, 260, 23);
            FuegeFeldHinzu("Beschreibung:", textBoxDescription, "textBoxDescription", 12, 149, 536, 50);
            FuegeFeldHinzu("Code:", textBoxCode, "textBoxCode", 12, 221, 536, 170);
            FuegeFeldHinzu("Tags (mit Semikolon getrennt):", textBoxTags, "textBoxTags", 12, 413, 260, 23);
            FuegeFeldHinzu("Datei:", textBoxFilePath, "textBoxFilePath", 288, 413, 260, 23);

            comboBoxCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            textBoxDescription.Multiline = true;
            textBoxDescription.ScrollBars = ScrollBars.Vertical;
            textBoxCode.Multiline = true;
            textBoxCode.AcceptsTab = true;
            textBoxCode.AcceptsReturn = true;
            textBoxCode.WordWrap = false;
            textBoxCode.ScrollBars = ScrollBars.Both;

            buttonSave.Name = "buttonSave";
            buttonSave.Text = "💾 Speichern";
            buttonSave.SetBounds(338, 468, 100, 32);
            buttonSave.Click += buttonSave_Click;

            buttonCancel.Text = "Abbrechen";
            buttonCancel.SetBounds(448, 468, 100, 32);
            buttonCancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { buttonSave, buttonCancel, panelHeader });
            CancelButton = buttonCancel;
            Load += CodeFragmentEditorForm_Load;
        }

        private void FuegeFeldHinzu(string beschriftung, Control feld, string name, int x, int y, int breite, int hoehe)
        {
            Label label = new Label { Text = beschriftung, AutoSize = true, Location = new Point(x, y) };
            feld.Name = name;
            feld.SetBounds(x, y + 18, breite, hoehe);
            _labels.Add(label);
            Controls.Add(label);
            Controls.Add(feld);
        }

        private void CodeFragmentEditorForm_Load(object sender, EventArgs e)
        {
            ApplyDesignSystem();

            // The empty entry stands for "no category".
            comboBoxCategory.Items.Add(string.Empty);
            try
            {
                foreach (Category category in _categoryManager.GetAllActiveCategories())
                {
                    comboBoxCategory.Items.Add(category.Name);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Laden der Kategorien: " + ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            comboBoxCategory.SelectedIndex = 0;

            if (_fragment != null)
            {
                textBoxTitle.Text = _fragment.Title;
                textBoxDescription.Text = _fragment.Description;
                textBoxCode.Text = _fragment.Code;
                textBoxTags.Text = _fragment.Tags;
                textBoxFilePath.Text = _fragment.FilePath;
                if (!string.IsNullOrEmpty(_fragment.Category) && comboBoxCategory.Items.Contains(_fragment.Category))
                {
                    comboBoxCategory.SelectedItem = _fragment.Category;
                }
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxTitle.Text))
            {
                MessageBox.Show("Titel ist erforderlich!", "Validierung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                Category category = string.IsNullOrEmpty(comboBoxCategory.Text) ? null : _categoryManager.GetCategoryByName(comboBoxCategory.Text);
                var data = new Dictionary<string, object>
                {
                    { "Title", textBoxTitle.Text.Trim() },
                    { "Description", textBoxDescription.Text },
                    { "Code", textBoxCode.Text },
                    { "Category", category != null ? (object)category.Id : DBNull.Value },
                    { "FilePath", textBoxFilePath.Text },
                    { "Tags", textBoxTags.Text }
                };

                if (_fragment == null)
                {
                    data["Id"] = _sqlDatenbank.GetNextTan("CodeFragments");
                    data["CreatorName"] = Environment.UserName;
                    data["CreateDate"] = DateTime.Now;
                    _sqlDatenbank.Insert("CodeFragments", data);
                }
                else
                {
                    data["LastUpdateDate"] = DateTime.Now;
                    _sqlDatenbank.Update("CodeFragments", data, long.Parse(_fragment.ID));
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Speichern: " + ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ApplyDesignSystem()
        {
            BackColor = DesignSystem.BG_LIGHT;
            Font = DesignSystem.GetBodyFont();

            panelHeader.BackColor = DesignSystem.PRIMARY_COLOR;
            lblTitel.ForeColor = Color.White;
            lblTitel.Font = DesignSystem.GetTitleFont();

            foreach (Label label in _labels)
            {
                label.ForeColor = DesignSystem.TEXT_PRIMARY;
            }

            textBoxCode.Font = DesignSystem.GetCodeFont();

            DesignSystem.StyleButtonPrimary(buttonSave);
            DesignSystem.StyleButtonNeutral(buttonCancel);
        }
    }
}
