namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// How a filter element's two values bound the column: equal to the value, at least the first,
    /// at most the second, or between both.
    /// </summary>
    public enum MFilterOperator
    {
        Eq,
        Ge,
        Le,
        Between
    }
}
