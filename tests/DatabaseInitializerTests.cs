/*
 * Runs DatabaseInitializer's Seed on an in-memory DatabaseContext and checks the added entities
 * through each DbSet's Local view. A static constructor installs an offline DbConfiguration before
 * any context exists, so building the model needs no database server and runs no initializer.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using MyParts.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the initializer's seeding through EF6 without a database server: the model is built
    /// with a fixed manifest token, and SaveChanges stores nothing.
    /// </summary>
    public class DatabaseInitializerTests
    {
        private class FixedManifestTokenResolver : IManifestTokenResolver
        {
            /// <summary>
            /// A fixed token lets EF pick a provider manifest and build the model without opening
            /// the connection to ask the server for its version.
            /// </summary>
            public string ResolveManifestToken(DbConnection connection) => "2012";
        }

        private class OfflineConfiguration : DbConfiguration
        {
            public OfflineConfiguration()
            {
                SetManifestTokenResolver(new FixedManifestTokenResolver());
                // A null initializer stops EF from creating or checking a database when
                // OfflineContext first builds its model.
                SetDatabaseInitializer<OfflineContext>(null);
            }
        }

        private class OfflineContext : DatabaseContext
        {
            /// <summary>
            /// Returning 0 means any SaveChanges call made while seeding writes nothing, and the
            /// added entities stay in the Local collections the test reads.
            /// </summary>
            public override int SaveChanges() => 0;
        }

        private class SeedingInitializer : DatabaseInitializer
        {
            /// <summary>
            /// Lets the test run Seed on a context it made itself, without going through database
            /// initialization.
            /// </summary>
            public void SeedContext(DatabaseContext context) => Seed(context);
        }

        static DatabaseInitializerTests()
        {
            // SetConfiguration has to run before the first context is used in the app domain, and
            // the static constructor runs before this class's first test.
            DbConfiguration.SetConfiguration(new OfflineConfiguration());
        }

        [Fact]
        public void SeedAddsDefaultRecordsLocationsAndParts()
        {
            using (var context = new OfflineContext())
            {
                new SeedingInitializer().SeedContext(context);

                Assert.Contains(context.Manufacturers.Local, m => m.NameKey == "@DbManufacturerNameUnknown");
                Assert.Contains(context.Packages.Local, p => p.NameKey == "@DbPackageNameUnknown" && p.PackageCategory.NameKey == "@DbPackageCategoryNameUnknown");
                Assert.Contains(context.PartCategories.Local, c => c.NameKey == "@DbPartCategoryNameRoot" && c.ParentCategory == null);

                var locations = context.StorageLocations.Local;
                // Single also asserts that exactly one location has no parent, so the seeded
                // locations form one tree.
                StorageLocation root = locations.Single(l => l.ParentLocation == null);
                StorageLocation hb01 = locations.Single(l => l.Name == "HB01");
                Assert.Equal("@DbStorageLocationNameRoot", root.NameKey);
                Assert.Same(root, hb01.ParentLocation);
                Assert.Same(root, locations.Single(l => l.NameKey == "@DbStorageLocationNameUnknown").ParentLocation);
                Assert.Same(hb01, locations.Single(l => l.Name == "BC NPN").ParentLocation);
                Assert.Same(hb01, locations.Single(l => l.Name == "BC PNP").ParentLocation);

                Assert.NotEmpty(context.Parts.Local);
                Assert.All(context.Parts.Local, part =>
                {
                    Assert.Equal("BC NPN", part.StorageLocation.Name);
                    Assert.Equal("TO-92", part.Package.Name);
                    Assert.Equal("Bipolar transistors", part.PartCategory.Name);
                });
                Assert.NotEmpty(context.StatCounters.Local);
                Assert.NotEmpty(context.Settings.Local);
            }
        }
    }
}
