using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// Content of the column select dialog: the columns shown in it, each with a check box for its
    /// visibility (fixed for a column that is not hideable), and buttons that move the selected
    /// column up and down.
    /// </summary>
    public class MDataGridColumnSelect : UserControl
    {
        private readonly ListBox _columnList = new ListBox { MinHeight = 200 };

        public MDataGridColumnSelect(List<ColumnDef> columns)
        {
            foreach (ColumnDef column in columns.Where(c => c.IsShowInSelectColumnsDialog))
            {
                _columnList.Items.Add(new CheckBox
                {
                    Content = column.Header,
                    Tag = column.FieldName,
                    IsChecked = column.IsVisible,
                    IsEnabled = column.IsHideableInSelectColumnsDialog
                });
            }

            var moveButtons = new StackPanel();
            moveButtons.Children.Add(CreateMoveButton("Up", -1));
            moveButtons.Children.Add(CreateMoveButton("Down", 1));

            var layout = new DockPanel();
            DockPanel.SetDock(moveButtons, Dock.Right);
            layout.Children.Add(moveButtons);
            layout.Children.Add(_columnList);
            Content = layout;
        }

        /// <summary>
        /// The states in the order shown.
        /// </summary>
        public IEnumerable<MDataGridColumnState> ColumnStates
        {
            get
            {
                return _columnList.Items.Cast<CheckBox>()
                    .Select(c => new MDataGridColumnState { FieldName = (string)c.Tag, IsVisible = c.IsChecked == true });
            }
        }

        private MButton CreateMoveButton(string text, int step)
        {
            var button = new MButton { Content = text, Margin = new Thickness(4, 0, 0, 4) };
            button.Click += (s, e) =>
            {
                int index = _columnList.SelectedIndex;
                int target = index + step;
                if (index < 0 || target < 0 || target >= _columnList.Items.Count)
                    return;

                object item = _columnList.Items[index];
                _columnList.Items.RemoveAt(index);
                _columnList.Items.Insert(target, item);
                _columnList.SelectedIndex = target;
            };
            return button;
        }
    }
}
