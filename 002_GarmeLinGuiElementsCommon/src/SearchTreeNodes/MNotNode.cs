/*
 * Inverts its single child: a row matches exactly when Inner rejects it.
 */
using System.Collections.Generic;

namespace GarmeLin.GuiElements.Common.SearchTreeNodes
{
    public class MNotNode : MFilterNode
    {
        public MFilterNode Inner { get; set; }

        public override bool IsMatch(IDictionary<string, object> row)
        {
            return !Inner.IsMatch(row);
        }
    }
}
