/*
 * Managing categories through CategoryManager on the SQL Server stand-in, and the form's
 * reset button.
 */
using System.Linq;
using System.Windows.Forms;
using PribeNex.Bibliothek;
using Xunit;

namespace AlvaVex.Tests
{
    public class KategorieTests
    {
        [Fact]
        public void Kategorie_AnlegenDoppeltLoeschenReaktivierenAendern()
        {
            var manager = new CategoryManager(Umgebung.NeueDatenbank());
            string fehler;

            // Surrounding spaces are trimmed, so the category is found afterwards as "Python".
            Assert.True(manager.TryCreateCategory("  Python ", "Skripte", out fehler));
            int id = manager.GetCategoryByName("Python").Id;
            Assert.False(manager.TryCreateCategory("Python", "", out fehler));
            // Only an active category with the same name blocks creation, and the reason comes
            // back in the out parameter.
            Assert.Equal("Eine aktive Kategorie mit diesem Namen existiert bereits.", fehler);

            Assert.True(manager.DeleteCategory(id));
            // After deletion the category disappears from lookup by name, by Id and from the
            // active list.
            Assert.Null(manager.GetCategoryByName("Python"));
            Assert.Null(manager.GetCategoryById(id));
            Assert.DoesNotContain("Python", manager.GetAllActiveCategories().Select(c => c.Name));

            // Creating the name again brings the old row back with the new description.
            Assert.True(manager.CreateCategory("Python", "Neu"));
            Category wieder = manager.GetCategoryById(id);
            Assert.Equal("Neu", wieder.Description);
            Assert.True(wieder.IsActive);

            // An apostrophe in the description has to be stored and read back unchanged.
            Assert.True(manager.UpdateCategory(id, "Python 3", "O'Reilly"));
            Assert.Equal("Python 3", manager.GetCategoryById(id).Name);
            Assert.Equal("O'Reilly", manager.GetCategoryByName("Python 3").Description);
            // Six sample categories plus the revived one give seven active categories.
            Assert.Equal(7, manager.GetAllActiveCategories().Count);
        }

        [Fact]
        public void Formular_ZuruecksetzenStelltGewaehlteKategorieWiederHer()
        {
            using (var form = new CategoryManagerForm(Umgebung.NeueDatenbank()))
            {
                form.Show();
                var liste = Umgebung.Finde<ListBox>(form, "listBoxCategories");
                var name = Umgebung.Finde<TextBox>(form, "textBoxName");

                // Index 1 is category C#, which has Id 2.
                liste.SelectedIndex = 1;
                name.Text = "Geändert";
                Umgebung.Finde<Button>(form, "buttonClear").PerformClick();

                Assert.Equal("C#", name.Text);
                // The reset reloads the selected category from storage, dropping the unsaved name
                // and keeping the Id label.
                Assert.Equal("ID: 2", Umgebung.Finde<Label>(form, "labelId").Text);
            }
        }
    }
}
