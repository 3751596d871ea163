namespace Pelbefen.DataAccess.Entities.Models.Audit;

/// <summary>
/// One property of an audited change, with its old and new value as text.
/// </summary>
public class CustomAuditEntryPropertyEF
{
    public Guid Id { get; set; }

    public Guid AuditEntryId { get; set; }
    public CustomAuditEntryEF AuditEntry { get; set; }

    public string RelationName { get; set; }
    public string PropertyName { get; set; }
    public string? OldValue { get; set; }
    public string? NewValue { get; set; }
}
