namespace MyParts.Model
{
    public class Part
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public PartCategory PartCategory { get; set; }
        public Manufacturer Manufacturer { get; set; }
        public Package Package { get; set; }
        public StorageLocation StorageLocation { get; set; }
        public int Quantity { get; set; }
    }
}
