using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using GarmeLin.Model.FormElements;
using MyParts.Model;
using MyParts.Pages;

namespace MyParts
{
    /// <summary>
    /// Creates and seeds the database on first start, then shows the part export form with the
    /// part categories under the root category.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Database.SetInitializer(new DatabaseInitializer());

            List<PartCategory> partCategories;
            string exportFileType;
            using (var context = new DatabaseContext())
            {
                // Loading all categories links each to its parent and subcategories.
                PartCategory root = context.PartCategories.ToList().First(c => c.ParentCategory == null);
                partCategories = root.SubCategories.ToList();
                // The export form starts with the stored file type.
                exportFileType = context.Settings.First(s => s.Name == "ExportFileType").Value;
            }

            var exportChoices = new FormGroup();
            exportChoices.Properties["ExportColumns"] = new FormElement
            {
                Choices = typeof(Part).GetProperties().Select(p => p.Name).ToList(),
                Value = new List<object>()
            };
            exportChoices.Properties["ExportFileType"] = new FormElement
            {
                Choices = new List<string> { "CSV", "XML" },
                Value = exportFileType
            };

            new Window
            {
                Title = "MyParts",
                Width = 480,
                Height = 640,
                Content = new PartExportForm(partCategories, exportChoices)
            }.Show();
        }
    }
}
