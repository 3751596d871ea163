/*
 * Entity Framework entity for a tag category with a name, an optional description and its
 * cardinality stored as text.
 */
namespace Pelbefen.DataAccess.Entities.Models.Virtualization
{
    public class VInfrastructureElementTagCategoryEF : HorizonEntityBase
    {
        public string? VIdUrn { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
        public string? Cardinality { get; set; }
    }
}
