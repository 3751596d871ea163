using Pelbefen.DataAccess.Entities.ModelPartials;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

public partial class LocationStructureTypeEF : HorizonEntityBase
{
    /// <summary>
    /// The name of the location structure type.
    /// </summary>
    public string Name
    {
        // Lookup name referenced through LocationStructureEF.LocationStructureTypeId.
        get; set;
    }
}
