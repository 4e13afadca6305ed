/*
 * Seeds a newly created database with sample storage locations, manufacturers, packages, part
 * categories, counters, settings and parts. Each method builds entities and adds them to the
 * matching set on the context without saving. Some methods also keep a created entity in a shared
 * field (storageNPN, packageTO92, categoryBipolar) so AddParts can link to it. rootLocation and
 * rootPartCategory are read here but assigned elsewhere in the class.
 */
using System.Collections.Generic;
using System.Data.Entity;

namespace MyParts.Model {
	public partial class DatabaseInitializer : CreateDatabaseIfNotExists<DatabaseContext> {
		
		void AddStorageLocations(DatabaseContext context) {
			IList<StorageLocation> locations = new List<StorageLocation>();
			var hb01 = new StorageLocation() {
				ParentLocation = rootLocation,
				IsGroup = true,
				Name = "HB01",
				Description = "Hobby Box 01"
			};
			locations.Add(hb01);
			// Kept in a field so AddParts can place its transistors in this compartment.
			storageNPN = new StorageLocation() {
				ParentLocation = hb01,
				Name = "BC NPN",
				Description = "Hobby Box 01 - BC NPN Bipolar transistors"
			};
			locations.Add(storageNPN);
			// Not kept in a field, so no seeded part is stored in the PNP compartment.
			locations.Add(new StorageLocation() {
			    ParentLocation = hb01,
				Name = "BC PNP",
				Description = "Hobby Box 01 - BC PNP Bipolar transistors"			              	
			});
			// AddRange only marks the entities as added; nothing here calls SaveChanges.
			context.StorageLocations.AddRange(locations);
		}

		void AddManufacturers(DatabaseContext context) {
			IList<Manufacturer> manufacturers = new List<Manufacturer>();
			manufacturers.Add(new Manufacturer() {
				Name = "NXP Semiconductors",
				ShortName = "NXP",
				URL = "https://www.nxp.com"
			});
			manufacturers.Add(new Manufacturer() {
				Name = "Texas Instruments",
				ShortName = "TI",
				URL = "https://www.ti.com"
			});
			context.Manufacturers.AddRange(manufacturers);
		}

		void AddPackages(DatabaseContext context) {
			IList<Package> packages = new List<Package>();
			// Both packages reference this one instance, so a single TO category is added along
			// with them.
			var categoryTO = new PackageCategory() {
				Name = "TO",
				Description = "Transistor Outline"
			};
			// Stored in a field so the parts seeded later can use this package.
			packageTO92 = new Package() {
				PackageCategory = categoryTO,
				Mounting = Mounts.THT,
				PinCount = 3,
				PinPitch = 1.27,
				Name = "TO-92",
				Description = "Plastic transistor package with three leads"
			};
			packages.Add(packageTO92);
			packages.Add(new Package() {
				PackageCategory = categoryTO,
				Mounting = Mounts.THT,
				PinCount = 3,
				PinPitch = 2.54,
				Name = "TO-220",
				Description = "Power package with a mounting tab"
			});
			context.Packages.AddRange(packages);
		}

		void AddPartCategories(DatabaseContext context) {
			IList<PartCategory> categories = new List<PartCategory>();
			var semiconductors = new PartCategory() {
				ParentCategory = rootPartCategory,
				IsGroup = true,
				Name = "Semiconductors",
				Description = "Active components"
			};
			categories.Add(semiconductors);
			// Kept in a field so AddParts can file its transistors under this category.
			categoryBipolar = new PartCategory() {
				ParentCategory = semiconductors,
				Name = "Bipolar transistors",
				Description = "NPN and PNP transistors"
			};
			categories.Add(categoryBipolar);
			// Sits directly under the root and has IsGroup unset, unlike Semiconductors, which is
			// a group.
			categories.Add(new PartCategory() {
				ParentCategory = rootPartCategory,
				Name = "Resistors",
				Description = "Fixed resistors"
			});
			context.PartCategories.AddRange(categories);
		}

		void AddStatCounters(DatabaseContext context) {
			// Counters start at zero; nothing in this file changes them.
			context.StatCounters.Add(new StatCounter() { Name = "PartsAdded", Value = 0 });
			context.StatCounters.Add(new StatCounter() { Name = "PartsExported", Value = 0 });
		}

		void AddSettings(DatabaseContext context) {
			context.Settings.Add(new Setting() { Name = "Language", Value = "en" });
			context.Settings.Add(new Setting() { Name = "ExportFileType", Value = "CSV" });
		}

		/// <summary>
		/// Places bipolar transistors in the BC NPN compartment, in TO-92; needs AddStorageLocations,
		/// AddPackages and AddPartCategories to have run.
		/// </summary>
		void AddParts(DatabaseContext context) {
			IList<Part> parts = new List<Part>();
			// Both parts share the same category, package and location instances, so each links to
			// the same single record; together they put 30 transistors (20 + 10) in BC NPN.
			parts.Add(new Part() {
				Name = "BC547",
				PartCategory = categoryBipolar,
				Description = "NPN general purpose transistor",
				Package = packageTO92,
				StorageLocation = storageNPN,
				Quantity = 20
			});
			parts.Add(new Part() {
				Name = "BC337",
				PartCategory = categoryBipolar,
				Description = "NPN switching transistor",
				Package = packageTO92,
				StorageLocation = storageNPN,
				Quantity = 10
			});
			context.Parts.AddRange(parts);
		}
	}
}
