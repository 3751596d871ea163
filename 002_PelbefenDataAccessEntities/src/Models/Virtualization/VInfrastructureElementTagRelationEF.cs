/*
 * Entity Framework link entity that assigns one tag to one infrastructure element. Both keys are
 * required, and each row also appears in the tag's relation collection.
 */
using Pelbefen.DataAccess.Entities.Models.VMOrHost;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Virtualization
{
    public class VInfrastructureElementTagRelationEF : HorizonEntityBase
    {
        [ForeignKey(nameof(VInfrastructureElement))]
        public Guid VInfrastructureElementId { get; set; }
        public VInfrastructureElementEF VInfrastructureElement { get; set; }

        [ForeignKey(nameof(VTag))]
        public Guid VTagId { get; set; }
        public VInfrastructureElementTagEF VTag { get; set; }
    }
}
