using GarmeLin.Icons;
using GarmeLin.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using GarmeLin.Model;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Windows.Input;
using GarmeLin.GuiElements.Common.SearchTreeNodes;
using System.Windows.Media.Animation;
using System.Linq;

namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// Column description for an M grid: data type, display and sizing settings, and the filter
    /// state for this column.
    /// </summary>
    public class ColumnDef : NotifyPropertyBase
    {
        public ColumnDef()
        {
            // Both filter elements point back to this column, because ProcessFilter needs
            // ColumnDef for type checks and formatting.
            CurrentFilterElement = new MFilterElement() { ColumnDef = this };
            NextFilterElement = new MFilterElement() { ColumnDef = this };
        }

        public enum SpecialColumnTypes
        {
            None,
            Image,
            Hyperlink,
            ActionButton,
            DictionaryItem
        }

        /// <summary>
        ///  special column type, if <see cref="SpecialColumnTypes.Hyperlink"/> is used, <see cref="ValueBinding"/> holds navigation url 
        ///  from grid item if <see cref="SpecialColumnTypes.Image"/> is used, <see cref="ValueBinding"/> holds image path from grid item
        ///  if <see cref="SpecialColumnTypes.ActionButton"/> is used, <see cref="ValueBinding"/> holds the action to be run by grid item.
        ///  action types must implement <see cref="ICommand"/>and grid item has already an instance of a fitting action.
        /// </summary>
        public SpecialColumnTypes SpecialColumnType { get; set; } = SpecialColumnTypes.None;

        public FontIcon.FontIconType ActionButtonIcon { get; set; } = FontIcon.FontIconType.IconNone;

        /// <summary>
        /// optional property which is shown in <see cref="ActionButtonHyperlinkColumn"/> optional context menu
        /// </summary>
        public bool ActionInContextMenu { get; set; } = true;

        /// <summary>
        /// optional property which is shown in <see cref="ActionButtonHyperlinkColumn"/> optional context menu
        /// </summary>
        public bool HasActionContextMenuSeparator { get; set; } = false;

        // filter section --------------------------------------------------
        public event EventHandler OnFilterApplied;

        /// <summary>
        /// the field name from a generated where clause, it holds the dto database table type, all related dto columns should have the prefix type
        /// e.g. (type.Name = 'LIN')
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// the dto type of the column to use for general purpose
        /// </summary>
        public Type DTOType { get; set; }

        /// <summary>
        /// the property name in the column dto 
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// the property name in the column dto to use for sorting, e.g. class type (T4P = 10, T6Y = 12 ... it should be sort as T6Y,T4P instead of name sort)
        /// </summary>
        public string SortPropertyName { get; set; }

        /// <summary>
        /// optional get the sorting of the column
        /// </summary>
        public ListSortDirection? SortDirection { get; set; }

        /// <summary>
        /// field name used for column header model
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// tooltip shown on the column header
        /// </summary>
        public string HeaderToolTip { get; set; }

        /// <summary>
        /// this is like (LotNo == [1234,'UA335','UA661'] and LotNo &lt; '2005' and ...)
        /// </summary>
        public MFilterElement CurrentFilterElement
        {
            get { return _currentFilterElement; }
            set
            {
                _currentFilterElement = value;
                // The flag follows the element assigned here. Changing the element's values
                // afterwards does not update it; only assigning the element again does.
                HasColumnFilter = _currentFilterElement.IsValid;
            }
        }

        private MFilterElement _currentFilterElement;

        private bool _hasColumnFilter;

        /// <summary>
        /// this is published to datagrid for displaying filter condition
        /// </summary>
        public MFilterElement NextFilterElement { get; set; }

        public bool HasColumnFilter
        {
            get { return _hasColumnFilter; }
            set { SetProperty(ref _hasColumnFilter, value); }
        }

        /// <summary>
        /// the type of used on grid (e.g. string, LOT) --> sent to backend as type
        /// 23.07.2022 --> if backend grid data is not available from typed search dto, column type is used instead!
        /// </summary>
        public Type ColumnType { get; set; } = typeof(string);

        /// <summary>
        /// the real type of the column, e.g. string;
        /// string;
        /// string;
        /// string;
        /// string;
        /// List string;
        /// </summary>
        public Type ColumnRealType { get; set; } = typeof(string);

        public Type ColumnListGenericType { get; set; }

        public Type ColumnDictionayItemType { get; set; }

        /// <summary>
        /// determines if the column in the grid is visible
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                // The value is stored even when no grid column is attached yet, so a
                // DataGridColumn attached later needs its Visibility set from this value.
                _isVisible = value;
                if (DataGridColumn != null)
                {
                    DataGridColumn.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
        private bool _isVisible = true;

        /// <summary>
        /// gets or sets if this column is show in Select Columns Dialog
        /// </summary>
        public bool IsShowInSelectColumnsDialog { get; set; } = true;

        /// <summary>
        /// determines if the column in the grid can be hidden (toggled visibility)
        /// if freezeable --> it is not hideable!
        /// </summary>
        public bool IsHideableInSelectColumnsDialog { get; set; } = true;

        /// <summary>
        /// this terms remain if column is not shown for search processes. e.g. customer, lot, product
        /// this does not hold display mask
        /// </summary>
        public bool IsSearchableIfNotVisible { get; set; } = false;

        // string mask from column data settings used in BindingTextBlockColumn
        public string DateTimeMask { get; set; } = "G";

        /// <summary>
        /// Value-to-text maps used to display and filter bool, enum and integer cells.
        /// </summary>
        public GarmeLin.Utils.BoolValueToDisplayParamsDictionary BoolDisplayParams { get; set; }

        public GarmeLin.Utils.EnumValueToDisplayParamsDictionary EnumDisplayParams { get; set; }

        /// <summary>
        /// Gets or sets generic enum string type display params, which is used for converting between internal types and displayable strings
        /// </summary>
        public GarmeLin.Utils.EnumStringToDisplayParamsDictionary GenericEnumDisplayParams { get; set; }

        public GarmeLin.Utils.IntegerToDisplayParamsDictionary IntegerDisplayParams { get; set; }

        public GarmeLin.Utils.EnumDisplayMode EnumDisplayMode { get; set; } = EnumDisplayMode.DescriptionAndValue;

        /// <summary>
        /// Text to be appended to the end of the string displayed in text block column
        /// </summary>
        public string UnitText { get; set; }

        /// <summary>
        /// determines the min value field name of the column
        /// </summary>
        public string MinFieldName { get; set; } = StringUtil.GetResourceText("RangeMinValueFieldName");

        /// <summary>
        /// determines the typ value field name of the column
        /// </summary>
        public string TypFieldName { get; set; } = StringUtil.GetResourceText("RangeTypValueFieldName");

        /// <summary>
        /// determines the max value field name of the column
        /// </summary>
        public string MaxFieldName { get; set; } = StringUtil.GetResourceText("RangeMaxValueFieldName");

        public bool FixedWidth
        {
            get { return _fixedWidth; }
            set { SetProperty(ref _fixedWidth, value); }
        }

        public bool AllowResizing
        {
            get { return _allowResizing; }
            set { SetProperty(ref _allowResizing, value); }
        }

        private bool _fixedWidth;
        private bool _allowResizing = true;

        public DataGridLength Width
        {
            get
            {
                return _width;
            }
            set
            {
                SetProperty(ref _width, value);
            }
        }

        /// <summary>
        /// Default is one star unit, so columns share the free width equally.
        /// </summary>
        private DataGridLength _width = new DataGridLength(1, DataGridLengthUnitType.Star);

        /// <summary>
        /// Property to get or set image tooltip used in specific columns, e.g. in <see cref="SearchConditionGridColumn"/>
        /// </summary>
        public string ImageTooltip { get; set; }

        /// <summary>
        /// Property to get or set image height used in <see cref="BindingImageColumn"/>, <see cref="BindingColorImageColumn"/>
        /// </summary>
        public double ImageHeight { get; set; } = 25.0;

        /// <summary>
        /// Property to get or set image cursor to be set for specific cells, e.g. Wafermap Bin Code column cells have help cursor which displays Bin Code descriptions
        /// </summary>
        public Cursor ImageCursor { get; set; } = Cursors.Arrow;

        /// <summary>
        /// Returns the column header "Goto Link format" text
        /// </summary>
        public string GoToLinkMenuFormat { get; set; } = StringUtil.GetResourceText("MDataGridGoToLink");

        /// <summary>
        /// Set once the grid builds the column; IsVisible only affects the column after this is
        /// set.
        /// </summary>
        public DataGridColumn DataGridColumn { get; set; }

        /// <summary>
        /// create a column definition
        /// </summary>
        /// <param name="fieldName">if this is delivered, it should hold the dto database table type, all related dto columns should have the prefix type
        /// e.g. (type.Name = 'LIN'), the generated where clause, it is overwritten if it does not exist --> should be removed!</param>
        /// <param name="dtoType">the dto type of the column</param>
        /// <param name="propertyName">the column property name</param>
        /// <param name="visible">true if the column should be visible in the grid</param>
        /// <param name="overrideColumnType"> </param>
        /// <param name="fixedWidth"></param>
        /// <param name="width"></param>
        /// <param name="specialColumnType">special columns like Image Display or Hyperlinks <see cref="SpecialColumnTypes"/></param>
        /// <param name="actionIcon">if SpecialColumnTypes is set to <see cref="SpecialColumnTypes.ActionButton"/>, it displays the action icon</param>
        /// <param name="actionInContextMenu">optional property which is shown in <see cref="ActionButtonHyperlinkColumn"/> optional context menu</param>
        /// <param name="hasActionContextMenuSeparator">optional property which is shown in <see cref="ActionButtonHyperlinkColumn"/> optional context menu separator</param>
        /// <param name="isSearchableIfNotVisible">special case, show always as hidden column in dialog, even if not visible</param>
        /// <param name="isShowInSelectColumnsDialog"></param>
        /// <param name="isHideableInSelectColumnsDialog"></param>
        /// <returns></returns>
        public static ColumnDef Create(string fieldName, Type dtoType, string propertyName, bool visible,
            Type overrideColumnType = null, bool fixedWidth = false, DataGridLength width = new DataGridLength(),
            SpecialColumnTypes specialColumnType = SpecialColumnTypes.None,
            FontIcon.FontIconType actionIcon = FontIcon.FontIconType.IconNone, bool isSearchableIfNotVisible = false,
            bool hasActionContextMenuSeparator = false, bool isShowInSelectColumnsDialog = true,
            bool isHideableInSelectColumnsDialog = true, bool actionInContextMenu = true)
        {
            // With no field name given, the property path itself becomes the field name and also
            // the header source.
            if (string.IsNullOrEmpty(fieldName))
            {
                // no specific where filter field name used --> use just property name as where clause
                fieldName = propertyName;
            }

            var resourceFieldName = fieldName;

            // A field name starting with the resource prefix is treated as a resource key. The
            // prefix is one character, removed by Substring(1), and the loaded text becomes header
            // and tooltip while FieldName keeps the key.
            if (resourceFieldName?.StartsWith(StringUtil.RESOURCE_KEY_PREFIX) == true)
            {
                // load string resource from field name
                resourceFieldName = StringUtil.GetResourceText(resourceFieldName.Substring(1));
            }

            var columnDefinition = new ColumnDef()
            {
                FieldName = fieldName,
                Header = resourceFieldName,
                HeaderToolTip = resourceFieldName,
                DTOType = dtoType,
                PropertyName = propertyName,
                IsVisible = visible,
                FixedWidth = fixedWidth,
                Width = width,
                SpecialColumnType = specialColumnType,
                ActionButtonIcon = actionIcon,
                IsSearchableIfNotVisible = isSearchableIfNotVisible,
                HasActionContextMenuSeparator = hasActionContextMenuSeparator,
                IsShowInSelectColumnsDialog = isShowInSelectColumnsDialog,
                IsHideableInSelectColumnsDialog = isHideableInSelectColumnsDialog,
                ActionInContextMenu = actionInContextMenu
            };

            // Action button columns get no header and a fixed 35 pixel width, overriding the width
            // and fixedWidth arguments.
            if (specialColumnType == SpecialColumnTypes.ActionButton)
            {
                columnDefinition.Header = string.Empty;
                columnDefinition.Width = new DataGridLength(35, DataGridLengthUnitType.Pixel);
                columnDefinition.FixedWidth = true;
            }

            if (dtoType != null && propertyName != null)
            {
                // A dotted path is resolved property by property. A missing segment makes
                // GetProperty return null and the next .PropertyType throws.
                if (propertyName.Contains(StringUtil.STR_DOT))
                {
                    // path through chained dto types is given, e.g. SearchProductClassInfoDTO.ProductClass.ClassDescription
                    Type propertyType = dtoType;
                    foreach (string refType in propertyName.Split(StringUtil.CH_DOT))
                    {
                        // iterate all chained types, e.g. SearchProductClassInfoDTO --> ProductClass --> ClassDescription
                        propertyType = propertyType.GetProperty(refType).PropertyType;
                    }

                    // The leaf property's type is used, for example a string description reached
                    // through a nested DTO.
                    columnDefinition.ColumnRealType = propertyType;
                }
                else
                {
                    // only last type is informed, e.g. SearchLotInfoDTO and propertyName only Bus
                    columnDefinition.ColumnRealType = dtoType.GetProperty(propertyName).PropertyType;
                }
            }
            else
            {
                // either dtoType nor propertyName is given, but there is a override column type
                columnDefinition.ColumnRealType = overrideColumnType;
            }

            // Reached when neither the DTO path nor an override gave a type.
            if (columnDefinition.ColumnRealType == null)
            {
                // column is initialized with type string in last resort
                columnDefinition.ColumnRealType = typeof(string);
            }

            // The override sets ColumnType only; ColumnRealType still comes from the DTO property
            // when one is given.
            if (overrideColumnType != null)
            {
                // column type is overridden by passing parameter
                columnDefinition.ColumnType = overrideColumnType;
            }
            else
            {
                // no override, use real type and unwrap real type if it is nullable!
                columnDefinition.ColumnType = columnDefinition.ColumnRealType;
                // Nullable is unwrapped only without an override, for example decimal? becomes
                // decimal, so enum and list checks below see the underlying type.
                if (columnDefinition.ColumnType.IsGenericType && columnDefinition.ColumnType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    // column is nullable type, use generic type of column type, e.g. decimal? --> decimal, int? --> int
                    columnDefinition.ColumnType = columnDefinition.ColumnType.GenericTypeArguments[0];
                }
            }

            // Element type of a list column, or null otherwise; this lets enum lists get display
            // params the same way as single enums.
            columnDefinition.ColumnListGenericType = ObjectUtil.GetListGenericType(columnDefinition.ColumnType);

            if (columnDefinition.ColumnType.IsEnum)
            {
                columnDefinition.EnumDisplayParams = EnumMapper.GetEnumDisplayParams(columnDefinition.ColumnType);
            }
            else if(columnDefinition.ColumnListGenericType?.IsEnum == true)
            {
               columnDefinition.EnumDisplayParams = EnumMapper.GetEnumDisplayParams(columnDefinition.ColumnListGenericType);
            }                

            return columnDefinition;
        }

        #region ApplyFilter
        /// <summary>
        /// Order matters: Next is processed first, then copied, then reset. Resetting before
        /// cloning would publish an empty filter, and assigning CurrentFilterElement sets
        /// HasColumnFilter from the processed copy.
        /// </summary>
        public void ApplyFilter()
        {
            NextFilterElement.ProcessFilter();
            CurrentFilterElement = NextFilterElement.Clone();
            // Reset replaces Next's values with null and does not change the shared range objects,
            // so the Current copy keeps them.
            NextFilterElement.Reset();

            OnFilterApplied?.Invoke(this, new EventArgs());
        }
        #endregion
    }
}
