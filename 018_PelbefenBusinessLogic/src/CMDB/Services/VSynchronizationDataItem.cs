/*
 * Reduces a virtual infrastructure element, network or data store to a common name and
 * identification key for synchronisation. Only the element constructor also copies the element's
 * Id and ParentId; items built from networks or data stores leave VIElementId and ParentId null.
 */
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.CMDB.VM;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
    public class VSynchronizationDataItem
    {
        public string? Name { get; set; }
        public string? IdentificationKey { get; set; }

        public Guid? VIElementId { get; set; }
        public Guid? ParentId { get; set; }

        public VSynchronizationDataItem() { }

        public VSynchronizationDataItem(VInfrastructureElement i)
        {
            Name = i.Name;
            IdentificationKey = i.IdentificationKey;
            VIElementId = i.Id;
            ParentId = i.ParentId;
        }

        public VSynchronizationDataItem(VNetwork n)
        {
            Name = n.Name;
            IdentificationKey = n.IdentificationKey;
        }

        public VSynchronizationDataItem(VDataStore s)
        {
            Name = s.Name;
            IdentificationKey = s.IdentificationKey;
        }
    }
}
