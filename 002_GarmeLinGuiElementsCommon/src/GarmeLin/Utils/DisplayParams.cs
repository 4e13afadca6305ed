using System;
using System.Collections.Generic;

namespace GarmeLin.Utils
{
    /// <summary>
    /// Value-to-display-text maps for the cells of a column.
    /// </summary>
    public class BoolValueToDisplayParamsDictionary : Dictionary<bool, string>
    {
    }

    public class EnumValueToDisplayParamsDictionary : Dictionary<Enum, string>
    {
    }

    public class EnumStringToDisplayParamsDictionary : Dictionary<string, string>
    {
    }

    public class IntegerToDisplayParamsDictionary : Dictionary<int, string>
    {
    }

    public enum EnumDisplayMode
    {
        DescriptionAndValue
    }
}
