/*
 * Links a VInfrastructureElement to a VDataStore by their ids, with VDataStore as the navigation;
 * construction assigns a new Id.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.CMDB.VM;

public class VInfrastructureElementDataStore : BaseModel
{
    public VInfrastructureElementDataStore()
    {
        Id = Guid.NewGuid();
    }

    public Guid VInfrastructureElementId { get; set; }

    public Guid VDataStoreId { get; set; }
    public VDataStore VDataStore { get; set; }
}
