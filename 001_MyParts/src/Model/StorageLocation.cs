namespace MyParts.Model
{
    /// <summary>
    /// A place where parts are kept; a group holds further locations.
    /// </summary>
    public class StorageLocation
    {
        public int Id { get; set; }
        public StorageLocation ParentLocation { get; set; }
        public bool IsGroup { get; set; }
        public string Name { get; set; }
        public string NameKey { get; set; }
        public string Description { get; set; }
        public string DescriptionKey { get; set; }
    }
}
