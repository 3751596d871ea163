namespace Pelbefen.DataAccess.Entities.Models.Audit;

/// <summary>
/// One audited change of an entity: which entity, what kind of change, when and by whom. Its
/// changed properties are CustomAuditEntryPropertyEF rows.
/// </summary>
public class CustomAuditEntryEF
{
    public Guid Id { get; set; }

    public string EntitySetName { get; set; }
    public string EntityTypeName { get; set; }
    public int State { get; set; }
    public string StateName { get; set; }

    public string? CreatedBy { get; set; }
    public DateTime CreatedDate { get; set; }

    public ICollection<CustomAuditEntryPropertyEF> Properties { get; set; } = new List<CustomAuditEntryPropertyEF>();
}
