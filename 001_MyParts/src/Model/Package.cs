namespace MyParts.Model
{
    public enum Mounts
    {
        UNKNOWN,
        THT,
        SMD
    }

    public class Package
    {
        public int Id { get; set; }
        public PackageCategory PackageCategory { get; set; }
        public Mounts Mounting { get; set; }
        public int PinCount { get; set; }
        /// <summary>
        /// Pin pitch in millimetres, null when unknown.
        /// </summary>
        public double? PinPitch { get; set; }
        public string Name { get; set; }
        public string NameKey { get; set; }
        public string Description { get; set; }
        public string DescriptionKey { get; set; }
        public string ImagePath { get; set; }
    }
}
