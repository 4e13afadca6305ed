using System.Collections.Generic;
using System.Globalization;

namespace GarmeLin.GuiElements.Common.SearchTreeNodes
{
    /// <summary>
    /// A node of a compiled filter tree.
    /// </summary>
    public abstract class MFilterNode
    {
        /// <summary>
        /// Whether the row (column name to cell value) satisfies this node.
        /// </summary>
        public abstract bool IsMatch(IDictionary<string, object> row);

        /// <summary>
        /// A cell as text in the current culture; null stays null.
        /// </summary>
        protected static string ToText(object value)
        {
            return value == null ? null : System.Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
