using Pelbefen.DataAccess.Entities.Models.Translations;

namespace Pelbefen.DataAccess.Entities.Models.PhysicalInventory;

/// <summary>
/// Row of the PhysicalInventoryAssetState table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class PhysicalInventoryAssetStateEF : HorizonEntityBase
{
    public TranslationEF Name { get; set; }
    public Guid? NameId { get; set; }
    public Guid? SystemStateCode { get; set; }
}
