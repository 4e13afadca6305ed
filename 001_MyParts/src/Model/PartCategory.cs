using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace MyParts.Model
{
    public class PartCategory
    {
        public int Id { get; set; }
        public PartCategory ParentCategory { get; set; }
        [InverseProperty(nameof(ParentCategory))]
        public ICollection<PartCategory> SubCategories { get; set; } = new List<PartCategory>();
        public bool IsGroup { get; set; }
        public string Name { get; set; }
        public string NameKey { get; set; }
        public string Description { get; set; }
        public string DescriptionKey { get; set; }
    }
}
