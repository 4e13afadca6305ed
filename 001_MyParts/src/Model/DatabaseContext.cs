using System.Data.Entity;

namespace MyParts.Model
{
    /// <summary>
    /// The parts database; its connection string is named DatabaseContext in the program's config.
    /// </summary>
    public class DatabaseContext : DbContext
    {
        public DatabaseContext() : base("DatabaseContext")
        {
        }

        public DbSet<Manufacturer> Manufacturers { get; set; }
        public DbSet<Package> Packages { get; set; }
        public DbSet<StorageLocation> StorageLocations { get; set; }
        public DbSet<PartCategory> PartCategories { get; set; }
        public DbSet<Part> Parts { get; set; }
        public DbSet<StatCounter> StatCounters { get; set; }
        public DbSet<Setting> Settings { get; set; }
    }
}
