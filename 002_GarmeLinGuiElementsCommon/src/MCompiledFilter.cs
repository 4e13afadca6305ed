using System.Collections.Generic;
using GarmeLin.GuiElements.Common.SearchTreeNodes;

namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// A filter expression compiled by MFilterEvaluator.
    /// </summary>
    public class MCompiledFilter
    {
        private readonly MFilterNode _root;

        public MCompiledFilter(MFilterNode root)
        {
            _root = root;
        }

        /// <summary>
        /// Whether the row (column name to cell value) matches; a filter without a root matches
        /// every row.
        /// </summary>
        public bool IsMatch(IDictionary<string, object> row)
        {
            return _root == null || _root.IsMatch(row);
        }
    }
}
