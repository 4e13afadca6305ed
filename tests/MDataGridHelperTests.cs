/*
 * Checks the text round trip MDataGridHelper uses to save and restore grid column states. Each
 * state is written as FieldName:IsVisible, entries are joined by the separator passed in, and
 * restoring parses that text back into states in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeLin.GuiElements.Common;
using Xunit;

namespace Tests
{
    public class MDataGridHelperTests
    {
        [Fact]
        public void SavedColumnStatesRestoreInOrder()
        {
            var states = new List<MDataGridColumnState>
            {
                new MDataGridColumnState { FieldName = "Name", IsVisible = true },
                new MDataGridColumnState { FieldName = "Stock", IsVisible = false },
                new MDataGridColumnState { FieldName = "Package", IsVisible = true }
            };

            string saved = MDataGridHelper.PrepareSaveColumnStates(states, ";");
            IList<MDataGridColumnState> restored = MDataGridHelper.PrepareRestoreColumnStates(saved, ";");

            Assert.Equal("Name:True;Stock:False;Package:True", saved);
            // Comparing tuples of the two fields checks order and values without relying on how
            // MDataGridColumnState instances compare.
            Assert.Equal(states.Select(s => (s.FieldName, s.IsVisible)), restored.Select(s => (s.FieldName, s.IsVisible)));
        }

        [Fact]
        public void RestoreOfEmptyInputGivesNoStates()
        {
            Assert.Empty(MDataGridHelper.PrepareRestoreColumnStates(null, ";"));
            Assert.Empty(MDataGridHelper.PrepareRestoreColumnStates("", ";"));
        }

        [Fact]
        public void RestoreRefusesMalformedEntries()
        {
            // An entry without a colon fails when its missing second part is indexed, and a
            // visibility that is not a bool fails to parse; neither is skipped.
            Assert.Throws<IndexOutOfRangeException>(() => MDataGridHelper.PrepareRestoreColumnStates("Name:True;Stock", ";"));
            Assert.Throws<FormatException>(() => MDataGridHelper.PrepareRestoreColumnStates("Name:yes", ";"));
        }
    }
}
