/*
 * Describes one issue history entry, deriving its kind, date, change text and author from the
 * created, removed and modified fields.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol;
public class IssueHistoryProtocolDto
{
    public System.Guid Id { get; set; }
    public System.Guid IssueId { get; set; }
    /// <summary>
    /// Checks creator, then remover, then modifier; with none of the three ids set the entry counts
    /// as a creation.
    /// </summary>
    public Shared.AttributeChangeType HistoryType => CreatedById != null ? Shared.AttributeChangeType.Create : RemovedById != null ? Shared.AttributeChangeType.Delete : ModifiedById != null ? Shared.AttributeChangeType.Update : Shared.AttributeChangeType.Create;
    public string OldValueText { get; set; }
    public string NewValueText { get; set; }
    public System.DateTime? CreatedDate { get; set; }
    public System.DateTime? RemovedDate { get; set; }
    public System.DateTime? ModifiedAt { get; set; }
    /// <summary>
    /// Takes the first of the created, removed and modified dates that is neither null nor
    /// MinValue, else MinValue.
    /// </summary>
    public System.DateTime Date => CreatedDate.GetValueOrDefault() != System.DateTime.MinValue ? CreatedDate.GetValueOrDefault() : (RemovedDate.GetValueOrDefault() != System.DateTime.MinValue ? RemovedDate.GetValueOrDefault() : (ModifiedAt.GetValueOrDefault() != System.DateTime.MinValue ? ModifiedAt.GetValueOrDefault() : System.DateTime.MinValue));
    public string Title { get; set; }
    public string Subtitle { get; set; }
    /// <summary>
    /// Old "Open" and new "Closed" give "Open =&gt; Closed"; a removal shows just the old text, and
    /// blank old text shows the new.
    /// </summary>
    public string Change => string.IsNullOrWhiteSpace(OldValueText) == false ? (RemovedById != null ? OldValueText : (OldValueText + " => " + NewValueText)) : NewValueText;



    public System.Guid? CreatedById { get; set; }
    public System.Guid? ModifiedById { get; set; }
    public System.Guid? RemovedById { get; set; }

    public string CreatedByFullName { get; set; }
    public string RemovedByFullName { get; set; }
    public string ModifiedByFullName { get; set; }
    public string AttributeLabel { get; set; }
    public string AttributeName { get; set; }
    /// <summary>
    /// Same precedence as HistoryType, so the author name matches the id that decided the entry's
    /// kind.
    /// </summary>
    public string Author => CreatedById != null ? CreatedByFullName : RemovedById != null ? RemovedByFullName : ModifiedById != null ? ModifiedByFullName : CreatedByFullName;
}
