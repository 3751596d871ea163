namespace Pelbefen.DataAccess.Entities.ModelPartials;

/// <summary>
/// One recorded change of an attribute: the old and new value, as text and as an id.
/// </summary>
public interface IHistoryModel
{
    Guid? AttributeDefinitionId { get; set; }
    string OldValueText { get; set; }
    string NewValueText { get; set; }
    Guid? OldValueId { get; set; }
    Guid? NewValueId { get; set; }
    DateTime? CreatedDate { get; set; }
    Guid? CreatedById { get; set; }
}
