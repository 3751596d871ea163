namespace Pelbefen.DataAccess.Entities.Models.Licenses;

/// <summary>
/// Row of the LicenseInventory table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class LicenseInventoryEF : HorizonEntityBase
{
    public string Name { get; set; }
    public Guid? LicenseTypeId { get; set; }
    public LicenseTypeEF LicenseType { get; set; }
    public int LicenseKind { get; set; }
    public Guid? SoftwareProductId { get; set; }
    public SoftwareProductEF SoftwareProduct { get; set; }
    public Guid? OrganizationId { get; set; }
    public OrganizationEF Organization { get; set; }
    public OrganizationalStructureEF OrganizationalStructure { get; set; }
    public Guid? OrganizationalStructureId { get; set; }
    public LocationStructureEF LocationStructure { get; set; }
    public System.Guid? LocationStructureId { get; set; }
    public string Location { get; set; }
    public DateTime? PurchaseDate { get; set; }
    public DateTime? ExpiryDate { get; set; }
    public DateTime? SupportDate { get; set; }
    public string Vendor { get; set; }
    public OrganizationEF DistributorOrganization { get; set; }
    public Guid? DistributorOrganizationId { get; set; }
    public string SerialNo { get; set; }
    public string InventoryNo { get; set; }
    public string InvoiceNo { get; set; }
    public float? NetUnitPrice { get; set; }
    public float? PurchaseVAT { get; set; }
    public float? GrossUnitPrice { get; set; }
    public int QuantityPerUsers { get; set; }
    public int QuantityPerComputers { get; set; }
    public int QuantityNetwork { get; set; }
    public int QuantityPerUsersInUse { get; set; }
    public int QuantityPerComputersInUse { get; set; }
    public string Description { get; set; }
    public ICollection<LicenseInventoryKeyEF> Keys { get; set; }

    /// <summary>Set when the entry is removed; removed entries are left out by the query filter.</summary>
    public DateTime? RemovedDate { get; set; }
}
