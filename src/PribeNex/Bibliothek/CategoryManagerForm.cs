/*
 * Shows the active categories in a list box and edits the selected one in the name and description
 * boxes, calling CategoryManager for every change and reloading the whole list afterwards.
 * _categories holds the loaded objects in the same order as the list box items, so a selected
 * index picks its Category straight from that list; the two are always refilled together. The Save
 * button does double duty: with a selection it updates that row, without one it creates a new
 * category. _lastSelectedCategory remembers the most recent selection so the reset button can
 * restore it once the selection is gone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlvaVex;

namespace PribeNex.Bibliothek
{
    /// <summary>
    /// CRUD-Verwaltung für Kategorien
    /// Liste links, Detailansicht rechts
    /// </summary>
    public partial class CategoryManagerForm : Form
    {
        private CategoryManager _categoryManager;
        /// <summary>
        /// Parallel to listBoxCategories.Items: index i in both is the same category. It stays null
        /// until the Load event runs LoadCategories.
        /// </summary>
        private System.Collections.Generic.List<Category> _categories;
        /// <summary>
        /// Kept across reloads, so after a save or delete it can refer to a category that is no
        /// longer listed; buttonClear_Click handles both cases.
        /// </summary>
        private Category _lastSelectedCategory;

        public CategoryManagerForm(string connectionString)
        {
            InitializeComponent();
            _categoryManager = new CategoryManager(connectionString);
            // The Load handler calls this again; each call just reassigns the same properties.
            ApplyDesignSystem();
        }

        private void CategoryManagerForm_Load(object sender, EventArgs e)
        {
            ApplyDesignSystem();
            // Loading on Load rather than in the constructor runs the query when the form is about
            // to be shown for the first time.
            LoadCategories();
        }

        private void LoadCategories()
        {
            try
            {
                _categories = _categoryManager.GetAllActiveCategories();
                RefreshListBox();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Laden der Kategorien: " + ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void RefreshListBox()
        {
            // Items get plain name strings, not Category objects, so the list box knows only names
            // and every lookup goes through _categories by index.
            listBoxCategories.Items.Clear();
            foreach (Category category in _categories)
            {
                listBoxCategories.Items.Add(category.Name);
            }

            // Every reload ends with nothing selected, which puts the Save button into create mode
            // until the user selects again.
            DeselectCategorySelection();
        }

        private void listBoxCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The upper bound guards against the list box and _categories falling out of step.
            if (listBoxCategories.SelectedIndex >= 0 && listBoxCategories.SelectedIndex < _categories.Count)
            {
                Category selectedCategory = _categories[listBoxCategories.SelectedIndex];
                _lastSelectedCategory = selectedCategory;
                FillFieldsFromCategory(selectedCategory);
            }
            else
            {
                // Deselection (index -1) lands here and empties the fields.
                ClearFields();
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Deselecting is what switches Save to create mode; clearing the fields alone would
            // keep the selection, and Save would overwrite that category.
            DeselectCategorySelection();
            ClearFields();
            textBoxName.Focus();
        }

        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            // Only emptiness is checked here; trimming and the duplicate check happen in the
            // manager, and only when creating.
            if (string.IsNullOrWhiteSpace(textBoxName.Text))
            {
                MessageBox.Show("Kategorie-Name ist erforderlich!", "Validierung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Selection decides the mode: an index in range updates that category by its Id,
            // anything else creates a new one from the same fields.
            if (listBoxCategories.SelectedIndex >= 0 && listBoxCategories.SelectedIndex < _categories.Count)
            {
                Category category = _categories[listBoxCategories.SelectedIndex];
                if (_categoryManager.UpdateCategory(category.Id, textBoxName.Text, textBoxDescription.Text))
                {
                    MessageBox.Show("Kategorie erfolgreich aktualisiert!", "Erfolg", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // The reload clears the selection, so clicking Save again without reselecting
                    // creates a new category instead of updating this one.
                    LoadCategories();
                }
                else
                {
                    MessageBox.Show("Fehler beim Aktualisieren der Kategorie!", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                string errorMessage;
                if (_categoryManager.TryCreateCategory(textBoxName.Text, textBoxDescription.Text, out errorMessage))
                {
                    MessageBox.Show("Kategorie erfolgreich erstellt!", "Erfolg", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    ClearFields();
                    LoadCategories();
                }
                else
                {
                    // The fallback text covers a failure that came back with an empty message.
                    string details = string.IsNullOrWhiteSpace(errorMessage)
                        ? "Fehler beim Erstellen der Kategorie!"
                        : "Fehler beim Erstellen der Kategorie: " + errorMessage;
                    MessageBox.Show(details, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (listBoxCategories.SelectedIndex < 0)
            {
                MessageBox.Show("Bitte wählen Sie eine Kategorie zum Löschen aus!", "Warnung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The selected index picks the Category from _categories, whose order matches the list
            // box items.
            Category category = _categories[listBoxCategories.SelectedIndex];
            
            DialogResult result = MessageBox.Show(
                "Wirklich löschen: '" + category.Name + "'?", 
                "Bestätigung", 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                // Only deactivates the row; creating the same name later brings this record back
                // through TryCreateCategory.
                if (_categoryManager.DeleteCategory(category.Id))
                {
                    MessageBox.Show("Kategorie erfolgreich gelöscht!", "Erfolg", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    ClearFields();
                    LoadCategories();
                }
                else
                {
                    MessageBox.Show("Fehler beim Löschen der Kategorie!", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            // Reset restores rather than empties: with a selection it refills the fields from the
            // stored Category, discarding unsaved edits.
            if (listBoxCategories.SelectedIndex >= 0 && listBoxCategories.SelectedIndex < _categories.Count)
            {
                FillFieldsFromCategory(_categories[listBoxCategories.SelectedIndex]);
            }
            else if (_lastSelectedCategory != null)
            {
                // After a reload the remembered object is not in the new list, so it is matched by
                // Id; setting SelectedIndex then fills the fields through SelectedIndexChanged.
                int lastIndex = _categories.FindIndex(c => c.Id == _lastSelectedCategory.Id);
                if (lastIndex >= 0)
                {
                    listBoxCategories.SelectedIndex = lastIndex;
                }
                else
                {
                    // The category is no longer among the active ones, so its last known values
                    // are shown with nothing selected, and Save would create it again by name.
                    FillFieldsFromCategory(_lastSelectedCategory);
                }
            }
            else
            {
                ClearFields();
            }
        }

        private void DeselectCategorySelection()
        {
            listBoxCategories.ClearSelected();
            listBoxCategories.SelectedIndex = -1;
        }

        private void ClearFields()
        {
            textBoxName.Clear();
            textBoxDescription.Clear();
            // The "-" placeholder marks that the fields belong to no stored category.
            labelId.Text = "ID: -";
        }

        private void FillFieldsFromCategory(Category category)
        {
            textBoxName.Text = category.Name;
            textBoxDescription.Text = category.Description;
            labelId.Text = string.Format("ID: {0}", category.Id);
        }

        // ========== DESIGN SYSTEM METHODS ==========
        
        private void ApplyDesignSystem()
        {
            // Colours, fonts and button styles come from DesignSystem; InitializeComponent sets
            // only layout, texts and event wiring.
            this.BackColor = DesignSystem.BG_LIGHT;
            this.Font = DesignSystem.GetBodyFont();

            // Panels
            panelHeader.BackColor = DesignSystem.PRIMARY_COLOR;

            // Headers
            lblTitel.ForeColor = Color.White;
            lblTitel.Font = DesignSystem.GetTitleFont();

            // ListBox und Textboxen
            listBoxCategories.BorderStyle = BorderStyle.FixedSingle;
            listBoxCategories.Font = DesignSystem.GetBodyFont();

            textBoxName.Font = DesignSystem.GetBodyFont();
            textBoxDescription.Font = DesignSystem.GetBodyFont();

            // Labels
            labelName.ForeColor = DesignSystem.TEXT_PRIMARY;
            labelDescription.ForeColor = DesignSystem.TEXT_PRIMARY;
            labelId.ForeColor = DesignSystem.TEXT_SECONDARY;

            // Buttons
            DesignSystem.StyleButtonPrimary(buttonAdd);
            DesignSystem.StyleButtonSecondary(buttonUpdate);
            DesignSystem.StyleButtonDanger(buttonDelete);
            DesignSystem.StyleButtonNeutral(buttonClear);
        }
    }
}
