/*
 * Entity Framework entity for a tag that belongs to one required category. The tag reaches the
 * infrastructure elements it is assigned to through its collection of relation rows.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Virtualization
{
    public class VInfrastructureElementTagEF : HorizonEntityBase
    {
        [ForeignKey(nameof(VCategory))]
        public Guid VCategoryId { get; set; }
        public VInfrastructureElementTagCategoryEF VCategory { get; set; }
        public string? VIdUrn { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
        public ICollection<VInfrastructureElementTagRelationEF> VTagRelation { get; set; }
    }
}
