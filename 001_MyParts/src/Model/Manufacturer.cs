namespace MyParts.Model
{
    /// <summary>
    /// Records seeded as required carry resource keys (NameKey, DescriptionKey); others carry
    /// plain names.
    /// </summary>
    public class Manufacturer
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string NameKey { get; set; }
        public string ShortName { get; set; }
        public string Description { get; set; }
        public string DescriptionKey { get; set; }
        public string URL { get; set; }
        public string LogoPath { get; set; }
        public string ICLogoPath { get; set; }
    }
}
