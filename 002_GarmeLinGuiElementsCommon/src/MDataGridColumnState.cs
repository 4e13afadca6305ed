namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// Saved visibility of one grid column, by its field name.
    /// </summary>
    public class MDataGridColumnState
    {
        public string FieldName { get; set; }
        public bool IsVisible { get; set; }
    }
}
