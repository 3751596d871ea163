namespace Pelbefen.DataAccess.Entities.Models.Licenses;

/// <summary>
/// Row of the License table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class LicenseEF : HorizonEntityBase
{
    public string Name { get; set; }
    public Guid? LicenseTypeId { get; set; }
    public LicenseTypeEF LicenseType { get; set; }
    public Guid? SoftwareProductId { get; set; }
    public SoftwareProductEF SoftwareProduct { get; set; }
}
