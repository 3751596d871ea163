namespace Pelbefen.DataAccess.Entities.Models.Licenses;

/// <summary>
/// Row of the LicenseType table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class LicenseTypeEF : HorizonEntityBase
{
    public string Name { get; set; }
    public bool Disabled { get; set; }
}
