namespace Pelbefen.DataAccess.Entities.Models.Licenses;

/// <summary>
/// Row of the LicenseInventoryKey table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class LicenseInventoryKeyEF : HorizonEntityBase
{
    public string Key { get; set; }
    public string Description { get; set; }
    public int? AccountProvider { get; set; }
    public string CardKey { get; set; }
    public DateTime? ActivationDate { get; set; }
    public string CompanyName { get; set; }
    public string UserPassword { get; set; }
    public string UserEmail { get; set; }
    public string UserFirstName { get; set; }
    public string UserLastName { get; set; }
    public string UserName { get; set; }
    public DateTime? UserBirthDate { get; set; }
    public string UserPhone { get; set; }

    public Guid LicenseInventoryId { get; set; }
    public LicenseInventoryEF LicenseInventory { get; set; }
}
