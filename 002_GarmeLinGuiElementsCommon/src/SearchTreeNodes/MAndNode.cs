/*
 * Matches a row only when both children match; once Left fails, Right is never evaluated.
 */
using System.Collections.Generic;

namespace GarmeLin.GuiElements.Common.SearchTreeNodes
{
    public class MAndNode : MFilterNode
    {
        public MFilterNode Left { get; set; }
        public MFilterNode Right { get; set; }

        public override bool IsMatch(IDictionary<string, object> row)
        {
            return Left.IsMatch(row) && Right.IsMatch(row);
        }
    }
}
