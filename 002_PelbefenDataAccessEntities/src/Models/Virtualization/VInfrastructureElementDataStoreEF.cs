/*
 * Entity Framework link entity that joins one infrastructure element to one data store. Both keys
 * are required, so every row needs both ends, and the data store lists these rows in its link
 * collection.
 */
using Pelbefen.DataAccess.Entities.Models.VMOrHost;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Virtualization
{
    public class VInfrastructureElementDataStoreEF : HorizonEntityBase
    {
        [ForeignKey(nameof(VInfrastructureElement))]
        public Guid VInfrastructureElementId { get; set; }
        public VInfrastructureElementEF VInfrastructureElement { get; set; }

        [ForeignKey(nameof(VDataStore))]
        public Guid VDataStoreId { get; set; }
        public VDataStoreEF VDataStore { get; set; }
    }
}
