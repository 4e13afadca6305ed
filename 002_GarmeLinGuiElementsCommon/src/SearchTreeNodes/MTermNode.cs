using System;
using System.Collections.Generic;
using System.Linq;

namespace GarmeLin.GuiElements.Common.SearchTreeNodes
{
    /// <summary>
    /// A search term, matching when any of the row's values satisfies its predicate.
    /// </summary>
    public class MTermNode : MFilterNode
    {
        private readonly Func<string, bool> _predicate;

        public MTermNode(Func<string, bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool IsMatch(IDictionary<string, object> row)
        {
            return row.Values.Any(value => _predicate(ToText(value)));
        }
    }
}
