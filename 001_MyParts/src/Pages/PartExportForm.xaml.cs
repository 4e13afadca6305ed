/*
 * Shows an export form whose layout binds to the given form group, and fills the category tree
 * with the supplied categories once that tree has loaded.
 */
using GarmeLin.GuiElements.Form;
using GarmeLin.Model.FormElements;
using MyParts.Model;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using GarmeLin.GuiElements.Common;

namespace MyParts.Pages
{
    public partial class PartExportForm : UserControl
    {
        public PartExportForm(List<PartCategory> partCategories, FormGroup dataContext)
        {
            InitializeComponent();
            _layoutRoot.DataContext = dataContext;
            // The list is assigned only after the tree view loads, and it is assigned again each
            // time Loaded fires.
            PartCategoryTreeView.Loaded += (s, o) =>
            {
                PartCategoryTreeView.ItemsSource = partCategories;
            };
        }
    }
}
