/*
 * Entity Framework entity holding the value of one custom attribute for one infrastructure
 * element, joined by two required keys. Value is always a nullable string, whatever integer data
 * type the attribute declares, so readers convert it themselves.
 */
using Pelbefen.DataAccess.Entities.Models.VMOrHost;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Virtualization
{
    public class VInfrastructureElementCustomAttributeValueEF : HorizonEntityBase
    {
        [ForeignKey(nameof(VInfrastructureElement))]
        public Guid VInfrastructureElementId { get; set; }
        public VInfrastructureElementEF VInfrastructureElement { get; set; }

        [ForeignKey(nameof(VCustomAttribute))]
        public Guid VCustomAttributeId { get; set; }
        public VCustomAttributeEF VCustomAttribute { get; set; }
        public string? Value { get; set; }
    }
}
