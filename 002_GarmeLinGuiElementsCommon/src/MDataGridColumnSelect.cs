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

        private readonly List<ColumnDef> _columns;

        public MDataGridColumnSelect(List<ColumnDef> columns)
        {
            _columns = columns;
            foreach (ColumnDef column in columns.Where(c => c.IsShowInSelectColumnsDialog))
            {
                var checkBox = new CheckBox
                {
                    Content = column.Header,
                    Tag = column.FieldName,
                    IsChecked = column.IsVisible,
                    IsEnabled = column.IsHideableInSelectColumnsDialog
                };
                // The check box takes the click from its row: select the row before it toggles.
                checkBox.PreviewMouseLeftButtonDown += (s, e) => _columnList.SelectedItem = s;
                _columnList.Items.Add(checkBox);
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
        /// The states in the order shown, with the columns the dialog does not list kept at their
        /// places.
        /// </summary>
        public IEnumerable<MDataGridColumnState> ColumnStates
        {
            get
            {
                List<MDataGridColumnState> states = _columnList.Items.Cast<CheckBox>()
                    .Select(c => new MDataGridColumnState { FieldName = (string)c.Tag, IsVisible = c.IsChecked == true }).ToList();
                for (int i = 0; i < _columns.Count; i++)
                {
                    if (!_columns[i].IsShowInSelectColumnsDialog)
                        states.Insert(i, new MDataGridColumnState { FieldName = _columns[i].FieldName, IsVisible = _columns[i].IsVisible });
                }
                return states;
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
