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
			// Stored in a field so later seeding steps can place parts in this compartment; this
			// method must run before them.
			storageNPN = new StorageLocation() {
				ParentLocation = hb01,
				Name = "BC NPN",
				Description = "Hobby Box 01 - BC NPN Bipolar transistors"
			};
			locations.Add(storageNPN);
			locations.Add(new StorageLocation() {
			    ParentLocation = hb01,
				Name = "BC PNP",
				Description = "Hobby Box 01 - BC PNP Bipolar transistors"			              	
			});
			// Nothing is saved here; the caller's SaveChanges persists the whole tree, with
			// parents linked by reference.
			context.StorageLocations.AddRange(locations);
		}
	}
}
