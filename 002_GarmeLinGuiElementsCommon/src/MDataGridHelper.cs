/*
 * Helpers for a data grid's column layout: a dialog where columns are chosen, a round trip of
 * column states through one string, and applying those states to a ColumnDef list.
 * PrepareSaveColumnStates writes the string that PrepareRestoreColumnStates reads back, and
 * ReorderColumns applies the resulting states to the columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeLin.Utils;
using GarmeLin.Workspace;

namespace GarmeLin.GuiElements.Common
{
    public static class MDataGridHelper
    {
        public static void ShowColumnSelectDialog(List<ColumnDef> columns, Action<List<MDataGridColumnState>> onSave)
        {
            var content = new MDataGridColumnSelect(columns);
            var dialog = DialogManager.Instance.ShowCustomDialog(
                StringUtil.GetResourceText("MDataGridSelectColumnsDialogTitle"), null,
                StringUtil.GetResourceText("DialogButtonCancel"),
                StringUtil.GetResourceText("DialogButtonSave"), content, null, 512d);
            dialog.ButtonMiddleName = StringUtil.GetResourceText("MDataGridSelectColumnsDialogResetToDefault");

            // Save closes the dialog and hands onSave a copied list of the dialog's current
            // states.
            dialog.ButtonRightEvent += (s, e) =>
            {
                dialog.Close();
                onSave?.Invoke(content.ColumnStates.ToList());
            };

            // Reset reports an empty list, and ReorderColumns returns early on an empty list
            // without changing any column.
            dialog.ButtonMiddleEvent += (s, e) =>
            {
                dialog.Close();
                onSave?.Invoke(new List<MDataGridColumnState>());
            };
        }

        /// <summary>
        /// Fields A (visible) and B (hidden) with separator ; give A:True;B:False.
        /// </summary>
        public static string PrepareSaveColumnStates(IList<MDataGridColumnState> columnStates, string separator)
        {
            return string.Join(separator,
            columnStates.Select(c => $"{c.FieldName}:{c.IsVisible}"));
        }

        public static IList<MDataGridColumnState> PrepareRestoreColumnStates(string input, string separator)
        {
            var result = new List<MDataGridColumnState>();

            if (!string.IsNullOrEmpty(input))
            {
                // Empty segments are skipped; every other segment needs a colon followed by text
                // that bool.Parse accepts, or this throws.
                foreach (string column in input.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = column.Split(':');
                    string fieldName = parts[0];
                    bool isVisible = bool.Parse(parts[1]);
                    result.Add(new MDataGridColumnState { FieldName = fieldName, IsVisible = isVisible });
                }
            }
            return result;
        }

        public static void ReorderColumns(
             IList<ColumnDef> columns,
             IList<MDataGridColumnState> columnStates)
        {

            if (columns == null || columnStates == null || columnStates.Count == 0)
                return;

            // Walking backwards and moving each match to the front puts matched columns first, in
            // state order: columns X,A,B with states B,A become A,X,B, then B,A,X. Field names
            // with no matching column are skipped.
            for (int i = columnStates.Count - 1; i >= 0; --i)
            {
                var state = columnStates[i];
                ColumnDef column = columns.FirstOrDefault(c => c.FieldName == state.FieldName);
                if (column != null)
                {
                    column.IsVisible = state.IsVisible;
                    columns.Remove(column);
                    columns.Insert(0, column);
                }
            }

        }

    }
}
