namespace MyParts.Model
{
    public class PackageCategory
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string NameKey { get; set; }
        public string Description { get; set; }
        public string DescriptionKey { get; set; }
    }
}
