/*
 * Fills a newly created Entity Framework database with starting data. Entity Framework calls Seed
 * only when this initializer has just created the database. Seed runs a fixed sequence of Add
 * steps on one shared context, starting with the default records. The root storage location and
 * root part category are kept in fields of the initializer instance.
 */
using System.Data.Entity;

namespace MyParts.Model
{

    public partial class DatabaseInitializer : CreateDatabaseIfNotExists<DatabaseContext>
    {
        protected override void Seed(DatabaseContext context)
        {
            // Runs first, and ends with its own SaveChanges, so the unknown and root records are
            // saved before any later step adds records.
            AddDefaultRecords(context);
            AddManufacturers(context);
            AddPackages(context);
            AddStorageLocations(context);
            AddPartCategories(context);
            AddStatCounters(context);
            AddSettings(context);
            AddParts(context);
            // The base Seed call comes after all custom steps.
            base.Seed(context);
        }

        private StorageLocation rootLocation;
        private StorageLocation storageNPN;
        private PartCategory rootPartCategory;
        private Package packageTO92;
        private PartCategory categoryBipolar;

        /// <summary>
        /// This method adds to the empty database the records that are 
        /// required to be present in a functioning database.
        /// </summary>
        private void AddDefaultRecords(DatabaseContext context)
        {
            // Manufacturer
            Manufacturer manufacturerUnknown = new Manufacturer()
            {
                NameKey = "@DbManufacturerNameUnknown",
                ShortName = "",
                DescriptionKey = "@DbManufacturerDescUnknown",
                URL = "",
                LogoPath = "",
                ICLogoPath = ""
            };
            context.Manufacturers.Add(manufacturerUnknown);

            // Package
            PackageCategory packageCategoryUnknown = new PackageCategory()
            {
                NameKey = "@DbPackageCategoryNameUnknown",
                DescriptionKey = "@DbPackageCategoryDescUnknown",
            };
            Package packageUnknown = new Package()
            {
                PackageCategory = packageCategoryUnknown,
                Mounting = Mounts.UNKNOWN,
                PinCount = 0,
                PinPitch = null,
                NameKey = "@DbPackageNameUnknown",
                DescriptionKey = "@DbPackageDescUnknown",
                ImagePath = @"Package\Unknown_image.png",
            };
            // Adding the package also adds its new PackageCategory through the navigation
            // property, so that category needs no Add call of its own.
            context.Packages.Add(packageUnknown);

            // Storage location
            rootLocation = new StorageLocation()
            {
                IsGroup = true,
                NameKey = "@DbStorageLocationNameRoot",
                DescriptionKey = "@DbStorageLocationDescRoot"
            };
            // The unknown location hangs under the root group, so the root must exist in the same
            // save.
            StorageLocation locationUnknown = new StorageLocation()
            {
                ParentLocation = rootLocation,
                NameKey = "@DbStorageLocationNameUnknown",
                DescriptionKey = "@DbStorageLocationDescUnknown"
            };
            context.StorageLocations.Add(rootLocation);
            context.StorageLocations.Add(locationUnknown);

            // Part category
            rootPartCategory = new PartCategory()
            {
                IsGroup = true,
                NameKey = "@DbPartCategoryNameRoot",
                DescriptionKey = "@DbPartCategoryDescRoot",
            };
            context.PartCategories.Add(rootPartCategory);

            // Writes the unknown manufacturer, package, category, both locations and the root part
            // category in one save.
            context.SaveChanges();
        }
    }
}
