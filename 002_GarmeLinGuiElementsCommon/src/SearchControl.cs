using System.Collections.Generic;
using System.Linq;
using GarmeLin.Utils;

namespace GarmeLin.GuiElements.Common
{
    public class SearchControl
    {
        /// <summary>
        /// The grid's columns, as a filter's text sees them.
        /// </summary>
        public class SearchInfoType
        {
            public List<ColumnDef> ColumnDefs { get; set; } = new List<ColumnDef>();

            /// <summary>
            /// The visible columns and those searchable when hidden, by field name: Number for a
            /// numeric column type, String for any other.
            /// </summary>
            public Dictionary<string, MFilterColumnType> GetFilterableColumnScheme()
            {
                return ColumnDefs.Where(c => c.IsVisible || c.IsSearchableIfNotVisible).ToDictionary(c => c.FieldName,
                    c => ObjectUtil.IsNumericType(c.ColumnType) ? MFilterColumnType.Number : MFilterColumnType.String);
            }
        }
    }
}
