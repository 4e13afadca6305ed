namespace GarmeLin.GuiElements.Common.AutoFilterTypes
{
    /// <summary>
    /// A value given by its bounds; an unset bound is null.
    /// </summary>
    public class MinMaxRange
    {
        public double? Min { get; set; }
        public double? Max { get; set; }
    }
}
