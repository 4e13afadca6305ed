namespace GarmeLin.Icons
{
    /// <summary>
    /// The fonts that hold the icons' glyphs.
    /// </summary>
    public enum FontIconSet
    {
        UNDEFINED,
        SEGOE_MDL2_ASSETS
    }
}
