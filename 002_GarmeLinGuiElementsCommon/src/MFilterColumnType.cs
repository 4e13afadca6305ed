namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// How a column's values are compared in a filter.
    /// </summary>
    public enum MFilterColumnType
    {
        String,
        Number
    }
}
