namespace GarmeLin.GuiElements.Common.AutoFilterTypes
{
    /// <summary>
    /// A value given by its minimum, typical and maximum; an unset one is null.
    /// </summary>
    public class MinTypMax
    {
        public double? Min { get; set; }
        public double? Typ { get; set; }
        public double? Max { get; set; }
    }
}
